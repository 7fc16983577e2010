/// <summary>
/// A detachable helmet with no behaviour beyond what DetachableWeapon provides.
/// </summary>
public class ScimitarillaHelmet : DetachableWeapon {}
