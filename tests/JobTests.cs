/*
 * Drives the game end to end through text commands given to Play.Do, playing the levels as a
 * player would. xUnit builds a new JobTests for each test, so the constructor resets
 * LevelConfig.LastSceneIndex and calls Play.Start before every test body. Run feeds commands in
 * order, and the helpers read the live scene: visible canvases, the cycle state, active soldiers
 * and health. Tests assert on Play.Status strings, positions and counts. Parallel runs are turned
 * off for the whole assembly because every test shares the static Host, Play and
 * GameCycleManager.Instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, played through the example's levels as a player plays them.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        LevelConfig.LastSceneIndex = -1;
        Play.Start();
    }

    /// <summary>
    /// Only the reply to the last command is kept, and it is null when no commands are given, so an
    /// assert on Run checks what the final command answered.
    /// </summary>
    internal static string Run(params string[] commands)
    {
        string said = null;
        foreach (string command in commands)
        {
            said = Play.Do(command);
        }
        return said;
    }

    /// <summary>
    /// A Component's name is its GameObject's name, and FindObjectsOfType skips inactive objects,
    /// so hidden canvases are left out.
    /// </summary>
    internal static string[] Shown()
    {
        return Object.FindObjectsOfType<Canvas>().Select(c => c.name).ToArray();
    }

    /// <summary>
    /// Instance is read on every call, so after a reload this reports the new manager's state.
    /// </summary>
    internal static GameCycleManager.State State
    {
        get { return GameCycleManager.Instance.CurrentState; }
    }

    /// <summary>
    /// Deactivated soldiers, such as despawned ones, are not counted.
    /// </summary>
    internal static GameObject[] Soldiers()
    {
        return Object.FindObjectsOfType<BaseSoldier>().Select(s => s.gameObject).ToArray();
    }

    /// <summary>
    /// Throws if the object has no HealthComponent, because GetComponent then gives null.
    /// </summary>
    internal static float Health(GameObject o)
    {
        return o.GetComponent<HealthComponent>().CurrentHealth;
    }

    /// <summary>
    /// Through the intro, or past it on a retry, to soldiers in flight.
    /// </summary>
    internal static void Launch()
    {
        // The two Next presses step through the two intro strings, one frame lets Placement
        // appear, and 30 frames after Go let the soldiers leave the pod.
        Run("press Next", "press Next", "frames 1", "press Go", "frames 30");
    }

    internal static void ToLevel2()
    {
        Launch();
        // Five saw hits fill the first level's objective, and Continue plus one frame loads scene
        // 1.
        Run("hit Saw 10 5", "press Continue", "frames 1");
    }

    [Fact]
    public void IntroShowsEachStringInTurnWithTimeStoppedThenPlacement()
    {
        Assert.StartsWith("scene 0 Intro ui=Intro intro=\"The pod drops twenty soldiers.\"", Play.Status());
        Assert.Equal(new[] { "Intro" }, Shown());
        // The first Next answers at once and moves on to the second intro string.
        Assert.EndsWith("x=0", Run("press Next"));
        Assert.Contains("Intro ui=Intro intro=\"Feed five of them to the saw.\"", Play.Status());
        Run("press Next", "frames 1");
        Assert.Equal(new[] { "Placement" }, Shown());
        Assert.Equal(GameCycleManager.State.Placement, State);
    }

    [Fact]
    public void RetryAfterAFailReopensTheLevelOnPlacement()
    {
        Launch();
        GameCycleManager before = GameCycleManager.Instance;
        Run("press Abort", "press Retry", "frames 1");
        Assert.NotSame(before, GameCycleManager.Instance);
        Assert.Equal(GameCycleManager.State.Placement, State);
        Assert.Equal(new[] { "Placement" }, Shown());
    }

    [Fact]
    public void SlotsShowCountsHideUnusedAndDisableEmpty()
    {
        // Two blocks and one of the second item; the four unused slots show as "-".
        Assert.EndsWith("items=02,01,-,-,-,- x=0", Run("press Next", "press Next", "frames 1"));
        Assert.NotNull(Play.Find("Item0").GetComponent<Image>().sprite);
        // Twice picks a block and places it with a left click, emptying slot 0.
        Run("press Item 0", "down 0", "up 0", "press Item 0", "down 0", "up 0");
        // The empty slot shows as "(00)", and pressing it again adds no third block.
        Assert.Contains("items=(00),01,", Run("press Item 0", "frames 2"));
        Assert.Equal(2, Host.SceneObjects().Count(o => o.name == "Block(Clone)" && o.activeSelf));
    }

    [Fact]
    public void APieceFollowsTheMouseStaysOnLeftClickAndReturnsOnRightClick()
    {
        // The test expects mouse point (460, 360) to land the piece at world (1, 1, 0).
        Run("press Next", "press Next", "frames 1", "press Item 0", "mouse 460 360");
        Transform placed = Play.Find("Block(Clone)").transform;
        Assert.Equal((1f, 1f, 0f), (placed.position.x, placed.position.y, placed.position.z));
        // After the left click, moving the mouse and picking another piece leave the first one at
        // x = 1.
        Run("down 0", "up 0", "mouse 100 100", "press Item 0", "mouse 200 200");
        Assert.Equal(1, placed.position.x, 3);
        Assert.Contains("items=(00),", Play.Status());
        // A right click puts the carried piece back, so the count returns to 01 and only the
        // placed block stays active.
        Assert.Contains("items=01,", Run("down 1"));
        Assert.Single(Host.SceneObjects(), o => o.name == "Block(Clone)" && o.activeSelf);
    }

    [Fact]
    public void GoStartsTimeOpensThePodAndLaunchesSoldiersFromEachPositionInTurn()
    {
        Run("press Next", "press Next", "frames 1", "press Go");
        Assert.Equal(1, Time.timeScale);
        Run("frames 30");
        SpawnPointDropPod pod = Object.FindObjectOfType<SpawnPointDropPod>();
        Assert.True(pod.Doors[0].transform.position.x < -1 && pod.Doors[1].transform.position.x > 1);
        GameObject[] soldiers = Soldiers();
        Assert.Equal(20, soldiers.Length);
        (float, float)[] headings = { (-20, 0), (-17.32f, -10), (20, 0) };
        for (int i = 0; i < 6; i++)
        {
            Vector2 velocity = soldiers[i].GetComponent<Rigidbody2D>().velocity;
            // Rounding to two places absorbs float error in the velocities.
            Assert.Equal(headings[i % 3], ((float)System.Math.Round(velocity.x, 2), (float)System.Math.Round(velocity.y, 2)));
        }
        Assert.Contains("soldiers=0020", Play.Status());
    }

    [Fact]
    public void ASoldierFlipsHeadingLeftNotRightAndItsArmsFollowTheSpin()
    {
        Launch();
        BaseSoldier left = Soldiers()[0].GetComponent<BaseSoldier>();
        // A soldier heading left has Body scale y of -1 and one heading right has +1.
        Assert.Equal(-1, left.Body.transform.localScale.y);
        Assert.Equal(1, Soldiers()[2].GetComponent<BaseSoldier>().Body.transform.localScale.y);
        Quaternion spin = Quaternion.AngleAxis(left.GetComponent<Rigidbody2D>().rotation, Vector3.forward);
        // Only z and w are compared, to three places, because these rotations turn about z alone.
        Assert.Equal(spin.z, left.RearArm.transform.rotation.z, 3);
        Assert.Equal(spin.w, left.RearArm.transform.rotation.w, 3);
    }

    [Fact]
    public void CollisionsTakeTheProvidersDamage()
    {
        Run("press Next", "press Next", "frames 1", "press Item 0", "down 0", "up 0");
        Launch();
        GameObject soldier = Soldiers()[0];
        // A block hit at speed 10 leaves the block at 4 and the soldier at 2.
        Run("hit Block(Clone) 10");
        Assert.Equal(4, Health(Play.Find("Block(Clone)")));
        Assert.Equal(2, Health(soldier));
        Run("hit Ground 35");
        // Ground damage is 3·(v² − 20²)/(50² − 20²); at v = 35 that is 3·825/2100 ≈ 1.18, leaving
        // about 0.82.
        Assert.Equal(2 - 3 * (35f * 35 - 20 * 20) / (50 * 50 - 20 * 20), Health(soldier), 3);
        VelocityCollisionDamageProvider ground = Play.Find("Ground").GetComponent<VelocityCollisionDamageProvider>();
        // GetCollisionDamage takes the squared speed: 60² goes past 50 and gives the full -3,
        // while 10² is below 20 and gives 0.
        Assert.Equal(-3, ground.GetCollisionDamage(60 * 60, soldier).Damage);
        Assert.Equal(0, ground.GetCollisionDamage(10 * 10, soldier).Damage);
    }

    [Fact]
    public void AKilledSoldierGoesBackToThePoolAndIsNotLaunchedAgain()
    {
        Launch();
        GameObject first = Soldiers()[0];
        Run("hit Saw 10");
        // A saw hit deactivates the soldier instead of destroying it.
        Assert.False(first.activeSelf);
        Assert.Contains("soldiers=0019", Run("frames 30"));
        Assert.Equal(19, Soldiers().Length);
    }

    [Fact]
    public void FillingEveryObjectiveDuringTheLaunchWins()
    {
        Launch();
        // After four hits the level is still in the launch and the status shows 0001.
        Assert.Contains("kills=0001", Run("hit Saw 10 4"));
        Assert.Equal(GameCycleManager.State.LaunchSoldiers, State);
        Run("hit Saw 10");
        Assert.Equal(new[] { "OutroWin" }, Shown());
        Assert.Equal(0, Object.FindObjectOfType<LevelConfig>().GetCurrentKillLimitCount());
        // The second level has two saws, and filling SawA alone with three hits does not win.
        Run("press Continue", "frames 1", "press Next", "frames 1", "press Go", "frames 30", "hit SawA 10 3");
        Assert.Equal(GameCycleManager.State.LaunchSoldiers, State);
        Run("hit SawB 10 3");
        Assert.Equal(GameCycleManager.State.OutroWin, State);
    }

    [Fact]
    public void SpaceOrAbortFailsAtQuarterSpeedAndSpaceThereReloads()
    {
        Launch();
        Run("key Space", "frames 1");
        Assert.Equal(new[] { "OutroFail" }, Shown());
        // The fail screen runs the game at quarter speed.
        Assert.Equal(0.25f, Time.timeScale);
        GameCycleManager before = GameCycleManager.Instance;
        Run("key Space", "frames 2");
        Assert.NotSame(before, GameCycleManager.Instance);
        // On the reloaded level, Abort during the launch reaches OutroFail again.
        Run("press Go", "press Abort");
        Assert.Equal(new[] { "OutroFail" }, Shown());
    }

    [Fact]
    public void ContinueOpensTheNextLevelAndQuitTheFirst()
    {
        ToLevel2();
        Assert.StartsWith("scene 1 Intro ui=Intro intro=\"Two saws now: fill both.\"", Play.Status());
        // The second level has one intro string, so a single Next reaches Placement; Quit from its
        // fail screen returns to scene 0 at Intro.
        Run("press Next", "frames 1", "press Go", "press Abort", "press Quit", "frames 1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(GameCycleManager.State.Intro, State);
    }

    [Fact]
    public void SpaceOnTheWinScreenOpensTheNextLevel()
    {
        Launch();
        Run("hit Saw 10 5", "key Space", "frames 2");
        Assert.StartsWith("scene 1 Intro ui=Intro", Play.Status());
        // After the second level's win, Space and then Retry leave scene 1 on Placement.
        Run("press Next", "frames 1", "press Go", "frames 30", "hit SawA 10 3", "hit SawB 10 3", "key Space", "frames 2", "press Retry", "frames 1");
        Assert.StartsWith("scene 1 Placement", Play.Status());
    }

    [Fact]
    public void HoldingTheLeftButtonSpawnsCratesAtTheMouseOncePerSpawnRate()
    {
        ToLevel2();
        // Holding the left button for 14 frames after Go spawns two crates, both at the mouse
        // point (1, 1, 0).
        Run("press Next", "frames 1", "press Go", "mouse 460 360", "down 0", "frames 14");
        GameObject[] crates = Host.SceneObjects().Where(o => o.name == "Crate(Clone)").ToArray();
        Assert.Equal(2, crates.Length);
        Assert.All(crates, c => Assert.Equal((1f, 1f, 0f), (c.transform.position.x, c.transform.position.y, c.transform.position.z)));
    }

    [Fact]
    public void EveryLoadedSceneHasOneEventSystem()
    {
        // The first scene's input module is forced active.
        Assert.True(Assert.Single(Object.FindObjectsOfType<StandaloneInputModule>()).forceModuleActive);
        Launch();
        Run("press Abort", "press Retry");
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
        ToLevel2();
        // After level 2 loads, one EventSystem remains, and it has no StandaloneInputModule.
        Assert.Null(Assert.Single(Object.FindObjectsOfType<EventSystem>()).GetComponent<StandaloneInputModule>());
    }

    [Fact]
    public void MusicSurvivesTheNextLevelsLoad()
    {
        GameObject music = Play.Find("Music");
        ToLevel2();
        // The object is still alive (not destroyed) and still found among the scene objects after
        // the load.
        Assert.True(music);
        Assert.Contains(music, Host.SceneObjects());
    }

    [Fact]
    public void ExitEndsTheRun()
    {
        Run("press Exit");
        Assert.False(Host.Running);
    }

    // The rules the jobs rest on.

    [Fact]
    public void HealthCapsAtMaxAndCallsBackOnEveryHitAtOrBelowZero()
    {
        HealthComponent health = Play.Find("Block(Clone)").GetComponent<HealthComponent>();
        int emptied = 0;
        health.EmptyCallBack = () => emptied++;
        // Health caps at the block's maximum of 5.
        health.AddHealth(10);
        Assert.Equal(5, health.CurrentHealth);
        health.AddHealth(-6);
        // The second hit finds health already at zero, yet it still calls back, and health stays
        // at 0.
        health.AddHealth(-1);
        Assert.Equal(0, health.CurrentHealth);
        Assert.Equal(2, emptied);
    }

    [Fact]
    public void TheSawCountsOnlySoldiersUpToItsCapAndCallsBackOnce()
    {
        SoldierKillCollisionDamageProvider saw = Play.Find("Saw").GetComponent<SoldierKillCollisionDamageProvider>();
        int full = 0;
        saw.FullCallBack += () => full++;
        // A non-soldier is never a kill.
        Assert.False(saw.GetCollisionDamage(100, Play.Find("Block(Clone)")).Kill);
        GameObject soldier = Play.Find("Soldier(Clone)");
        Assert.True(saw.GetCollisionDamage(100, soldier).Kill);
        for (int i = 0; i < 5; i++)
        {
            saw.GetCollisionDamage(100, soldier);
        }
        // The saw counts five kills, so the first call and four loop calls fill it, and the later
        // calls report no kill.
        Assert.False(saw.GetCollisionDamage(100, soldier).Kill);
        Assert.Equal(5, saw.CurrentKillCount);
        Assert.Equal(1, full);
    }

    [Fact]
    public void ThePoolIgnoresASecondDespawnRefillsOnRequestAndRunsOut()
    {
        SpawnPointDropPod pod = Object.FindObjectOfType<SpawnPointDropPod>();
        BaseSoldier first = pod.SpawnSoldier();
        pod.DespawnSoldier(first);
        // The second despawn of the same soldier is ignored, so 19 remain not dead.
        pod.DespawnSoldier(first);
        Assert.Equal(19, pod.NonDeadSoldierCount);
        // With this flag a despawned soldier goes back to the available count, so 19 more spawns
        // succeed and the next one gives null.
        pod.AddDespawnedSoldiersToAvailableCount = true;
        pod.DespawnSoldier(pod.SpawnSoldier());
        Assert.Equal(19, pod.NonDeadSoldierCount);
        Assert.All(Enumerable.Range(0, 19), i => Assert.NotNull(pod.SpawnSoldier()));
        Assert.Null(pod.SpawnSoldier());
    }

    [Fact]
    public void APieceReturnedTwiceCountsOnce()
    {
        LevelConfig.ConstructableInventoryItemDetails blocks = Object.FindObjectOfType<LevelConfig>().InventoryItems[0];
        ConstructableItemBase piece = blocks.GetPlaceableItem();
        blocks.ReturnPlaceableItem(piece);
        // The second return is ignored, and the count is back to 02.
        blocks.ReturnPlaceableItem(piece);
        Assert.Contains("items=02,", Play.Status());
    }

    [Fact]
    public void GoCountsOnlyInPlacementAndAbortOnlyDuringTheLaunch()
    {
        // Go is ignored outside Placement and Abort is ignored outside the launch, so neither call
        // changes the state.
        GameCycleManager.Instance.OnGoButtonPressed();
        Assert.Equal(GameCycleManager.State.Intro, State);
        Run("press Next", "press Next", "frames 1");
        GameCycleManager.Instance.OnAbortButtonPressed();
        Assert.Equal(GameCycleManager.State.Placement, State);
    }
}
