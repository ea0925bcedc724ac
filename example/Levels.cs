using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's two levels and its prefabs, built in code as the scene files would make them, with
/// the components and fields the scripts read. Art is a blank placeholder sprite.
/// </summary>
public static class Levels
{
    private static readonly Sprite _blank = new Sprite();
    private static readonly GameObject _soldier = MakeSoldier();
    private static readonly GameObject _block = MakePiece("Block", -1, 5);
    private static readonly GameObject _spikes = MakePiece("Spikes", -3, 0);
    private static readonly GameObject _crate = Host.Prefab("Crate");

    /// <summary>
    /// Level1 is build index 0, Level2 build index 1.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(0, () => Build(new[] { "The pod drops twenty soldiers.", "Feed five of them to the saw." },
            new[] { (_block, 2), (_spikes, 1) }, 20, new[] { ("Saw", 5) }, false));
        Host.RegisterScene(1, () => Build(new[] { "Two saws now: fill both." },
            new[] { (_block, 1) }, 10, new[] { ("SawA", 2), ("SawB", 3) }, true));
    }

    private static void Build(string[] intro, (GameObject, int)[] items, int soldiers, (string, int)[] saws, bool secondLevel)
    {
        GameObject cameraObject = Make("Main Camera", null, 0, 0);
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera camera = cameraObject.AddComponent<Camera>();

        GameObject game = Make("Game", null, 0, 0);
        LevelConfig config = game.AddComponent<LevelConfig>();
        config.IntroText = intro;
        config.InventoryItems = items.Select(item => new LevelConfig.ConstructableInventoryItemDetails
        {
            Name = item.Item1.name,
            ItemPrefab = item.Item1.GetComponent<ConstructableItemBase>(),
            AvailableCount = item.Item2
        }).ToArray();
        config.MaxInventoryItems = 6;
        game.AddComponent<GameCycleManager>().WorldCamera = camera;

        GameObject ui = Make("UI", null, 0, 0);
        UserInterfaceController controller = ui.AddComponent<UserInterfaceController>();
        controller.IntroUI = Make("Intro", ui, 0, 0).AddComponent<Canvas>();
        controller.IntroTextArea = Make("IntroTextArea", controller.IntroUI.gameObject, 0, 0).AddComponent<Text>();
        Wire(controller.IntroUI, "Next", controller.OnNextButtonPressed);
        controller.PlacementUI = Make("Placement", ui, 0, 0).AddComponent<Canvas>();
        for (int i = 0; i < 6; i++)
        {
            int slot = i;
            InventoryItemButton item = Make("Item" + i, controller.PlacementUI.gameObject, 0, 0).AddComponent<InventoryItemButton>();
            item.ItemButton = Wire(item, null, () => controller.OnInventoryButtonPressed(slot));
            item.ItemImage = item.gameObject.AddComponent<Image>();
            item.ItemCountText = item.gameObject.AddComponent<Text>();
        }
        Wire(controller.PlacementUI, "Go", controller.OnGoButtonPressed);
        controller.LaunchSoldiersUI = Make("LaunchSoldiers", ui, 0, 0).AddComponent<Canvas>();
        Make("Soldiers", controller.LaunchSoldiersUI.gameObject, 0, 0).AddComponent<Text>().gameObject.AddComponent<SoldierCounter>();
        Make("Kills", controller.LaunchSoldiersUI.gameObject, 0, 0).AddComponent<Text>().gameObject.AddComponent<KillLimitCounter>();
        Wire(controller.LaunchSoldiersUI, "Abort", controller.OnAbortButtonPressed);
        controller.OutroFailUI = Make("OutroFail", ui, 0, 0).AddComponent<Canvas>();
        Wire(controller.OutroFailUI, "Retry", controller.OnRetryButtonPressed);
        Wire(controller.OutroFailUI, "Quit", controller.OnQuitButtonPressed);
        controller.OutroWinUI = Make("OutroWin", ui, 0, 0).AddComponent<Canvas>();
        Wire(controller.OutroWinUI, "Continue", controller.OnContinueButtonPressed);
        Wire(controller.OutroWinUI, "Retry", controller.OnRetryButtonPressed);
        Wire(controller.OutroWinUI, "Quit", controller.OnQuitButtonPressed);
        QuitApplication exit = Make("Exit", ui, 0, 0).AddComponent<QuitApplication>();
        Wire(exit, null, exit.Quit);

        GameObject pod = Make("DropPod", null, 0, 3);
        SpawnPointDropPod dropPod = pod.AddComponent<SpawnPointDropPod>();
        dropPod.SoldierPrefab = _soldier.GetComponent<BaseSoldier>();
        dropPod.TotalSoldierCount = soldiers;
        dropPod.SpawnPositions = new[] { 0f, 30f, 180f }.Select((angle, i) =>
        {
            Transform spawnPosition = Make("SpawnPosition" + i, pod, 0, 3).transform;
            spawnPosition.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            return spawnPosition;
        }).ToArray();
        dropPod.Doors = new[] { -1f, 1f }.Select(x =>
        {
            Rigidbody2D door = Make("Door", pod, x, 3).AddComponent<Rigidbody2D>();
            door.simulated = false;
            return door;
        }).ToArray();

        foreach ((string name, int kills) in saws)
        {
            GameObject saw = Make(name, null, -6, -3);
            saw.AddComponent<Collider2D>();
            saw.AddComponent<SoldierKillCollisionDamageProvider>().MaxKillCount = kills;
            saw.AddComponent<ObjectiveSoldierKillCounter>();
        }
        GameObject ground = Make("Ground", null, 0, -5);
        ground.AddComponent<Collider2D>();
        ground.AddComponent<VelocityCollisionDamageProvider>().MaxHealthDelta = -3;
        Make("Music", null, 0, 0).AddComponent<DontDestroy>();
        if (secondLevel)
        {
            Make("EventSystem", null, 0, 0).AddComponent<EventSystem>();
            ClickSpawner spawner = cameraObject.AddComponent<ClickSpawner>();
            spawner.SpawnObject = _crate;
            spawner.WorldCamera = camera;
        }
    }

    private static GameObject MakeSoldier()
    {
        GameObject soldier = Host.Prefab("Soldier");
        BaseSoldier baseSoldier = soldier.AddComponent<BaseSoldier>();
        baseSoldier.Body = Make("Body", soldier, 0, 0);
        baseSoldier.RearArm = Make("RearArm", soldier, 0, 0);
        baseSoldier.FrontArm = Make("FrontArm", soldier, 0, 0);
        soldier.AddComponent<HealthComponent>().MaxHealth = 3;
        soldier.AddComponent<SoldierDeathComponent>();
        soldier.AddComponent<Rigidbody2D>();
        soldier.AddComponent<Collider2D>();
        soldier.AddComponent<SoldierCollisionDamageHandler>();
        soldier.AddComponent<BaseCollisionDamageProvider>();
        return soldier;
    }

    /// <summary>
    /// A piece with no health takes no damage.
    /// </summary>
    private static GameObject MakePiece(string name, float damage, float health)
    {
        GameObject piece = Host.Prefab(name);
        piece.AddComponent<ConstructableItemBase>().InventoryButtonSprite = _blank;
        piece.AddComponent<Collider2D>();
        if (health > 0)
        {
            piece.AddComponent<HealthComponent>().MaxHealth = health;
            piece.AddComponent<BaseCollisionDamageHandler>();
        }
        piece.AddComponent<BaseCollisionDamageProvider>().MaxHealthDelta = damage;
        return piece;
    }

    /// <summary>
    /// Parented before any component is added, so a prefab's children stay out of the scene.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x, float y)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>
    /// Adds a button, on a new child called name or, with no name, on the component's own object.
    /// </summary>
    private static Button Wire(Component owner, string name, Action onClick)
    {
        Button button = (name == null ? owner.gameObject : Make(name, owner.gameObject, 0, 0)).AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }
}
