/*
 * Reads process arguments into static settings, then applies the window placement they request.
 * Parse must run before Process, because Process only reads what Parse stored. Arguments it does
 * not recognise are ignored.
 */
using System;
using CodeStage.AdvancedFPSCounter;
using UnityEngine;

public class CommandLineParser
{
    public static bool DownloadOnly = false;
    public static string CfsTag = null;

    public static int WindowPos = -1;
    public static int TargetFps = 60;
    public static bool WaitKillingMessage = false;

    /// <summary>
    /// Starts at index 1 to skip the executable path. Options that take a value consume the next
    /// argument. If that value is missing, cmds[++i] or cmds[i + 1] throws
    /// IndexOutOfRangeException, and a non-numeric value makes int.Parse throw FormatException.
    /// </summary>
    public static void Parse()
    {
        var cmds = System.Environment.GetCommandLineArgs();
        for (var i = 1; i < cmds.Length; i++)
        {
            var cmd = cmds[i];
            switch (cmd)
            {
                case "--download-only":
                    DownloadOnly = true;
                    break;
                case "--cfs-tag":
                    CfsTag = cmds[++i].Trim();
                    break;
                // The URL value is stepped over and not stored.
                case "--url":
                    ++i;
                    break;
                case "--pos":
                {
                    WindowPos = int.Parse(cmds[i + 1]);
                    WaitKillingMessage = true;
                    ++i;
                    break;
                }

                case "--fps":
                    TargetFps = int.Parse(cmds[i + 1]);
                    ++i;
                    break;
            }
        }
    }

    public static void Process()
    {
        var afpsCounter = AFPSCounter.Instance;
        if (afpsCounter != null)
        {
        }

        // Lays windows out in a grid three cells wide, each cell 540×360, with the grid shifted
        // 120 pixels right. For example, WindowPos 4 gives col 1 and row 1, so x = 120 + 540 = 660
        // and y = 360.
        if (WindowPos >= 0)
        {
            int col = WindowPos % 3;
            int row = WindowPos / 3;
            int width = 270 * 2;
            int height = 180 * 2;
            const string prefix = "QUABETRO Aging ";
            var id = prefix + WindowPos.ToString();
            NativeWindow.SetTitle("Delicious In Dungeon", id);
            NativeWindow.SetPosition(id, 120 + col * width, row * height, width, height);
        }
    }
}
