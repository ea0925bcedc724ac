/*
 * Decides what a collider deals on impact through GetCollisionDamage. This base version ignores
 * speed and target and returns MaxHealthDelta with Kill left false; subclasses override it to
 * scale damage or flag kills.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class BaseCollisionDamageProvider : MonoBehaviour
{

    public struct CollisionDamageInfo
    {
        public float Damage;

        public bool Kill;
    }

    public float MaxHealthDelta = -1f;

    protected Collider2D Collider;

    public BaseCollisionDamageProvider()
    {

    }

    // Use this for initialization
    public virtual void Awake ()
    {
        Collider = GetComponent<Collider2D>();
    }



    public virtual CollisionDamageInfo GetCollisionDamage(float impactVelocitySq, GameObject targetObject)
    {
        return new CollisionDamageInfo()
        {
            Damage = MaxHealthDelta
        };
    }

}
