namespace Master
{
    /// <summary>
    /// Zero means no figure type.
    /// </summary>
    public enum FigureType
    {
		// なし
		NoneFigureType = 0,
		// キャラクター
		Character = 1,
		// ボスキャラクター
		BossCharacter = 2,
		// マップオブジェクト
		MapObject = 3,
    }
}
