/*
 * Static properties hold the last values passed in and start as null and 0 until a setter runs.
 * Both setters overwrite Id, so it holds the id of whichever call came last, even when the two
 * calls used different ids.
 */
using UnityEngine;

/// <summary>
/// ネイティブウィンドウの操作。ここにはウィンドウが無いので、値を保持してログに出す
/// </summary>
public static class NativeWindow
{
    public static string Title { get; private set; }
    public static string Id { get; private set; }
    public static int X { get; private set; }
    public static int Y { get; private set; }
    public static int Width { get; private set; }
    public static int Height { get; private set; }

    public static void SetTitle(string title, string id)
    {
        Title = title;
        Id = id;
        Debug.Log($"NativeWindow {id}: title \"{title}\"");
    }

    /// <summary>
    /// Width and height are stored together with the position; no setter changes size alone.
    /// </summary>
    public static void SetPosition(string id, int x, int y, int w, int h)
    {
        Id = id;
        X = x;
        Y = y;
        Width = w;
        Height = h;
        Debug.Log($"NativeWindow {id}: position ({x}, {y}) size {w}x{h}");
    }
}
