/*
 * Switches between two objects through RectTransformUtils.SetActiveEx, showing Actived and hiding
 * Deactived when enabled, and the reverse when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Mars.Core;

public class ButtonGroup : MonoBehaviour
{
    public Transform Actived;
    public Transform Deactived;

    private bool isActive = false;

    public void SetEnabled(bool enabled)
    {
        if (enabled)
        {
            RectTransformUtils.SetActiveEx(Actived, true);
            RectTransformUtils.SetActiveEx(Deactived, false);
        }
        else
        {
            RectTransformUtils.SetActiveEx(Actived, false);
            RectTransformUtils.SetActiveEx(Deactived, true);
        }
    }
}
