/*
 * A Graphic whose color is always clear and whose Rebuild does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicRaycastTarget : Graphic
{
    public override Color color { get { return Color.clear; } set { } }
    public override void Rebuild(CanvasUpdate update) { }
}
