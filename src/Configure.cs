/*
 * Reads persistentDataPath/UserConfigFilename line by line and skips blank lines, "#" lines and
 * lines without "=". Each key must name a writable public static GameSetting property, and its
 * value is converted to that property's type. Unknown keys and unparsable values are logged and
 * skipped, so later lines still apply. UserConfigFilename must be set before Init.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// persistentDataPath のユーザー設定ファイル ("key=value" 行、# はコメント) を読み、
/// 同名の GameSetting のプロパティに入れる。ファイルが無ければ既定値のまま
/// </summary>
public static class Configure
{
    public static string UserConfigFilename { get; set; }

    public static void Init()
    {
        var path = Path.Combine(Application.persistentDataPath, UserConfigFilename);
        if (!File.Exists(path))
        {
            Debug.Log($"Configure: {path} not found, using defaults");
            return;
        }

        foreach (var raw in File.ReadAllLines(path))
        {
            var line = raw.Trim();
            // The split is at the first "=", so "a=b=c" gives key "a" and value "b=c".
            var eq = line.IndexOf('=');
            if (line == "" || line.StartsWith("#") || eq < 0)
            {
                continue;
            }
            set(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
        }
    }

    private static void set(string key, string value)
    {
        var prop = typeof(GameSetting).GetProperty(key, BindingFlags.Public | BindingFlags.Static);
        if (prop == null || !prop.CanWrite)
        {
            Debug.LogWarning($"Configure: unknown setting {key}");
            return;
        }

        try
        {
            var type = prop.PropertyType;
            // Enum names are matched case-insensitively. Other values parse with the invariant
            // culture, so "0.5" reads the same on any locale.
            object v = type.IsEnum
                ? Enum.Parse(type, value, true)
                : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            prop.SetValue(null, v);
            Debug.Log($"Configure: {key}={v}");
        }
        catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is OverflowException)
        {
            Debug.LogError($"Configure: invalid value for {key}: {value}");
        }
    }
}
