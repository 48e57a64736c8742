/*
 * Adds a TMProLink to the text's GameObject and points it at that text and callback.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class TmpUitils
{
    public static void BindLink(TextMeshProUGUI text, System.Action<TMP_LinkInfo> callback) {
        var link = text.gameObject.AddComponent<TMProLink>();
        link.text = text;
        link.callback = callback;
	}

	public void BindLocalize(TextMeshProUGUI comp) {
	}
}
