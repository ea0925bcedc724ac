/*
 * Runs each level as a state machine. SetState stops running coroutines and starts the one
 * coroutine for the new state, which sets the interface state and time scale, then waits for a
 * button, a key or a callback before changing state. Button handlers act only in the states they
 * belong to. LevelConfig.LastSceneIndex is static and outlives scene loads, so reloading the same
 * scene skips the intro. Update pushes soldier and kill counts to the counters every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(LevelConfig))]
public class GameCycleManager : MonoBehaviour
{
    public static GameCycleManager Instance;

    public enum State
    {
        Invalid,      
        Intro,
        Placement,
        LaunchSoldiers,
        OutroFail,
        OutroWin,
        NextLevel,
    }

    public Camera WorldCamera;
    private LevelConfig _levelConfig;
    public State CurrentState { get; private set; }

    /// <summary>
    /// Set by OnNextButtonPressed and cleared by IntroState after each page, so one press advances
    /// exactly one page.
    /// </summary>
    private bool nextButtonPressed = false;

    private void Awake()
    {
        Instance = this;
        _levelConfig = GetComponent<LevelConfig>();
        _levelConfig.ObjectivesCompleteCallBack = AllObjectivesComplete;
    }

    private void Start()
    {
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;
        // A reload of the same scene, as after a fail, goes straight to placement. CurrentState
        // starts at Invalid, the first enum member, so neither call is skipped by the equality
        // check in SetState.
        if (sceneIndex == LevelConfig.LastSceneIndex)
        {
            SetState(State.Placement);
        }
        else
        {
            SetState(State.Intro);
            LevelConfig.LastSceneIndex = sceneIndex;
        }
    }

    private void Update()
    {
        SoldierCounter.SetSoldierCount(_levelConfig.GetCurrentNonDeadSoldierCount());
        KillLimitCounter.SetKillCount(_levelConfig.GetCurrentKillLimitCount());
    }

    private void SetState(State newState)
    {
        if (newState == CurrentState)
            return;

        // States call SetState as their last step, so stopping their own coroutine here cuts
        // nothing short.
        StopAllCoroutines();

        switch (newState)
        {
            case State.Intro:           
                StartCoroutine(IntroState()); 
                break;

            case State.Placement:
                StartCoroutine(PlacementState());
                break;

            case State.LaunchSoldiers:
                StartCoroutine(LaunchSoldiersState());
                break;

            case State.OutroFail:
                StartCoroutine(OutroFailState());
                break;

            case State.OutroWin:
                StartCoroutine(OutroWinState());
                
                break;

            case State.NextLevel:
                // The win screen stays current, so its buttons still work if no next level loads.
                OnContinueButtonPressed();
                // Skips setting CurrentState, which must still be OutroWin for the check in
                // OnContinueButtonPressed to load the next scene.
                return;

            default:
                Debug.Log("GameCycleManager.SetState -> State is invalid (" + newState + ")");
                CurrentState = State.Invalid;
                break;
        }
        CurrentState = newState;
    }

    public void OnNextButtonPressed()
    {
        nextButtonPressed = true;
    }

    public void OnGoButtonPressed()
    {
        if(CurrentState == State.Placement)
        {
            SetState(State.LaunchSoldiers);
        }
    }

    public void OnAbortButtonPressed()
    {
        if(CurrentState == State.LaunchSoldiers)
        {
            SetState(State.OutroFail);
        }
    }

    public void OnContinueButtonPressed()
    {
        if(CurrentState == State.OutroWin)
        {
            // Scene order follows the build list, so build index 3 leads to index 4.
            int nextSceneIndex = SceneManager.GetActiveScene().buildIndex + 1;
           
            SceneManager.LoadScene(nextSceneIndex);
      
           // A scene load completes only on a later frame, so the state coroutines are stopped to
           // keep them from acting until then.
           StopAllCoroutines();
        }
    }

    public void OnRetryButtonPressed()
    {
        if(CurrentState == State.OutroFail || CurrentState == State.OutroWin)
        {
            int sceneIndex = SceneManager.GetActiveScene().buildIndex;

            SceneManager.LoadScene(sceneIndex);

            StopAllCoroutines();
        }
    }
     
    public void OnQuitButtonPressed()
    {
        if(CurrentState == State.OutroFail || CurrentState == State.OutroWin)
        {
            // Index 0 is the first scene in the build list.
            SceneManager.LoadScene(0);

            StopAllCoroutines();
        }
    }

    public void OnInventoryButtonPressed(int itemIndex)
    {
        if (CurrentState == State.Placement)
        {
            Debug.Log("OnInventoryButtonPressed(" + itemIndex + ")");
            _levelConfig.GetItemFromInventory(itemIndex);
        }
    }

    IEnumerator IntroState()
    {
        // Scaled time stops while the intro is read, but frames and coroutines still run.
        Time.timeScale = 0.0f;
        UserInterfaceController.Instance.SetState(UserInterfaceController.State.Intro);
     
        int introStringCount = _levelConfig.IntroText.Length;
       
        if (introStringCount > 0)
        {
            for (int i = 0; i < introStringCount; ++i)
            {
                UserInterfaceController.Instance.SetIntroText(_levelConfig.IntroText[i]);
             
                // Waits frame by frame for OnNextButtonPressed. Three intro strings need three
                // presses; an empty array goes to placement after one frame.
                while (!nextButtonPressed)
                {
                    yield return null;
                }
                nextButtonPressed = false;
            }
        }
        yield return null;

       
        SetState(State.Placement);
    }

    IEnumerator PlacementState()
    {
        Time.timeScale = 0.0f;
         
        UserInterfaceController.Instance.SetState(UserInterfaceController.State.Placement);
        Debug.Log("GameCycleManager -> PlacementState");
        yield return null;
    }

    IEnumerator LaunchSoldiersState()
    {
        UserInterfaceController.Instance.SetState(UserInterfaceController.State.LaunchSoldiers);
        // The only state that runs at full speed, and the level is set up only when launching
        // starts.
        Time.timeScale = 1.0f;
        _levelConfig.SetupForLaunchSoldierState();

        Debug.Log("GameCycleManager -> LaunchSoldiersState");

          // Space ends the launch as a fail. A win comes only through AllObjectivesComplete.
          while (!Input.GetKeyDown(KeyCode.Space))
          {
              yield return null;
          }
        yield return null;
        SetState(State.OutroFail);
    }

    IEnumerator OutroFailState()
    {
        UserInterfaceController.Instance.SetState(UserInterfaceController.State.OutroFail);
        // Slows the outro to quarter speed.
        Time.timeScale = 0.25f;
        Debug.Log("GameCycleManager -> OutroFailState");

        while (!Input.GetKeyDown(KeyCode.Space))
        {
            yield return null;
        }
        yield return null;
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;

        // Reloads the current scene. Because LastSceneIndex already matches it, Start skips the
        // intro.
        SceneManager.LoadScene(sceneIndex);

        StopAllCoroutines();
    }

    IEnumerator OutroWinState()
    {     
        UserInterfaceController.Instance.SetState(UserInterfaceController.State.OutroWin);
        Time.timeScale = 0.25f;
        Debug.Log("GameCycleManager -> OutroWinState");

        while (!Input.GetKeyDown(KeyCode.Space))
        {
            yield return null;
        }
        yield return null;
        // NextLevel loads the following scene through OnContinueButtonPressed.
        SetState(State.NextLevel);
    }

    private void AllObjectivesComplete()
    {
        // Objectives finished outside the launch state are ignored.
        if(CurrentState == State.LaunchSoldiers)
        {
            SetState(State.OutroWin);
        }
    }
}
