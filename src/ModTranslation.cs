/*
 * Loads one JSON file of English-to-translated strings, picked by the game's current language, and
 * serves lookups that fall back to the English text itself. Initialize must run before lookups can
 * return translations, and it takes effect only once. Get is the core lookup, and GetFmt, Loc,
 * LocFmt and Tr all route through it. The file is read with a regular expression rather than a
 * JSON parser, and the pairs live in one static dictionary shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Mafi;
using Mafi.Localization;

namespace NewOfficeMod;

internal static class ModTranslation
{
    /// <summary>
    /// Keyed by the English source text, and stays empty until Initialize finds and reads a file.
    /// </summary>
    private static readonly Dictionary<string, string> s_translations = new();
    private static bool s_initialized;

    public static void Initialize(string modRootPath)
    {
        // The flag is set before anything is loaded, so a failed or missing load is never retried.
        if (s_initialized) return;
        s_initialized = true;

        try
        {
            string cultureCode = LocalizationManager.CurrentLangInfo.CultureInfoId;
            // Takes the two-letter language prefix, so de-DE gives de and looks for
            // translations/de.json, while a code shorter than two characters uses en.
            string shortCode = cultureCode.Length >= 2 ? cultureCode.Substring(0, 2) : "en";

            string translationsDir = Path.Combine(modRootPath, "translations");
            string jsonPath = Path.Combine(translationsDir, shortCode + ".json");

            // Fallback to English if no translation file exists for current language
            if (!File.Exists(jsonPath))
            {
                jsonPath = Path.Combine(translationsDir, "en.json");
            }

            if (File.Exists(jsonPath))
            {
                s_translations.Clear();

                string jsonContent = File.ReadAllText(jsonPath);
                var parsed = ParseJson(jsonContent);
                s_translations.AddRange(parsed);
            }
            else
            {
                Log.Warning("[NewOfficeMod] Translation file not found: " + jsonPath);
            }
        }
        catch (Exception ex)
        {
            Log.Warning("[NewOfficeMod] Failed to load translations: " + ex.Message);
        }
    }

    public static string Get(string englishText)
    {
        // Unknown keys come back unchanged, so a missing translation shows the English text.
        if (s_translations.TryGetValue(englishText, out string? translation))
        {
            return translation;
        }
        return englishText;
    }

    public static string GetFmt(string template, params object[] args)
    {
        string translated = Get(template);
        try
        {
            return string.Format(translated, args);
        }
        catch
        {
            // If the translated template has a bad placeholder, formatting retries with the
            // English template, and an error there still throws.
            return string.Format(template, args);
        }
    }

    public static LocStrFormatted Loc(string text)
    {
        string translated = Get(text);
        return new LocStrFormatted(translated);
    }

    public static LocStrFormatted LocFmt(string template, params object[] args)
    {
        string translated = GetFmt(template, args);
        return new LocStrFormatted(translated);
    }

    public static string Tr(string key)
    {
        return Get(key);
    }

    private static Dictionary<string, string> ParseJson(string json)
    {
        var result = new Dictionary<string, string>();
        // Matches each quoted key, a colon and a quoted value, allowing backslash escapes, so
        // nesting and non-string values are skipped.
        var regex = new Regex(@"""((?:[^""\\]|\\.)*)""\s*:\s*""((?:[^""\\]|\\.)*)""");

        foreach (Match match in regex.Matches(json))
        {
            string key = Unescape(match.Groups[1].Value);
            string value = Unescape(match.Groups[2].Value);
            // A repeated key keeps its last value.
            result[key] = value;
        }

        return result;
    }

    private static string Unescape(string s)
    {
        // One pass, so an escaped backslash followed by n in the file stays a backslash and an n.
        return Regex.Replace(s, @"\\([""\\nt])", m => m.Groups[1].Value switch { "n" => "\n", "t" => "\t", var c => c });
    }

    private static void AddRange(this Dictionary<string, string> dict, Dictionary<string, string> other)
    {
        foreach (var kvp in other)
        {
            dict[kvp.Key] = kvp.Value;
        }
    }
}
