/*
 * Holds health that resets to MaxHealth on enable; AddHealth caps it at MaxHealth, clamps it at
 * zero and then invokes EmptyCallBack.
 */
using UnityEngine;

public class HealthComponent : MonoBehaviour
{
    public float MaxHealth;

    public delegate void HealthEmptyCallBack();
    public HealthEmptyCallBack EmptyCallBack;



    public float CurrentHealth;


    public SpriteRenderer DebugSprite;

    public void OnEnable()
    {
        CurrentHealth = MaxHealth;
    }

    public void AddHealth(float amount)
    {
        CurrentHealth = Mathf.Min(CurrentHealth + amount, MaxHealth);

        // Runs on every call that ends at or below zero, so the callback can fire repeatedly.
        if (CurrentHealth <= 0f)
        {
            CurrentHealth = 0f;
            if (EmptyCallBack != null)
            {
                EmptyCallBack();
            }
        }
    }

}
