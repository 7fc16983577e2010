/// <summary>
/// Marks the spear as a DetachableWeapon, adding no behaviour of its own.
/// </summary>
public class Spear : DetachableWeapon {
}
