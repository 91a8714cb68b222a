using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// What the screen shows, as text: the focused panel with its buttons (the highlighted one in
/// brackets), the players and the queue as the HUD shows them, the board, the camera, the bases, the
/// music and the labels in view.
/// </summary>
public static class ShowText
{
    public static string Screen()
    {
        var text = new StringBuilder();
        text.AppendFormat("--- {0} scene, {1:0.0} s ---\n", SceneBuilder.Scene, Time.time);
        var focus = InputManager.ActiveListener as Component;
        if (focus)
        {
            text.Append("Focus: " + focus.GetType().Name);
            UIControllableButton active = UIButtonManager.ActiveButton;
            if (active && Under(active.transform, t => t == focus.transform))
            {
                text.Append(": " + string.Join(" | ", UIButtonManager.Buttons.Select(b => b == active ? "[" + Caption(b) + "]" : Caption(b))));
            }
            text.Append('\n');
        }
        PlayerInfoPanel[] panels = Host.Objects.Select(g => g.GetComponent<PlayerInfoPanel>()).Where(p => p && p.gameObject.activeInHierarchy).ToArray();
        if (panels.Length > 0)
        {
            text.Append("Players: " + string.Join(" | ", panels.Select(p => string.Format("{0}{1} health {2}, acorns {3}",
                p.TurnMarker.activeSelf ? "*" : "", p.NameLabel.text, p.HealthLabel.text, p.PointsLabel.text))) + "\n");
        }
        if (GameBoard.Exists && GameBoard.Tiles.Count > 0 && GameBoard.Tiles.GetTile(0))
        {
            // The cards in front of the camera that carries them, left to right; the pool parks the others far away.
            Transform eye = HUD.GamePieceQueue.WorldCamera.transform;
            text.Append("Queue: " + string.Join(" ", Host.Objects.Select(g => g.GetComponent<CardCache>())
                .Where(c => c && c.gameObject.activeInHierarchy && Vector3.Distance(c.transform.position, eye.position) < 1f)
                .OrderBy(c => c.transform.localPosition.x).Select(c => c.Type)) + "\n");
            Board(text);
            Camera3D(text);
        }
        AudioSource music = SceneBuilder.Scene == "Game" ? ProAudio.MusicChannel.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying)
            .OrderByDescending(s => s.volume).FirstOrDefault() : null;
        if (music)
        {
            text.AppendFormat("Music: {0} {1}%\n", music.clip.name, System.Math.Round(music.volume * 100f));
        }
        foreach (UILabel label in Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UILabel>()))
        {
            Vector3 p = label ? label.transform.position : Vector3.zero;
            // In view: inside the 1280x720 screen around the UI root; buttons and player panels are shown above.
            if (label && label.text != "" && Mathf.Abs(p.x) <= 640f && Mathf.Abs(p.y) <= 360f
                && !Under(label.transform, t => t.GetComponent<UIControllableButton>() || t.GetComponent<PlayerInfoPanel>()))
            {
                text.AppendFormat("{0}: {1}\n", label.name.Replace("(Clone)", ""), label.text);
            }
        }
        return text.ToString();
    }

    // The camera's zoom and sky, and each base's damage state with its smoke and fire.
    static void Camera3D(StringBuilder text)
    {
        CameraController view = CameraController.Instance;
        Material sky = Camera.main.GetComponent<Skybox>().material;
        text.AppendFormat("View: zoom {0}, sky {1}{2}\n", view.zoomLevel, sky ? sky.name : "none", view.LightRain.activeSelf ? ", rain" : "");
        text.Append("Bases: " + string.Join(" | ", new[] { GameBoard.Instance.Bastille, GameBoard.Instance.RebelBase }.Select(b => b.name + " "
            + (b.Anim.State ?? "none") + (b.SmokeParticleSystems.Any(p => p.isPlaying) ? ", smoke" : "")
            + (b.FireParticleSystems.Any(p => p.isPlaying) ? ", fire" : ""))) + "\n");
    }

    // Rows top to bottom, columns A to J; "|" parts the halves, [..] is the cursor.
    static void Board(StringBuilder text)
    {
        TileCursor cursor = Host.Objects.Select(g => g.GetComponent<TileCursor>())
            .FirstOrDefault(c => c && c.gameObject.activeInHierarchy && c.CursorRenderer.enabled);
        int columns = GameBoard.Tiles.ColumnCount;
        text.Append("    ");
        for (int x = 0; x < columns; x++)
        {
            text.Append(x == columns / 2 ? "   " : " ").Append((char)('A' + x)).Append("  ");
        }
        for (int y = GameBoard.Tiles.RowCount - 1; y >= 0; y--)
        {
            text.AppendFormat("\n{0,3} ", y + 1);
            for (int x = 0; x < columns; x++)
            {
                GameBoardTile tile = GameBoard.Tiles.GetTile(x, y);
                string type = tile.GamePieceType.ToString();
                string piece = tile.GamePieceType == GamePieceType.None ? ".." : type.Substring(0, 1) + type.Substring(type.Length - 1);
                bool here = cursor && cursor.transform.position == tile.transform.position;
                text.Append(x == columns / 2 ? "| " : "").Append(here ? "[" + piece + "]" : " " + piece + " ");
            }
        }
        text.Append('\n');
    }

    static string Caption(UIControllableButton button)
    {
        return button.GetComponentInChildren<UILabel>().text;
    }

    static bool Under(Transform t, System.Func<Transform, bool> match)
    {
        for (; t; t = t.parent)
        {
            if (match(t)) return true;
        }
        return false;
    }
}
