/*
 * Turns 2D collisions into health changes: when an object carrying a BaseCollisionDamageProvider
 * hits this one, the Damage that provider returns is added to the required HealthComponent.
 */
using UnityEngine;

[RequireComponent(typeof(HealthComponent))]
public class BaseCollisionDamageHandler : MonoBehaviour
{
    protected HealthComponent Health;

    public BaseCollisionDamageHandler()
    {

    }

    // Use this for initialization
    public virtual void Awake ()
    {
        Health = GetComponent<HealthComponent>();
	}

    public void OnCollisionEnter2D(Collision2D coll)
    {
        HandleCollision(coll);
    }


    public virtual void HandleCollision(Collision2D coll)
    {
        BaseCollisionDamageProvider damageProvider = coll.gameObject.GetComponent<BaseCollisionDamageProvider>();

        if (damageProvider != null)
        {
            // Speed is passed squared, matching the squared thresholds providers compare against;
            // negative Damage lowers health, and the Kill flag is ignored here.
            Health.AddHealth(damageProvider.GetCollisionDamage(coll.relativeVelocity.SqrMagnitude(), gameObject).Damage);
        }
    }
}
