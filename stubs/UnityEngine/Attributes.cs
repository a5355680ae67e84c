// Stand-in for Unity's engine attributes, written for this project. They only mark code (the
// serializer stand-in in Object.cs reads SerializeField).
using System;

namespace UnityEngine;

public abstract class PropertyAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : PropertyAttribute
{
    public readonly string header;
    public HeaderAttribute(string header) { this.header = header; }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class SpaceAttribute : PropertyAttribute
{
    public readonly float height;
    public SpaceAttribute() { height = 8f; }
}

[AttributeUsage(AttributeTargets.Field)]
public class RangeAttribute : PropertyAttribute
{
    public readonly float min, max;
    public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
}

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }

// Allowed anywhere: the scripts put it on a method.
[AttributeUsage(AttributeTargets.All)]
public class ExecuteInEditMode : Attribute { }
