namespace frequent
{
	// Weapon.Type of each weapon (0 ~ 12)
	public enum EquipItemValue
	{
		/// <summary>
		/// Values run from 0 to 12 in declaration order.
		/// </summary>
		typeSmallTypeWeapon1 = 0,
		typeSmallTypeWeapon2,
		typeSmallTypeWeapon3,
		typeSmallTypeWeapon4,
		typeSmallTypeWeapon5,
		typeSmallTypeWeapon6,
		typeSmallTypeWeapon7,
		typeSmallTypeWeapon8,
		typeSmallTypeWeapon9,
		typeSmallTypeWeapon10,
		typeSmallTypeWeapon11,
		typeSmallTypeWeapon12,
		typeSmallTypeWeapon13,
	}
}
