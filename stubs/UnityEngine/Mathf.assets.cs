// Stands in for UnityEngine.Mathf: the member the carousel calls (assets' part).
namespace UnityEngine;

public static partial class Mathf
{
    public static float Repeat(float t, float length) { return Clamp(t - (float)System.Math.Floor(t / length) * length, 0f, length); }
}
