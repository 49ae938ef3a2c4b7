// Stand-in for NGUI's Localization: texts by key for the current language, read from the
// "Localization" text resource, a CSV whose first row is "KEY,<language>,<language>...".
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static string mLanguage;
    private static Dictionary<string, string> mTexts;

    /// <summary>The current language; the file's first language until one is set.</summary>
    public static string language
    {
        get
        {
            if (mLanguage == null) Load();
            return mLanguage;
        }
        set
        {
            if (mLanguage == value) return;
            mLanguage = value;
            mTexts = null;
        }
    }

    /// <summary>The key's text in the current language, or the key itself when it has none.</summary>
    public static string Get(string key)
    {
        if (mTexts == null) Load();
        string text;
        return mTexts != null && key != null && mTexts.TryGetValue(key, out text) ? text : key;
    }

    /// <summary>Reads the current language's column; leaves the texts unloaded if there is no file.</summary>
    private static void Load()
    {
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null) return;
        List<List<string>> rows = ParseCsv(asset.text);
        if (rows.Count == 0) return;
        List<string> header = rows[0];
        if (mLanguage == null && header.Count > 1) mLanguage = header[1];
        int column = header.IndexOf(mLanguage);
        mTexts = new Dictionary<string, string>();
        if (column < 1) return;
        for (int i = 1; i < rows.Count; i++)
        {
            List<string> row = rows[i];
            if (row.Count > column && row[0].Length > 0 && row[column].Length > 0) mTexts[row[0]] = row[column];
        }
    }

    /// <summary>Splits CSV text into rows of fields; a double-quoted field may hold commas, line
    /// breaks and doubled quotes.</summary>
    private static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(field.ToString());
                field.Clear();
                if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
                row = new List<string>();
            }
            else field.Append(c);
        }
        row.Add(field.ToString());
        if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
        return rows;
    }
}
