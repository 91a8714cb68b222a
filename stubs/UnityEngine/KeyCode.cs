// Stand-in for part of the Unity engine, written for this project: key codes (Unity's numbering).
namespace UnityEngine
{
    /// <summary>The keyboard keys the game reads and the mouse buttons.</summary>
    public enum KeyCode
    {
        Return = 13, Escape = 27, Space = 32, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5,
        A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1
    }
}
