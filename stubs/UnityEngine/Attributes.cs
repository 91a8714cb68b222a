// Stand-in for part of the Unity engine, written for this project: the editor attributes the scripts carry.
using System;

namespace UnityEngine
{
    /// <summary>A non-public field Instantiate copies like a public one.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>Editor hint; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>Editor menu entry for a method; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }

    /// <summary>Editor menu path of a component; no effect here.</summary>
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    /// <summary>GameObject.AddComponent first adds the components this one requires.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
