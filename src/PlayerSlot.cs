/// <summary>
/// プレイヤーの保存データ。Flush で PrefsFormatter の内容をファイルに書き出す
/// </summary>
public static class PlayerSlot
{
    public static void Flush()
    {
        PrefsFormatter.Write();
    }
}
