/*
 * Drop-pod spawn point: starting the spawn runs a coroutine that flings the doors outward and
 * waits TimeFromDoorToSpawn. It then releases soldiers at SpawnRate intervals, cycling through
 * SpawnPositions while RemainingSoldiers stays above zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnPointDropPod : SpawnPointBase
{
    public Transform[] SpawnPositions;

    public Rigidbody2D[] Doors;
    public BaseSoldier FlagBearer;

    public float DoorVelocity = 30f;
    public float TimeFromDoorToSpawn = 0.1f;
    public float SpawnRate = 0.01f;
    public float LaunchVelocity = 20f;

    public override void StartSpawn()
    {
        StartCoroutine(SpawnCoroutine());
    }

    IEnumerator SpawnCoroutine()
    {
        Debug.Log(name + " Spawn Coroutine Active!");
        yield return null;
        yield return null;

        int doorLength = Doors.Length;
        for (int i = 0; i < doorLength; i++)
        {
            Doors[i].simulated = true;
            // Each door is pushed straight away from the pod's centre at DoorVelocity; a door
            // sitting exactly at the centre gets a zero direction and does not move.
            Doors[i].velocity = (Doors[i].transform.position - transform.position).normalized * DoorVelocity;
            Doors[i].angularVelocity = Random.Range(-540f, 540f);
        }

        float doorTiming = Time.time + TimeFromDoorToSpawn;
        while (Time.time < doorTiming)
        {
            yield return null;
        }

        int index = 0;
        int lengthSpawnPositions = SpawnPositions.Length;

        float nextSpawnTime = Time.time;

        while (RemainingSoldiers > 0)
        {
            // Catch-up loop: with SpawnRate 0.01 and a 0.02 s frame, two soldiers spawn per frame,
            // so the spawn rate does not depend on frame time.
            while (nextSpawnTime <= Time.time)
            {
                BaseSoldier soldier = SpawnSoldier();
                soldier.transform.position = SpawnPositions[index].position;
                soldier.Activate(SpawnPositions[index].position, SpawnPositions[index].rotation, LaunchVelocity);
                nextSpawnTime += SpawnRate;
                // Wraps around, so with three positions the soldiers use 0, 1, 2, 0 and so on.
                index = (index + 1) % lengthSpawnPositions;
                if (RemainingSoldiers <= 0)
                    break;
            }
            yield return null;
        }
        yield break;
    }
}
