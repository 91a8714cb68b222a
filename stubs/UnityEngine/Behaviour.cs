// Stand-in for part of the Unity engine, written for this project: a component that can be switched off.
namespace UnityEngine
{
    /// <summary>A component with an enabled flag.</summary>
    public class Behaviour : Component
    {
        bool _enabled = true;

        /// <summary>Enabling a MonoBehaviour on an active object sends OnEnable, disabling sends OnDisable.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && go != null && go.activeInHierarchy) mb.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }
}
