using UnityEngine;

/// <summary>
/// 对象池对象
/// </summary>
[DisallowMultipleComponent]
public class PoolObject : MonoBehaviour
{
    /// <summary>
    /// Pool Object name
    /// </summary>
    [System.NonSerialized]
    public string label;

    /// <summary>
    /// Pool Object type
    /// </summary>
    [System.NonSerialized]
    public int type = -1;
}
