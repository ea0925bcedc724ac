/*
 * Drives a pooled soldier's visuals and lifecycle. Activate places, enables and launches it with a
 * random spin; Update eases the body toward the flight direction and lets the arms follow the
 * rigidbody's rotation. Despawn returns the soldier to the SpawnPoint that created it, so that
 * property must be set first.
 */
using UnityEngine;


[RequireComponent(typeof(HealthComponent), typeof(SoldierDeathComponent), typeof(Rigidbody2D))]
public class BaseSoldier : MonoBehaviour
{
    public SpawnPointBase SpawnPoint { get; set; }

    public GameObject Body;
    public GameObject RearArm;
    public GameObject FrontArm;

    public float BodyRotationRate = .1f;
    public float MinSpeedForRotationUpdate = 2;

    protected HealthComponent Health;
    protected SoldierDeathComponent Death;
    protected Rigidbody2D RigidBody;

    protected float LastFrameAngle;
    protected Quaternion LastFrameBodyRotation;

    // Use this for initialization
    void Awake()
    {
        Health = GetComponent<HealthComponent>();
        Death = GetComponent<SoldierDeathComponent>();
        RigidBody = GetComponent<Rigidbody2D>();
        // Links the death component back so that emptying health can despawn this soldier.
        Death.soldier = this;
    }

    void OnEnable()
    {
        LastFrameAngle = 0;
        LastFrameBodyRotation = Quaternion.identity;
    }

    // Update is called once per frame
    void Update()
    {
        // Compares squared speeds; below the threshold the last body rotation is kept, so the
        // heading of a nearly still body is not recomputed.
        if (RigidBody.velocity.sqrMagnitude > MinSpeedForRotationUpdate * MinSpeedForRotationUpdate)
        {
            Vector2 vel = RigidBody.velocity;
            float angle = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
            Quaternion bodyRotation = Quaternion.AngleAxis(angle, Vector3.forward);

            LastFrameBodyRotation = Quaternion.Lerp(LastFrameBodyRotation, bodyRotation, BodyRotationRate);
        }

        LastFrameAngle = LastFrameBodyRotation.eulerAngles.z;

        // Angles between 90 and 270 degrees point leftwards, and flipping Y keeps the sprite
        // upright, e.g. 180 degrees gives scale (1, -1, 1).
        if (LastFrameAngle > 90 && LastFrameAngle < 270)
        {
            Body.transform.localScale = new Vector3(1, -1, 1);
        }
        else
        {
            Body.transform.localScale = new Vector3(1, 1, 1);
        }

        Body.transform.rotation = LastFrameBodyRotation;

        

        RearArm.transform.rotation = Quaternion.AngleAxis(RigidBody.rotation, Vector3.forward);
        FrontArm.transform.rotation = Quaternion.AngleAxis(RigidBody.rotation + 180, Vector3.forward);
    }

    public void Activate(Vector3 position, Quaternion rotation, float velocity)
    {
        gameObject.transform.position = position;
        gameObject.SetActive(true);

        // The launch direction is negative X turned by rotation, so an identity rotation with
        // velocity 10 gives (-10, 0).
        RigidBody.velocity = rotation * new Vector2(-velocity, 0);
        RigidBody.angularVelocity = Random.Range(-540f, 540f);

    }

    public void Despawn()
    {
        SpawnPoint.DespawnSoldier(this);
    }
}
