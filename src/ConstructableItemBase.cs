using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds an inventory index and a button sprite; Start and Update do nothing.
/// </summary>
public class ConstructableItemBase : MonoBehaviour
{
    private int _inventoryItemIndex;

    public int InventoryItemIndex
    {
        get { return _inventoryItemIndex; }
        set { _inventoryItemIndex = value; }
    }

    public Sprite InventoryButtonSprite;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
