/// <summary>
/// Helmet piece that adds nothing beyond what DetachableWeapon provides.
/// </summary>
public class GhorHammerHelmet : DetachableWeapon
{
    
}
