namespace Master
{
	/// <summary>
	/// Zero means no equipment; weapon kinds start at 1.
	/// </summary>
	public enum EquipmentType
	{
		// なしの装備タイプ
		NoneEquipmentType = 0,
		// 素手
		Fist = 1,
		// 剣
		Sword = 2,
		// ハンマー
		Hammer = 3,
		// 槍
		Spear = 4,
		// 弓
		Bow = 5,
		// 盾
		Shield = 6,
		// 双剣
		DualSword = 7,
		// 斧
		Axe = 8,
	}
}
