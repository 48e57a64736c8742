using System.Collections.Generic;
using Mars.Core;
using UnityEngine;

/// <summary>
/// Translations keyed by their source (Chinese) text, from the table "localize.json": the
/// default language, each language's font and one row per string with a column per language.
/// </summary>
public static class Localize
{
    public static string Language;

    static Dictionary<string, Dbase> strings = new Dictionary<string, Dbase>();
    static Dbase fontNames = new Dbase();
    static Dictionary<string, Font> fonts = new Dictionary<string, Font>();

    public static void LoadLocalizeCfgs()
    {
        Dbase cfg = GConfigEx.ReadDbase("localize.json");
        if (cfg == null)
        {
            LogMgr.I.Error("Localize: no localize.json");
            return;
        }
        // A language set before loading is kept; otherwise the table's "language" value is used,
        // falling back to "cn".
        if (Language == null)
        {
            Language = cfg.QueryString("language", "cn");
        }
        fontNames = cfg.QueryDbase("fonts", new Dbase());
        strings = GConfigEx.TheGroup<string>("localize.json", "key", cfg.QueryDbaseArray("strings"));
    }

    public static string GetString(string key)
    {
        Dbase row;
        // With a null key, no language or no row, the key itself is returned. The key is also
        // passed as the fallback for a row that lacks the column.
        if (key != null && Language != null && strings.TryGetValue(key, out row))
        {
            return row.QueryString(Language, key);
        }
        return key;
    }

    public static Font GetLanguageFont(string lang)
    {
        // A null lang means the current Language.
        lang = lang ?? Language;
        Font font;
        if (lang == null)
        {
            return null;
        }
        if (!fonts.TryGetValue(lang, out font))
        {
            string name = fontNames.QueryString(lang);
            font = name == null ? null : new Font { name = name };
            // Null results are cached too, so a language without a font entry is looked up only
            // once.
            fonts[lang] = font;
        }
        return font;
    }
}
