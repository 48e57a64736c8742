using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The named objects a view declares; Bind indexes them by name for Get.
/// </summary>
public class OutletInfosBehaviour : MonoBehaviour
{
    [System.Serializable]
    public class OutletInfo
    {
        public string Name;
        public Object Object;
    }

    public List<OutletInfo> OutletInfos = new List<OutletInfo>();

    Dictionary<string, Object> outlets;

    public void Bind()
    {
        outlets = new Dictionary<string, Object>();
        foreach (var info in OutletInfos)
            outlets[info.Name] = info.Object;
    }

    public Object Get(string name)
    {
        Object obj;
        if (outlets != null && outlets.TryGetValue(name, out obj))
            return obj;
        return null;
    }
}
