/*
 * Completes its objective when the SoldierKillCollisionDamageProvider on the same object reaches
 * its kill limit, and exposes that provider's current and maximum kills so the level can total the
 * remaining kill limit across objectives.
 */
using UnityEngine;

[RequireComponent(typeof(SoldierKillCollisionDamageProvider))]
public class ObjectiveSoldierKillCounter : ObjectiveBase
{
    private SoldierKillCollisionDamageProvider soldierKillCounter;

    void Awake()
    {
        soldierKillCounter = GetComponent<SoldierKillCollisionDamageProvider>();
        soldierKillCounter.FullCallBack += KillCountObjectiveComplete;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public int GetCurrentKillCount()
    {
        return soldierKillCounter.CurrentKillCount;
    }

    public int GetTargetKillCount()
    {
        return soldierKillCounter.MaxKillCount;
    }

    private void KillCountObjectiveComplete()
    {
        ObjectiveComplete();
    }
}
