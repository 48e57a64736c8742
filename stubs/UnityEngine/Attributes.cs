// Stands in for the UnityEngine attributes the files use.
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed partial class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Field)]
public partial class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
[AttributeUsage(AttributeTargets.Field)]
public partial class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
[AttributeUsage(AttributeTargets.Field)]
public partial class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
[AttributeUsage(AttributeTargets.Class)] public sealed partial class DisallowMultipleComponent : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public sealed partial class ExecuteInEditMode : Attribute { }
[AttributeUsage(AttributeTargets.Class)]
public sealed partial class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed partial class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
}

/// <summary>
/// Only two load types exist here, while Unity also has AfterAssembliesLoaded, BeforeSplashScreen
/// and SubsystemRegistration.
/// </summary>
public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
[AttributeUsage(AttributeTargets.Method)]
public partial class RuntimeInitializeOnLoadMethodAttribute : Attribute
{
    public RuntimeInitializeLoadType loadType { get; }
    public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }
    public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
}
