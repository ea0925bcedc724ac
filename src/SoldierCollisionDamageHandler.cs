/*
 * Soldier variant of collision damage: a provider that flags Kill empties health whatever its
 * Damage, otherwise Damage is added as in the base handler.
 */
using UnityEngine;

public class SoldierCollisionDamageHandler : BaseCollisionDamageHandler
{

    public override void Awake()
    {
        base.Awake();
    }



    public override void HandleCollision(Collision2D coll)
    {
        BaseCollisionDamageProvider damageProvider = coll.gameObject.GetComponent<BaseCollisionDamageProvider>();

        if (damageProvider != null)
        {
            BaseCollisionDamageProvider.CollisionDamageInfo damage =
                damageProvider.GetCollisionDamage(coll.relativeVelocity.SqrMagnitude(), gameObject);

            if (damage.Kill)
            {
                // Subtracting current health drives it to exactly zero, which fires the empty
                // callback.
                Health.AddHealth(-Health.CurrentHealth);
            }
            else
            {
                Health.AddHealth(damage.Damage);
            }
        }
    }
}
