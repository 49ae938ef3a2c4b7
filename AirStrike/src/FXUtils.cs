using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Shared helpers: config and data paths, UTC time stamps, numbers in names, shuffling, and the
/// encoding of the saved data.
/// </summary>
public static class FXUtils
{
    private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static readonly byte[] data_key = Encoding.UTF8.GetBytes("AirStrikeUserData");

    // "Config/eng/Items.xml" is the text resource "Config/eng/Items"
    public static string LoadConfig(string path)
    {
        string resource = path.Substring(0, path.LastIndexOf('.'));
        TextAsset text_asset = Resources.Load<TextAsset>(resource);
        return text_asset.text;
    }

    public static string getDataPath()
    {
        return Application.persistentDataPath;
    }

    public static int GetTimeStampUtcNow()
    {
        return GetTimeStampUtcNow(DateTime.UtcNow);
    }

    // whole seconds since 1970-01-01 UTC
    public static int GetTimeStampUtcNow(DateTime date_time)
    {
        return (int)(date_time - epoch).TotalSeconds;
    }

    public static string GetMillisecondsTimeStampUtcNow()
    {
        return GetMillisecondsTimeStampUtcNow(DateTime.UtcNow);
    }

    public static string GetMillisecondsTimeStampUtcNow(DateTime date_time)
    {
        return ((long)(date_time - epoch).TotalMilliseconds).ToString();
    }

    // seconds from date (MM/dd/yyyy HH:mm:ss, UTC) to now
    public static int GetTimeStampUtcNowFrom(string date)
    {
        DateTime from = DateTime.ParseExact(date, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        return (int)(DateTime.UtcNow - from).TotalSeconds;
    }

    /// <summary>
    /// The index-th run of digits in input, counting from 1, or -1 when there is none. For
    /// "Fighter7User0", index 1 gives the plane id 7 and index 2 the nickname id 0.
    /// </summary>
    public static int extractNumberFromString(string input, int index)
    {
        MatchCollection numbers = Regex.Matches(input, @"\d+");
        if (index < 1 || index > numbers.Count)
        {
            return -1;
        }
        return int.Parse(numbers[index - 1].Value);
    }

    public static void Shuffle<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    // the saved data's encoding: the UTF-8 bytes mixed with a key, as Base64 text
    public static string Encrypt(string text)
    {
        return Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(text)));
    }

    public static string Decrypt(string text)
    {
        return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(text)));
    }

    private static byte[] Mix(byte[] bytes)
    {
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] ^= data_key[i % data_key.Length];
        }
        return bytes;
    }

    // keeps letters, digits and underscores
    public static string RemoveSpecialCharacters(string input)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in input)
        {
            if (char.IsLetterOrDigit(c) || c == '_')
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }
}
