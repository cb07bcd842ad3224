/// <summary>
/// Lists the weapon kinds; none comes first, so it is the default value, zero.
/// </summary>
public enum WeaponType { none, spear, bow, sling, spearThrower }
