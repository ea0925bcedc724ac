/*
 * Pools soldiers for one spawn point: Start creates TotalSoldierCount inactive soldiers tied to
 * this point, SpawnSoldier moves one from the disabled to the enabled pool and returns it for the
 * caller to activate, and DespawnSoldier deactivates it and moves it back. RemainingSoldiers
 * counts soldiers still allowed to spawn and grows on despawn only when
 * AddDespawnedSoldiersToAvailableCount is set.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SpawnPointBase : MonoBehaviour
{
    public BaseSoldier SoldierPrefab;

    public int TotalSoldierCount = 100;

    public bool AddDespawnedSoldiersToAvailableCount;

    /// <summary>
    /// -1 means Start has not run yet; Start pauses the editor if it finds any other value.
    /// </summary>
    protected int RemainingSoldiers = -1;


    public int ActiveSoldierCount { get; private set; }

    public int NonDeadSoldierCount
    {
        get
        {
            // Soldiers in play plus those yet to spawn, e.g. 3 active and 10 remaining give 13.
            return ActiveSoldierCount + RemainingSoldiers;
        }
    }


    private LinkedList<BaseSoldier> _disabledSoldierPool;
    private LinkedList<BaseSoldier> _enabledSoldierPool;


    public abstract void StartSpawn();


    void Awake()
    {
        _disabledSoldierPool = new LinkedList<BaseSoldier>();
        _enabledSoldierPool = new LinkedList<BaseSoldier>();
    }

    void Start()
    {
        if (RemainingSoldiers != -1)
        {
            Debug.Break();
        }

        RemainingSoldiers = TotalSoldierCount;


        for (int i = 0; i < TotalSoldierCount; ++i)
        {
            GameObject newSoldierObj = Instantiate(SoldierPrefab.gameObject);
            newSoldierObj.SetActive(false);

            BaseSoldier newSoldier = newSoldierObj.GetComponent<BaseSoldier>();
            newSoldier.SpawnPoint = this;
            _disabledSoldierPool.AddLast(newSoldier);
        }
    }


    public BaseSoldier SpawnSoldier()
    {
        if (RemainingSoldiers <= 0)
        {
            Debug.Log(name + " -> Unable to spawn soldier from pool.");
            return null;
        }

        RemainingSoldiers--;

        ++ActiveSoldierCount;

        BaseSoldier newSoldier = _disabledSoldierPool.First.Value;

        _disabledSoldierPool.RemoveFirst();

        _enabledSoldierPool.AddLast(newSoldier);

        return newSoldier;
    }


    public void DespawnSoldier(BaseSoldier soldier)
    {
        LinkedListNode<BaseSoldier> node = _enabledSoldierPool.Find(soldier);

        // Soldiers not in the enabled pool are ignored, so a repeated despawn does nothing.
        if (node != null)
        {
            soldier.gameObject.SetActive(false);

            _enabledSoldierPool.Remove(node);
            _disabledSoldierPool.AddLast(soldier);

            --ActiveSoldierCount;

            if (AddDespawnedSoldiersToAvailableCount)
            {
                RemainingSoldiers++;
            }
        }
    }
}
