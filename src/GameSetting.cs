/// <summary>
/// ゲーム全体の設定値。Configure がユーザー設定ファイルから埋める
/// </summary>
public static class GameSetting
{
    public static string CfsTitle { get; set; } = "game";
    public static string CfsTag { get; set; } = "";
    /// <summary>
    /// コンテンツサーバーのURL。"/" で終わる
    /// </summary>
    public static string CfsUrl { get; set; } = "http://127.0.0.1:8000/";
    /// <summary>
    /// host_list_&lt;CfsTitle&gt;.txt を置いたURL。"/" で終わる
    /// </summary>
    public static string HostListUrl { get; set; } = "http://203.0.113.10:7000/";
    public static string CommitId { get; set; } = "";
    public static Master.LangType Lang { get; set; } = Master.LangType.Ja;
    public static bool DebugMenuEnabled { get; set; } = true;
    /// <summary>
    /// 1秒あたりの固定フレーム数
    /// </summary>
    public static float FixedFrameRate { get; set; } = 60f;
    /// <summary>
    /// 体力回復の記録に使うフレーム周期
    /// </summary>
    public static int Frame { get; set; } = 60;
}
