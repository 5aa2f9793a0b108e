/// <summary>
/// The weapon slots in slot order; the animators take the slot as an int.
/// </summary>
public enum WeaponType
{
    Pistol,
    Rifle,
    Shotgun,
    Sniper,
    Bazooka,
}
