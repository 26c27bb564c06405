/// <summary>
/// The menu's weapons in carousel order; the values are the indices kept in BraviLinetting.Gun.
/// </summary>
public enum WeaponName {
	Rifle,
	Glock,
	Ak_47,
	Mp5,
	M16
}
