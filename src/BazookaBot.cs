/*
 * A bot character that fires like its base class but also passes the bazooka weapon type to the
 * weapon.
 */
using UnityEngine;

public class BazookaBot : BotCharacter {

    public override void Shoot(Bot target)
    {
        if (agent.velocity.magnitude < 0.01f && IsOnFirePosition && target != null)
        {
            currentWeapon.Shoot(this, WeaponType.Bazooka, target);
        }
    }
}
