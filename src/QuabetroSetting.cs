/*
 * Apply copies settings into Unity: the command-line frame rate, an optional CfsTag override, and
 * a fixed physics step of 1/FixedFrameRate (60 gives about 0.0167 s). It then logs the applied
 * values on one line.
 */
using UnityEngine;

/// <summary>
/// 設定の解決後 (DependencyResolver.ResolveConfig の後) に、エンジン側へ反映する
/// </summary>
public static class QuabetroSetting
{
    public static void Apply()
    {
        // --fps / --cfs-tag はここで反映する (CfsTag は保存済みの選択があればそちらが優先)
        Application.targetFrameRate = CommandLineParser.TargetFps;
        // A null or empty command-line tag leaves GameSetting.CfsTag as it was.
        if (!string.IsNullOrEmpty(CommandLineParser.CfsTag))
        {
            GameSetting.CfsTag = CommandLineParser.CfsTag;
        }

        // CharacterMover は1フレームの移動量に FixedFrameRate を掛けて速度にするので、固定ステップを合わせる
        Time.fixedDeltaTime = 1f / GameSetting.FixedFrameRate;

        Debug.Log($"QuabetroSetting: targetFrameRate={Application.targetFrameRate} fixedDeltaTime={Time.fixedDeltaTime} " +
                  $"CfsTitle={GameSetting.CfsTitle} CfsTag={GameSetting.CfsTag} CfsUrl={GameSetting.CfsUrl} Lang={GameSetting.Lang} " +
                  $"DebugMenu={GameSetting.DebugMenuEnabled}");
    }
}
