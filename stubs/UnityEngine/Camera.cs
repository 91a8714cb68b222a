// Stand-in for part of the Unity engine, written for this project.
using System.Linq;

namespace UnityEngine
{
    /// <summary>A view into the scene. Nothing renders; it holds its settings.</summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        /// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera, in active objects.</summary>
        public static Camera main
        {
            get
            {
                var cams = Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c && c.enabled).ToList();
                return cams.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }
    }
}
