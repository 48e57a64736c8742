/*
 * Forwards clicks on link regions of a TextMeshPro UGUI text to a callback with that link's info.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class TMProLink : MonoBehaviour, IPointerDownHandler , IPointerClickHandler {
    public TextMeshProUGUI text;
    public System.Action<TMP_LinkInfo> callback;
	public void OnPointerClick(PointerEventData eventData) {
		if (callback == null)
			return;
		var mousePos = new Vector3(eventData.position.x, eventData.position.y, 0f);
		// FindIntersectingLink returns -1 when no link lies under the pointer, so such clicks are
		// ignored.
		var linkIndex = TMP_TextUtilities.FindIntersectingLink(text, mousePos, eventData.pressEventCamera);
		if (linkIndex > -1) {
			var linkInfo = text.textInfo.linkInfo[linkIndex];
			callback.Invoke(linkInfo);
		}
	}

	public void OnPointerDown(PointerEventData eventData) { }
}
