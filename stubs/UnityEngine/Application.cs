// Stand-in for part of the Unity engine, written for this project: quitting and loading scenes.
namespace UnityEngine
{
    /// <summary>Quit ends the host's loop; LoadLevel builds the scene the host registered, at the end of the frame.</summary>
    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }

        public static void LoadLevel(string name) { Host.pendingLevel = name; }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }
}
