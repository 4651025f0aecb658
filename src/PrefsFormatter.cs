/*
 * A process-wide dictionary of string values backs every getter and setter. The file is read once,
 * on the first call of any member, and changes live only in memory until Write saves the whole
 * dictionary. Bool values are stored as strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// キーと文字列値の設定保存。persistentDataPath/prefs.json を初回使用時に読み込み、PlayerSlot.Flush で書き出す
/// </summary>
public static class PrefsFormatter
{
    public const string FileName = "prefs.json";

    private static Dictionary<string, string> values_;

    public static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

    /// <summary>
    /// 読み込みは同期なので、参照した時点で初期化済みになる
    /// </summary>
    public static bool Initialized => load() != null;

    /// <summary>
    /// A missing key gives def, but a key stored as "" (for example through SetString with null)
    /// gives "", not def.
    /// </summary>
    public static string GetString(string key, string def = "")
    {
        return load().TryGetValue(key, out var value) ? value : def;
    }

    public static void SetString(string key, string value)
    {
        // null is stored as "", so GetString never returns null for a key that was set.
        load()[key] = value ?? "";
    }

    public static bool GetBool(string key, bool def)
    {
        // A missing or unparsable value gives def; bool.TryParse ignores case, so "true", "True"
        // and "TRUE" all read as true.
        return load().TryGetValue(key, out var value) && bool.TryParse(value, out var b) ? b : def;
    }

    public static void SetBool(string key, bool value)
    {
        // bool.ToString writes "True" or "False".
        SetString(key, value.ToString());
    }

    /// <summary>
    /// 現在の値をファイルへ書き出す (PlayerSlot.Flush から)
    /// </summary>
    internal static void Write()
    {
        // Write also goes through load, so calling it before any read first loads the existing
        // file and then rewrites it with nothing lost.
        var path = FilePath;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonSerializer.Serialize(load(), new JsonSerializerOptions
        {
            WriteIndented = true,
            // 日本語をそのまま読めるように
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        }));
    }

    private static Dictionary<string, string> load()
    {
        if (values_ != null)
        {
            return values_;
        }
        // values_ is assigned before the read, so a failed read leaves an empty dictionary and the
        // file is never read again in this process.
        values_ = new Dictionary<string, string>();
        var path = FilePath;
        if (File.Exists(path))
        {
            try
            {
                // A file holding JSON null deserializes to null, so ?? keeps the empty dictionary;
                // a non-string value such as {"volume": 3} throws a JsonException, which is caught
                // below.
                values_ = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? values_;
            }
            catch (Exception ex)
            {
                // 壊れたファイルは空の設定として扱う
                Debug.LogWarning($"PrefsFormatter: {path} is unreadable, starting empty: {ex.Message}");
            }
        }
        return values_;
    }
}
