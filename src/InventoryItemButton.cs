/*
 * Shows one inventory slot as a sprite and a two-digit count: hidden for negative counts, shown
 * but not clickable at zero, clickable above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemButton : MonoBehaviour
{
    public Button   ItemButton;
    public Image    ItemImage;
    public Text     ItemCountText;

    /// <summary>
    /// Starts at -1, so a first call with any count of zero or more is applied, while a first call
    /// of -1 is skipped.
    /// </summary>
    public int      LastItemCountValue = -1;

    // Use this for initialization
    void Start()
    {

    }


    public void SetButtonImage(Sprite sprite)
    {
        ItemImage.sprite = sprite;
    }


    public void SetItemCount(int count)
    {
        if (count == LastItemCountValue)
        {
            return;
        }
        LastItemCountValue = count;

        if (count < 0)
        {
            Debug.Log(name + ".ItemCount < 0, hidden");
            gameObject.SetActive(false);
            ItemButton.interactable = false;
        }
        else
        {
            if (count == 0)
            {
                Debug.Log(name + ".ItemCount == 0, disabled");
                gameObject.SetActive(true);
                ItemButton.interactable = false;
            }
            else
            {
                Debug.Log(name + ".ItemCount > 0, enabled");
                gameObject.SetActive(true);
                ItemButton.interactable = true;
            }


            // D2 pads to two digits, e.g. 5 shows as 05; for negative counts the text is left as
            // it was.
            ItemCountText.text = count.ToString("D2");
        }
    }
}
