/*
 * Runs the game from standard input: it points the PLAYERPREFS_PATH variable at a file when it is
 * unset, takes the pad count from "--pads N", builds the splash scene, then turns each typed line
 * into input and frames and prints what the line returns. Line picks the action by the first word.
 * Commands that return at once run their own frames or none. The rest fall through to one shared
 * Host.Frame. Press keeps a button down for exactly one frame. An exception from any line goes to
 * standard error with the line that caused it, and reading goes on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the host's part: builds the splash scene, then acts on typed lines and runs frames.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // An existing PLAYERPREFS_PATH is kept; only an unset one gets the default file under
        // local application data.
        if (Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") == null)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-board-game");
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(folder, "playerprefs.txt"));
        }
        // IndexOf gives -1 without the flag, which means zero pads; the word after the flag is the
        // count.
        int pads = Array.IndexOf(args, "--pads");
        Start(pads < 0 ? 0 : int.Parse(args[pads + 1]));
        // The quit flag is checked before each read, and end of input (a null line) also ends the
        // loop.
        for (string line; !Host.QuitRequested && (line = Console.ReadLine()) != null;)
        {
            try
            {
                // Write, not WriteLine: each returned text carries its own newlines, and an empty
                // result prints nothing.
                Console.Write(Line(line));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Cannot do '" + line + "': " + e.Message);
            }
        }
    }

    /// <summary>A fresh start at the splash scene with that many pads connected.</summary>
    public static void Start(int pads)
    {
        // Host and network are reset before the pads are set and the scene is built, so a restart
        // starts from nothing.
        Host.Reset();
        PhotonNetwork.Reset();
        // One identical controller name per pad, so the array length is the pad count.
        Input.JoystickNames = Enumerable.Repeat("OUYA Game Controller", pads).ToArray();
        SceneBuilder.BuildSplash();
    }

    /// <summary>Acts on one input line and returns what it prints.</summary>
    public static string Line(string line)
    {
        // Empty entries are dropped, so "wait   1" is two words and a blank line returns early.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Action<bool> set;
        if (w.Length == 0)
        {
            return "";
        }
        switch (w[0])
        {
            case "wait":
                // Invariant culture makes "0.5" parse the same whatever the machine's locale.
                Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                return "";
            case "show":
                return ShowText.Screen();
            case "rclick":
                Press(down => Input.SetMouseButton(1, down));
                return "";
            case "hold":
            case "release":
                set = Button(w.Skip(1).ToArray());
                if (set == null)
                {
                    return "Unknown line: " + line + "\n";
                }
                set(w[0] == "hold");
                // Hold and release get one frame here and leave the button as set, unlike Press.
                break;
            case "room":
                PhotonNetwork.OfferRoom(w[1], 1);
                break;
            case "join":
                PhotonNetwork.JoinSecondPlayer(w[1]);
                break;
            case "leave":
                PhotonNetwork.LeaveSecondPlayer();
                break;
            case "rpc":
                PhotonNetwork.Receive(w[1], w.Skip(2).Select(Argument).ToArray());
                break;
            case "outbox":
                // One line per sent call, as "Method(a, b) to Target"; clearing afterwards makes
                // the next outbox list only newer calls.
                string sent = string.Concat(PhotonNetwork.Outbox.Select(r => r.Method + "(" + string.Join(", ", r.Args) + ") to " + r.Target + "\n"));
                PhotonNetwork.Outbox.Clear();
                return sent;
            case "pad1":
            case "pad2":
                // "pad1 LX 0.5" sets an axis and gets the shared frame; "pad1 A" presses a button.
                if (w.Length > 2)
                {
                    OuyaInputManager.SetAxis(w[1], Pad(w[0]), float.Parse(w[2], CultureInfo.InvariantCulture));
                    break;
                }
                Press(Button(w));
                return "";
            default:
                // A key name is matched ignoring case, so "space" and "Space" both reach the same
                // KeyCode.
                set = Button(w);
                if (set == null)
                {
                    return "Unknown line: " + line + "\n";
                }
                Press(set);
                return "";
        }
        Host.Frame();
        return "";
    }

    // What sets the key or pad button that the words name down or up; null if they name none.
    static Action<bool> Button(string[] w)
    {
        KeyCode key;
        if (w[0] == "pad1" || w[0] == "pad2")
        {
            var player = Pad(w[0]);
            // A word without the BUTTON_ prefix gets it, so W and BUTTON_W name the same value; an
            // unknown name makes Enum.Parse throw, which Main reports.
            var button = Enum.Parse<OuyaSDK.KeyEnum>(w[1].StartsWith("BUTTON_") ? w[1] : "BUTTON_" + w[1]);
            return down => OuyaInputManager.SetButton(button, player, down);
        }
        // Enum.TryParse accepts numeric text as any enum value, so words starting with a digit are
        // turned away first.
        if (char.IsDigit(w[0][0]) || !Enum.TryParse(w[0], true, out key))
        {
            return null;
        }
        return down => Input.SetKey(key, down);
    }

    static OuyaSDK.OuyaPlayer Pad(string word)
    {
        // Every word other than "pad1" maps to player 2.
        return word == "pad1" ? OuyaSDK.OuyaPlayer.player1 : OuyaSDK.OuyaPlayer.player2;
    }

    // Down for one frame, up the next.
    static void Press(Action<bool> set)
    {
        set(true);
        Host.Frame();
        set(false);
        Host.Frame();
    }

    // An RPC argument: a number, true/false, else text ("quoted" is always text: "" is empty, "5" a string).
    static object Argument(string word)
    {
        int number;
        bool flag;
        // Tried in order: quoted, then int, then bool, then raw text. So "5" becomes text 5, 5
        // becomes the number 5, True becomes the bool true and abc becomes text abc; Trim drops
        // every leading and trailing quote.
        return word[0] == '"' ? word.Trim('"') : int.TryParse(word, out number) ? number : bool.TryParse(word, out flag) ? flag : (object)word;
    }
}
