/*
 * Sets up and runs one level. Start gathers the scene's objectives and spawn points, subscribes to
 * each objective's completion, keeps those that are kill counters, and builds the item pools
 * behind each inventory button. During launch it starts all spawn points and fires
 * ObjectivesCompleteCallBack once completions reach the objective total. A coroutine drags a taken
 * item with the mouse until a click places or returns it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class LevelConfig : MonoBehaviour
{
    public static int LastSceneIndex = -1;

    [TextArea(3, 10)]
    public string[] IntroText = new[] { "BLAH BLAH BLAH BLAH...." };

    [Serializable]
    public class ConstructableInventoryItemDetails
    {
        public string                   Name;
        public ConstructableItemBase    ItemPrefab;
        public int                      AvailableCount;


        private List<ConstructableItemBase>     _unplacedItems;
        private List<ConstructableItemBase>     _placedItems;

        private InventoryItemButton             _inventoryButton;

        /// <summary>
        /// Must run before GetPlaceableItem or ReturnPlaceableItem, which use the lists and button
        /// made here; the index ties each instance and the button to this slot.
        /// </summary>
        public void InitialiseItems(int inventoryItemIndex)
        {
            _unplacedItems = new List<ConstructableItemBase>(AvailableCount);
            _placedItems = new List<ConstructableItemBase>(AvailableCount);

            for (int i = 0; i < AvailableCount; ++i)
            {
                GameObject newItemObj = Instantiate(ItemPrefab.gameObject);
                newItemObj.SetActive(false);

                ConstructableItemBase newItem = newItemObj.GetComponent<ConstructableItemBase>();
                newItem.InventoryItemIndex = inventoryItemIndex;
                _unplacedItems.Add(newItem);
            }

            _inventoryButton = UserInterfaceController.Instance.GetInventoryItemButton(inventoryItemIndex);
            _inventoryButton.SetButtonImage(ItemPrefab.InventoryButtonSprite);
            _inventoryButton.SetItemCount(_unplacedItems.Count);
        }


        public ConstructableItemBase GetPlaceableItem()
        {
            // Returns null when every instance is already placed.
            if (_unplacedItems.Count <= 0)
            {
                return null;
            }

            // Takes the first unplaced item and moves it to the placed list, so the button count
            // drops by one, e.g. 3 becomes 2.
            ConstructableItemBase item = _unplacedItems[0];
            _unplacedItems.Remove(item);
            _placedItems.Add(item);


            _inventoryButton.SetItemCount(_unplacedItems.Count);


            item.gameObject.SetActive(true);

            return item;
        }


        public void ReturnPlaceableItem(ConstructableItemBase item)
        {
            // Items not handed out by this slot are ignored; otherwise the item is hidden and
            // becomes available again.
            if (!_placedItems.Contains(item))
            {

            }
            else
            {
                item.gameObject.SetActive(false);

                _placedItems.Remove(item);
                _unplacedItems.Add(item);

                _inventoryButton.SetItemCount(_unplacedItems.Count);
            }
        }
    }

    /// <summary>
    /// Number of inventory buttons Start fills; slots beyond InventoryItems.Length get a negative
    /// count, which hides their button.
    /// </summary>
    public int                                      MaxInventoryItems = 6;
    public ConstructableInventoryItemDetails[]      InventoryItems;


    public delegate void AllObjectivesCompleteCallBack();
    public AllObjectivesCompleteCallBack ObjectivesCompleteCallBack;

    private SpawnPointBase[]                _spawnPoints;
    private ObjectiveBase[]                 _objectives;
    private int                             _objectiveTotalCount;
    private int                             _objectiveCompleteCount;

    private ObjectiveSoldierKillCounter[]   _objectivesSoldierKillCounters;
    private int                             _objectivesSoldierKillCounterCount;

    private int                             _spawnPointCount;

    public struct ConstructableStateData
    {
        public string           Name;
        public Vector3          Position;
    }

    private static List<ConstructableStateData> _lastConstructableStates = new List<ConstructableStateData>();

    // Use this for initialization
    void Start()
    {

        List<ObjectiveSoldierKillCounter> objectivesSoldierKillCounters = new List<ObjectiveSoldierKillCounter>();

        _objectives = FindObjectsOfType<ObjectiveBase>();
        _spawnPoints = FindObjectsOfType<SpawnPointBase>();

        _objectiveTotalCount = _objectives.Length;
        // Each objective reports to ObjectiveComplete; kill-counter objectives are also kept for
        // the remaining kill limit.
        for (int i = 0; i < _objectiveTotalCount; ++i)
        {
            _objectives[i].CompleteCallBack += ObjectiveComplete;

            ObjectiveSoldierKillCounter killCounter = _objectives[i].GetComponent<ObjectiveSoldierKillCounter>();
            if (killCounter != null)
            {
                objectivesSoldierKillCounters.Add(killCounter);
            }
        }
        _objectivesSoldierKillCounters = objectivesSoldierKillCounters.ToArray();
        _objectivesSoldierKillCounterCount = _objectivesSoldierKillCounters.Length;

        _spawnPointCount = _spawnPoints.Length;




        int itemCount = InventoryItems.Length;

        for (int i = 0; i < MaxInventoryItems; ++i)
        {
            if (i < itemCount)
            {
                InventoryItems[i].InitialiseItems(i);
            }
            else
            {
                // Any negative count hides the button in InventoryItemButton.
                UserInterfaceController.Instance.GetInventoryItemButton(i).SetItemCount(-9999);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {




    }

    public void SetupForPlacementState()
    {

    }

    public void SetupForLaunchSoldierState()
    {
        _objectiveCompleteCount = 0;

        for (int i = 0; i < _spawnPointCount; ++i)
        {
            _spawnPoints[i].StartSpawn();
        }
    }

    /// <summary>
    /// Sums active and not-yet-spawned soldiers over all spawn points.
    /// </summary>
    public int GetCurrentNonDeadSoldierCount()
    {
        int soldierCount = 0;

        for (int i = 0; i < _spawnPointCount; ++i)
        {
            soldierCount += _spawnPoints[i].NonDeadSoldierCount;
        }

        return soldierCount;
    }

    /// <summary>
    /// Target kills minus kills so far across kill-counter objectives, e.g. targets 10 and 5 with 4
    /// kills give 11.
    /// </summary>
    public int GetCurrentKillLimitCount()
    {
        int maxCount = 0;
        int currentCount = 0;

        for (int i = 0; i < _objectivesSoldierKillCounterCount; i++)
        {
            maxCount += _objectivesSoldierKillCounters[i].GetTargetKillCount();
            currentCount += _objectivesSoldierKillCounters[i].GetCurrentKillCount();
        }

        return maxCount - currentCount;
    }

    public void GetItemFromInventory(int itemIndex)
    {
        ConstructableItemBase item = InventoryItems[itemIndex].GetPlaceableItem();
        StartCoroutine(ConstructablePlacementCoroutine(item));
    }


    /// <summary>
    /// Runs once per frame: the item follows the mouse until a left click leaves it there or a
    /// right click returns it to its slot.
    /// </summary>
    public IEnumerator ConstructablePlacementCoroutine(ConstructableItemBase item)
    {
        bool placed = false;

        while (!placed)
        {
            Vector3 newPos = GameCycleManager.Instance.WorldCamera.ScreenToWorldPoint(Input.mousePosition);
            // Zeroed so the item lies in the 2D plane rather than at the camera's depth.
            newPos.z = 0;
            item.transform.position = newPos;

            if (Input.GetMouseButtonDown(0))
            {
                placed = true;
            }
            else if (Input.GetMouseButtonDown(1))
            {
                InventoryItems[item.InventoryItemIndex].ReturnPlaceableItem(item);
                placed = true;
            }

            yield return null;
        }
    }

    private void ObjectiveComplete(ObjectiveBase objective)
    {
        ++_objectiveCompleteCount;

        // Uses >= so each further completion after the total fires the callback again.
        if (_objectiveCompleteCount >= _objectiveTotalCount)
        {
            if (ObjectivesCompleteCallBack != null)
            {
                ObjectivesCompleteCallBack();
            }
        }
    }
}
