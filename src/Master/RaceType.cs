namespace Master
{
	/// <summary>
	/// Zero means no race; 4 to 6 are object kinds, not creatures.
	/// </summary>
	public enum RaceType
	{
		// なしの種族タイプ
		NoneRaceType = 0,

		// 人族
		Human = 1,
		// ゴブリン族
		Goblin = 2,
		// 植物
		Plant = 3,

		// 樽
		Barrel = 4,
		// 鉄球
		IronBall = 5,
		// 宝箱
		TreasureChest = 6,
	}
}
