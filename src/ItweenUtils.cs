/*
 * Reparents an object, copies the parent's layer and resets its local transform.
 */
using UnityEngine;

public class ItweenUtils
{
    public static void SetParent(GameObject go, Transform parent) 
    {
        go.transform.SetParent(parent);
        // Reads parent.gameObject, so parent must not be null.
        global::Common.GameFunctionLibrary.SetLayer(go, parent.gameObject.layer);
        var t = go.transform;
        t.localEulerAngles = Vector3.zero;
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
    }
}
