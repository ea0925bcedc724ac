/*
 * A collider that kills soldiers up to a limit: while below MaxKillCount, each hit on an object
 * with a BaseSoldier increments the count and sets Kill, and reaching the limit fires
 * FullCallBack.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class SoldierKillCollisionDamageProvider : BaseCollisionDamageProvider
{
    public int MaxKillCount;
    public int CurrentKillCount { get; private set; }
    public int InitialKillCount;

    public delegate void KillCountFullCallBack();
    public KillCountFullCallBack FullCallBack;

    public override void Awake()
    {
        base.Awake();
        CurrentKillCount = InitialKillCount;
    }

    public override CollisionDamageInfo GetCollisionDamage(float impactVelocitySq, GameObject targetObject)
    {
        bool killed = false;
        // Once the limit is reached, hits still return MaxHealthDelta but no longer kill, e.g.
        // with MaxKillCount 3 the fourth soldier only takes damage.
        if (CurrentKillCount < MaxKillCount)
        {
            if (targetObject.GetComponent<BaseSoldier>() != null)
            {
                ++CurrentKillCount;
                killed = true;

                if (CurrentKillCount == MaxKillCount)
                {
                    FullCallBack();
                }
            }
        }

        return new CollisionDamageInfo()
        {
            Damage = MaxHealthDelta,
            Kill = killed
        };
    }
}
