/*
 * Brings a UI Text in line with the current language when play starts. Awake first replaces a font
 * named "MY" with the font from Localize.GetLanguageFont. When ShowNumberForDebug is set, it also
 * adds a red label under the text that shows its key. Sync then sets the font size, and after that
 * looks up the key and sets the text.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LocalizeText : MonoBehaviour {
    public bool DontChange;
    private Text text;
    public string localText;
    public int cnFontSize;
    public int enFontSize;
    static public bool ShowNumberForDebug = false;

    void Awake() {
        // In edit mode Awake stops here, so the Text is left as it is.
        if (!Application.isPlaying) {
            return;
        }
        text = GetComponent<Text> ();
        if (text.font != null && text.font.name == "MY") {
            text.font = Localize.GetLanguageFont(null);
        }
        if (ShowNumberForDebug && !string.IsNullOrEmpty(localText)) {
            GameObject value = new GameObject();
            Text textValue = value.AddComponent<Text>();
            textValue.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
            textValue.fontSize = 28;
            textValue.color = Color.red;
            textValue.raycastTarget = false;
            value.transform.SetParent(this.transform.parent, false);
            // The label goes one text height below. For example, a text at y 100 with sizeDelta.y
            // 40 gets its label at y 60.
            value.transform.localPosition = transform.localPosition - new Vector3(0f, (((RectTransform)transform).sizeDelta).y);
            value.transform.localScale = transform.localScale;
            value.transform.localRotation = transform.localRotation;
            textValue.text = localText;
        }
        Sync();
    }

    private void Sync() {
        SyncFontSize();
        SyncLocalText();
    }

    void SyncLocalText() {
        if (text == null) {
            text = GetComponent<Text>();
        }
        // With an empty key, the text typed into the component stays.
        if (!string.IsNullOrEmpty(localText)) {
            string result = Localize.GetString(localText);
            // The text is only set when the value changes.
            if (result != text.text) {
                text.text = result;
            }
        }
    }

    void SyncFontSize() {
        if (text == null) {
            text = GetComponent<Text>();
        }
        int size;
        // "cn" and "tw" use cnFontSize, and every other language uses enFontSize.
        if (Localize.Language == "cn" || Localize.Language == "tw") {
            size = cnFontSize;
        } else {
            size = enFontSize;
        }
        // A size of 0 keeps the font size the Text already has.
        if (size != 0 && text.fontSize != size) {
            text.fontSize = size;
        }
    }
}
