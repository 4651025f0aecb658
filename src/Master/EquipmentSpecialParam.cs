/*
 * Declares a single member, the zero-valued none weapon parameter.
 */
namespace Master
{
	public enum EquipmentSpecialParam
	{
		// なしの武器パラメーター
		NoneWeaponEquipmentParam = 0,
	}
}
