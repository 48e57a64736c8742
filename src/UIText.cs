/*
 * Sits on a Text and, in play mode, adapts it to the current language and a named palette. Awake
 * replaces a font named "MY" with the language font, then runs Sync. Sync applies the per-language
 * font size, swaps in localText and sets the color chosen from the TextColor enum, using
 * toggleColor while ToggleOn is true. The file also holds static Color fields and rich-text color
 * tags. EnumLabelAttribute is a plain header attribute for the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only one per GameObject, so GetComponent&lt;UIText&gt; on a label, as UIPage does, finds a
/// single instance.
/// </summary>
[DisallowMultipleComponent]
public class UIText : MonoBehaviour
{
    /// <summary>
    /// The palette is static and writable. Changing a field affects every UIText colored after the
    /// change, not those already set.
    /// </summary>
    public static Color White = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>
    /// The palette entry used while ToggleOn is false.
    /// </summary>
    [HideInInspector]
    public TextColor color;

    public static Color Black = new Color(0, 0, 0, 1);

    /// <summary>
    /// Channels are written as 0–255 values divided by 255. For example, Green (0,120,65) becomes
    /// about (0, 0.47, 0.25).
    /// </summary>
    public static Color LightBlack = new Color(97f / 255.0f, 74f / 255.0f, 24f / 255.0f, 1);

    public static Color Green = new Color(0, 120f / 255.0f, 65f / 255.0f, 1);

    public static Color Yellow = new Color(209f / 255.0f, 174f / 255.0f, 11f / 255.0f, 1);

    public static Color Orange = new Color(187f / 255.0f, 104f / 255.0f, 14f / 255.0f, 1);

    public static Color Cyan = new Color(21f / 255.0f, 147f / 255.0f, 138f / 255.0f, 1);

    public static Color Brown = new Color(62f / 255.0f, 38f / 255.0f, 24f / 255.0f, 1);

    public static Color Tawny = new Color(62f / 255.0f, 50f / 255.0f, 29f / 255.0f, 1);

    public static Color Taupe = new Color(84f / 255.0f, 81f / 255.0f, 66f / 255.0f, 1);

    public static Color Navy = new Color(70f / 255.0f, 107f / 255.0f, 128f / 255.0f, 1);

    public static Color Olive = new Color(58f / 255.0f, 82f / 255.0f, 29f / 255.0f, 1);

    public static Color LightGold = new Color(1, 234 / 255.0f, 168 / 255.0f, 1);

    public static Color Coffee = new Color(31f / 255.0f, 4f / 255.0f, 4f / 255.0f, 1);

    public static Color GrassGreen = new Color(101f / 255.0f, 122f / 255.0f, 18f / 255.0f, 1);

    public static Color StoneBlue = new Color(63f / 255.0f, 74f / 255.0f, 94f / 255.0f, 1);

    public static Color Tangerine = new Color(211f / 255.0f, 83f / 255.0f, 8f / 255.0f, 1);

    public static Color MintGreen = new Color(136f / 255.0f, 240f / 255.0f, 217f / 255.0f, 1);

    /// <summary>
    /// The three-argument Color constructor sets alpha to 1. Integer numerators such as 192 still
    /// divide as floats because the divisor is 255.0f.
    /// </summary>
    public static Color ColorToggleOff = new Color(218f / 255.0f, 192 / 255.0f, 172 / 255.0f);

    public static Color ColorToggleOn = new Color(152f / 255.0f, 79 / 255.0f, 20 / 255.0f);
    /// <summary>
    /// The palette entry used while ToggleOn is true.
    /// </summary>
    [HideInInspector]
    public TextColor toggleColor;

    public static Color HeroOperBtn = new Color(134f / 255.0f, 115f / 255.0f, 83 / 255.0f);

    public static Color YellowName = new Color(252f / 255.0f, 240f / 255.0f, 183 / 255.0f);

    public static Color HouShanLan = new Color(31f / 255.0f, 58f / 255.0f, 97 / 255.0f);

    /// <summary>
    /// Opening tag only; text that uses it must add its own closing tag.
    /// </summary>
    public static string HOUSHANLAN = "<color=#1F3A61>";//颜色#1F3A61

    public static Color Blue = new Color(22f / 255.0f, 130f / 255.0f, 166f / 255.0f);

    public static Color Brownness = new Color(149f / 255.0f, 94f / 255.0f, 16f / 255.0f);

    private bool toggleOn = false;
    /// <summary>
    /// The setter recolors at once, even when the value does not change.
    /// </summary>
    public bool ToggleOn
    {
        get
        {
            return toggleOn;
        }
        set
        {
            toggleOn = value;
            SyncColor();
        }
    }

    private Text text;

    public bool DontChange = false;

    //在Inspector里面设置本地化的字符串
    public string localText;
    //cn 和 tw 字号
    public int cnFontSize;
    //en 和 其他字号
    public int enFontSize;

    void Awake()
    {
        // Outside play mode nothing is cached or changed, so the Text keeps its edited values.
        if (!Application.isPlaying)
        {
            return;
        }
        text = GetComponent<Text>();
        // Only a font named exactly "MY" is replaced; any other font is left as it is.
        if (text.font != null && text.font.name == "MY")
        {
            text.font = Localize.GetLanguageFont(null);
        }
        this.Sync();
    }

    /// <summary>
    /// The three steps touch different Text properties, so their order does not matter.
    /// </summary>
    void Sync()
    {
        SyncFontSize();
        SyncLocalText();
        SyncColor();
    }

    //本地化字符串不为空时，替换掉原来的中文字符串
    void SyncLocalText()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        // A null or empty localText keeps the Text's existing string; a value is written only when
        // it differs.
        if (localText != null && localText != "")
        {
            if (localText != text.text)
            {
                text.text = localText;
            }
        }
    }

    /// <summary>
    /// "cn" and "tw" use cnFontSize and every other language uses enFontSize. A size of 0 keeps the
    /// Inspector value. Example: with cnFontSize 24 and enFontSize 0, "tw" gives 24 and "en" leaves
    /// the size unchanged.
    /// </summary>
    void SyncFontSize()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }

        int fontSize;
        if (Localize.Language == "cn" || Localize.Language == "tw")
        {
            fontSize = cnFontSize;
        }
        else
        {
            fontSize = enFontSize;
        }
        if (fontSize != 0 && text.fontSize != fontSize)
        {
            text.fontSize = fontSize;
        }
    }

    public void SyncColor()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }

        // The local variable hides the field of the same name, which is why the field is read as
        // this.color.
        TextColor color = ToggleOn ? toggleColor : this.color;
        // An enum value with no case here leaves the Text's current color unchanged.
        switch (color)
        {
            case TextColor.WHITE:
                text.color = UIText.White;
                break;
            case TextColor.BLACK:
                text.color = UIText.Black;
                break;
            case TextColor.LIGHT_BLACK:
                text.color = UIText.LightBlack;
                break;
            case TextColor.GREEN:
                text.color = UIText.Green;
                break;
            case TextColor.YELLOW:
                text.color = UIText.Yellow;
                break;
            case TextColor.ORANGE:
                text.color = UIText.Orange;
                break;
            case TextColor.CYAN:
                text.color = UIText.Cyan;
                break;
            case TextColor.BROWN:
                text.color = UIText.Brown;
                break;
            case TextColor.TAWNY:
                text.color = UIText.Tawny;
                break;
            case TextColor.TAUPE:
                text.color = UIText.Taupe;
                break;
            case TextColor.NAVY:
                text.color = UIText.Navy;
                break;
            case TextColor.OLIVE:
                text.color = UIText.Olive;
                break;
            case TextColor.LIGHTGOLD:
                text.color = UIText.LightGold;
                break;
            case TextColor.COFFEE:
                text.color = UIText.Coffee;
                break;
            case TextColor.GRASSGREEN:
                text.color = UIText.GrassGreen;
                break;
            case TextColor.STONEBLUE:
                text.color = UIText.StoneBlue;
                break;
            case TextColor.TANGERINE:
                text.color = UIText.Tangerine;
                break;
            case TextColor.MINTGREEN:
                text.color = UIText.MintGreen;
                break;
            case TextColor.TOGGLEOFF:
                text.color = UIText.ColorToggleOff;
                break;
            case TextColor.TOGGLEON:
                text.color = UIText.ColorToggleOn;
                break;
            case TextColor.YELLOWNAME:
                text.color = UIText.YellowName;
                break;
            case TextColor.HOUSHANLAN:
                text.color = UIText.HouShanLan;
                break;
            case TextColor.BLUE:
                text.color = UIText.Blue;
                break;
            case TextColor.BROWNNESS:
                text.color = UIText.Brownness;
                break;
            case TextColor.HEROOPERBTN:
                text.color = UIText.HeroOperBtn;
                break;
            // These cases build their colors inline instead of using a palette field. Several
            // share (128,72,37)/255, about (0.50,0.28,0.15).
            case TextColor.TOGGLEOFF1:
                text.color = new Color(128f / 255.0f, 72f / 255.0f, 37f / 255.0f, 1);
                break;
            case TextColor.TOGGLEON1:
                text.color = new Color(128f / 255.0f, 72f / 255.0f, 37f / 255.0f, 1);
                break;
            case TextColor.BUTTONX:
                text.color = new Color(128f / 255.0f, 72f / 255.0f, 37f / 255.0f, 1);
                break;
            case TextColor.BUTTONS:
                text.color = new Color(128f / 255.0f, 72f / 255.0f, 37f / 255.0f, 1);
                break;
            case TextColor.BUTTONSB:
                text.color = new Color(16f / 255.0f, 119f / 255.0f, 102f / 255.0f, 1);
                break;
            case TextColor.BUTTONTOP:
                text.color = new Color(119f / 255.0f, 90f / 255.0f, 51f / 255.0f, 1);
                break;

            case TextColor.SECTION1:
                text.color = new Color(188f / 255.0f, 141f / 255.0f, 39f / 255.0f, 1);
                break;
            case TextColor.SECTION2:
                text.color = new Color(92f / 255.0f, 73f / 255.0f, 37f / 255.0f, 1);
                break;
            case TextColor.BLACK_WORD:
                text.color = new Color(92f / 255.0f, 73f / 255.0f, 37f / 255.0f, 1);
                break;
        }
    }

    /// <summary>
    /// The ...STRING forms are format strings: string.Format(UIText.GREENSTRING, "ok") gives
    /// "&lt;color=#007841&gt;ok&lt;/color&gt;". The plain forms are opening tags only. Their hex
    /// digits are the same 0–255 channels as the matching Color field, for example 0x78 = 120 for
    /// Green.
    /// </summary>
    public const string WHITESTRING = "<color=#FFFFFF>{0}</color>";
    public const string WHITE = "<color=#FFFFFF>";

    public const string BLACKSTRING = "<color=#000000>{0}</color>";
    public const string BLACK = "<color=#000000>";

    public const string LIGHTBLACKSTRING = "<color=#614A18>{0}</color>";
    public const string LIGHTBLACK = "<color=#614A18>";

    public const string GREENSTRING = "<color=#007841>{0}</color>";
    public const string GREEN = "<color=#007841>";

    public const string YELLOWSTRING = "<color=#D1AE0B>{0}</color>";
    public const string YELLOW = "<color=#D1AE0B>";

    public const string ORANGESTRING = "<color=#BB680E>{0}</color>";
    public const string ORANGE = "<color=#BB680E>";

    public const string CYANSTRING = "<color=#15938A>{0}</color>";
    public const string CYAN = "<color=#15938A>";

    public const string BROWNSTRING = "<color=#3E2618>{0}</color>";
    public const string BROWN = "<color=#3E2618>";

    public const string TAWNYSTRING = "<color=#3E321D>{0}</color>";
    public const string TAWNY = "<color=#3E321D>";

    public const string TAUPESTRING = "<color=#545142>{0}</color>";
    public const string TAUPE = "<color=#545142>";

    public const string NAVYSTRING = "<color=#466B80>{0}</color>";
    public const string NAVY = "<color=#466B80>";

    public const string OLIVESTRING = "<color=#3A521D>{0}</color>";
    public const string OLIVE = "<color=#3A521D>";

    public const string LIGHTGOLDSTRING = "<color=#FFEAA8>{0}</color>";
    public const string LIGHTGOLD = "<color=#FFEAA8>";

    public const string COFFEESTRING = "<color=#1F0404>{0}</color>";
    public const string COFFEE = "<color=#1F0404>";

    public const string GRASSGREENSTRING = "<color=#657A12>{0}</color>";
    public const string GRASSGREEN = "<color=#657A12>";

    public const string STONEBLUESTRING = "<color=#3F4A5E>{0}</color>";
    public const string STONEBLUE = "<color=#3F4A5E>";

    public const string TANGERINESTRING = "<color=#D35308>{0}</color>";
    public const string TANGERINE = "<color=#D35308>";

    public const string MINTGREENSTRING = "<color=#88F0D9>{0}</color>";
    public const string MINTGREEN = "<color=#88F0D9>";

    public const string BLUESTRING = "<color=#1682A6>{0}</color>";
    public const string BLUE = "<color=#1682A6>";

    public const string BROWNNESSSTRING = "<color=#955E10>{0}</color>";
    public const string BROWNNESS = "<color=#955E10>";
}

/// <summary>
/// Adds nothing to HeaderAttribute; the string passed in is drawn as a header above the field in
/// the Inspector.
/// </summary>
public class EnumLabelAttribute : HeaderAttribute
{
    public EnumLabelAttribute(string header) : base(header) { }
}
