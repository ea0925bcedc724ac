/*
 * Scales impact damage with speed: squared impact speed is placed between squared MinSpeed and
 * MaxSpeed and blends MinHealthDelta to MaxHealthDelta.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class VelocityCollisionDamageProvider : BaseCollisionDamageProvider
{
    public float MinHealthDelta = 0f;

    public float MinSpeed = 20f;
    public float MaxSpeed = 50f;

    protected float MinSpeedSq;
    protected float MaxSpeedSq;

    public override void Awake()
    {
        base.Awake();

        MinSpeedSq = MinSpeed * MinSpeed;
        MaxSpeedSq = MaxSpeed * MaxSpeed;
    }

    public override CollisionDamageInfo GetCollisionDamage(float impactVelocitySq, GameObject targetObject)
    {
        // InverseLerp clamps to 0..1 on squared speeds, so with the defaults a speed of 35 gives
        // (1225-400)/(2500-400) ≈ 0.39 and damage ≈ -0.39.
        float lerpAmt = Mathf.InverseLerp(MinSpeedSq, MaxSpeedSq, impactVelocitySq);
        float healthAmount = Mathf.Lerp(MinHealthDelta, MaxHealthDelta, lerpAmt);

        return new CollisionDamageInfo()
        {
            Damage = healthAmount
        };
    }

}
