/// <summary>
/// Marks the shield as a DetachableWeapon, adding no behaviour of its own.
/// </summary>
public class Shield : DetachableWeapon {
}
