/*
 * Despawns the linked soldier when its health empties by replacing the HealthComponent's
 * EmptyCallBack with Kill; without a soldier set, Kill does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(HealthComponent))]
public class SoldierDeathComponent : MonoBehaviour
{
    public BaseSoldier soldier;

    public void Awake()
    {
        GetComponent<HealthComponent>().EmptyCallBack = Kill;
    }

    public void Kill()
    {
        if (soldier != null)
        {
            soldier.Despawn();
        }
    }
}
