using UnityEngine;

/// <summary>
/// A bot's gun; it fires at most once every shootTime seconds of game time.
/// </summary>
public class Weapon : MonoBehaviour
{
    public WeaponType type;
    public float baseShootTime = 1f;
    public float shootTime = 1f;
    public float baseDamage = 10f;
    public float damage = 10f;
    public Transform muzzle;

    private float nextShotTime;

    /// <summary>
    /// The damage that lands is shown at the target.
    /// </summary>
    public void Shoot(Bot owner, Bot target)
    {
        if (Time.time < nextShotTime)
        {
            return;
        }
        nextShotTime = Time.time + shootTime;

        float healthBefore = target.Health;
        target.GetHit(owner, damage);
        if (target.Health < healthBefore)
        {
            GameManager.instance.Popup(damage.ToString(), target.center.position, Color.red);
        }
    }

    public void Shoot(Bot owner, WeaponType type, Bot target)
    {
        Shoot(owner, target);
    }
}
