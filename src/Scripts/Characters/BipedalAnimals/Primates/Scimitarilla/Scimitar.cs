/// <summary>
/// A detachable weapon with no behaviour beyond what DetachableWeapon provides.
/// </summary>
public class Scimitar : DetachableWeapon {

}
