/*
 * UI hub reached through the static Instance set in Awake. SetState shows one of five canvases for
 * the matching state, or hides them all; inventory buttons are collected from the children and
 * looked up by index; each button handler forwards the press to GameCycleManager.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInterfaceController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so scripts can use it from Start onward; the last instance to wake replaces
    /// any earlier one.
    /// </summary>
    public static UserInterfaceController Instance;


    /// <summary>
    /// Each value except Hidden has its own canvas below.
    /// </summary>
    public enum State
    {
        Intro,
        Placement,
        LaunchSoldiers,
        OutroFail,
        OutroWin,
        Hidden
    }

    public Canvas       IntroUI;
    public Canvas       PlacementUI;
    public Canvas       LaunchSoldiersUI;
    public Canvas       OutroFailUI;
    public Canvas       OutroWinUI;

    public Text         IntroTextArea;
    private State _currentState;

    /// <summary>
    /// Order follows GetComponentsInChildren, and the index into it is the inventory slot index
    /// LevelConfig uses.
    /// </summary>
    private InventoryItemButton[] _inventoryItemButtons;


    void Awake()
    {
        Instance = this;

        // true includes inactive children, so hidden buttons can still be found and later shown.
        _inventoryItemButtons = GetComponentsInChildren<InventoryItemButton>(true);
    }


    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }


    public void SetState(State newState)
    {
        _currentState = newState;

        // Each case enables one canvas and disables the rest; Hidden and any other value disable
        // all five.
        switch (newState)
        {
            case State.Intro:
                IntroUI.gameObject.SetActive(true);
                PlacementUI.gameObject.SetActive(false);
                LaunchSoldiersUI.gameObject.SetActive(false);
                OutroFailUI.gameObject.SetActive(false);
                OutroWinUI.gameObject.SetActive(false);
                break;

            case State.Placement:
                IntroUI.gameObject.SetActive(false);
                PlacementUI.gameObject.SetActive(true);
                LaunchSoldiersUI.gameObject.SetActive(false);
                OutroFailUI.gameObject.SetActive(false);
                OutroWinUI.gameObject.SetActive(false);
                break;

            case State.LaunchSoldiers:
                IntroUI.gameObject.SetActive(false);
                PlacementUI.gameObject.SetActive(false);
                LaunchSoldiersUI.gameObject.SetActive(true);
                OutroFailUI.gameObject.SetActive(false);
                OutroWinUI.gameObject.SetActive(false);
                break;

            case State.OutroFail:
                IntroUI.gameObject.SetActive(false);
                PlacementUI.gameObject.SetActive(false);
                LaunchSoldiersUI.gameObject.SetActive(false);
                OutroFailUI.gameObject.SetActive(true);
                OutroWinUI.gameObject.SetActive(false);
                break;

            case State.OutroWin:
                IntroUI.gameObject.SetActive(false);
                PlacementUI.gameObject.SetActive(false);
                LaunchSoldiersUI.gameObject.SetActive(false);
                OutroFailUI.gameObject.SetActive(false);
                OutroWinUI.gameObject.SetActive(true);
                break;

            default:
                IntroUI.gameObject.SetActive(false);
                PlacementUI.gameObject.SetActive(false);
                LaunchSoldiersUI.gameObject.SetActive(false);
                OutroFailUI.gameObject.SetActive(false);
                OutroWinUI.gameObject.SetActive(false);
                break;
        }
    }


    public InventoryItemButton GetInventoryItemButton(int itemIndex)
    {
        // itemIndex must be below the number of buttons found in Awake, since an out-of-range
        // array index throws.
        return _inventoryItemButtons[itemIndex];
    }


    public void SetIntroText(string text)
    {
        // Nothing happens when no intro Text is assigned.
        if (IntroTextArea != null)
        {
            IntroTextArea.text = text;
        }
    }


    /// <summary>
    /// GameCycleManager.Instance must be set before any of these handlers runs.
    /// </summary>
    public void OnNextButtonPressed()
    {
        GameCycleManager.Instance.OnNextButtonPressed();
    }


    public void OnGoButtonPressed()
    {
        GameCycleManager.Instance.OnGoButtonPressed();
    }


    public void OnAbortButtonPressed()
    {
        GameCycleManager.Instance.OnAbortButtonPressed();
    }

    public void OnInventoryButtonPressed(int itemIndex)
    {
        GameCycleManager.Instance.OnInventoryButtonPressed(itemIndex);
    }

    public void OnContinueButtonPressed()
    {
        GameCycleManager.Instance.OnContinueButtonPressed();
    }


    public void OnRetryButtonPressed()
    {
        GameCycleManager.Instance.OnRetryButtonPressed();
    }


    public void OnQuitButtonPressed()
    {
        GameCycleManager.Instance.OnQuitButtonPressed();
    }
}
