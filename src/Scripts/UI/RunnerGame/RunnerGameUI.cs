/*
 * Runs the runner game screen. Init creates the randomizer, effects, character controller, player
 * manager, section controller and scene GUI. It links them together, subscribes to their events
 * and resets the run values in RunnerConfig. Each unpaused frame updates player, input and effects
 * in that order and periodically shows the distance. The menu button and Pause open the in-game
 * menu popup. The player manager's gameOver event opens the fail popup, which can bank the honey
 * and change state, or revive the player.
 */
using UnityEngine;

public class RunnerGameUI : IUIScreen
{
    SectionsController _sectionController;
    RunnerPlayerManager _runnerPlayerManager;
    RunnerCharacterController _runnerCharacterController;
    SpecialEffectsActivityManager _SpecialEffectsActivityManager;
    RunnerSceneGUIManager _sceneGUIManager;
    TutorialController _tutorialController;
    ButtonCallback _menuButton;
    
    /// <summary>
    /// Exposes the player manager created in Init; null before Init runs.
    /// </summary>
    public RunnerPlayerManager RunnerPlayerManager
    {
        get { return _runnerPlayerManager; }
    }
    
    public void Init()
    {
        Section.CandleCondition = false;
        MainApp.Instance.GlobalGUIManager.GUICamera.orthographicSize = 6.6f;
        MainApp.Instance.GlobalGUIManager.FadeTextureEnabled = false;
        
        RunnerRandomizer.Init();
        RunnerEffectManager.Init();
        
        
        RunnerConfig.CurrentTheme = Enumerators.SectionTheme.Forest;
        
        // The tutorial controller exists only until the tutorial is completed. Otherwise the
        // player manager and section controller receive null.
        if (!MainApp.DataManager.PlayerStats.TutorialCompleted)
            _tutorialController = new TutorialController();
            
        _SpecialEffectsActivityManager = new SpecialEffectsActivityManager();
        _runnerCharacterController = new RunnerCharacterController();
        _runnerPlayerManager = new RunnerPlayerManager(_tutorialController);
        _sectionController = new SectionsController(_tutorialController);
        _sceneGUIManager = new RunnerSceneGUIManager(_runnerPlayerManager);
        
        // Cross-references are set after every object exists, because the constructors only
        // receive the tutorial controller or player manager.
        _runnerPlayerManager.RunnerUserInputController = _runnerCharacterController;
        _SpecialEffectsActivityManager.SceneGUIManager = _sceneGUIManager;
        _runnerPlayerManager.SceneGUImanager = _sceneGUIManager;

        _runnerPlayerManager.updateStats += PlayerUpdateStats;
        _runnerPlayerManager.gameOver += Die;
        _runnerCharacterController.ChangePlayerAction += ChangePlayerActionHandler;
        _runnerPlayerManager._sectionController = _sectionController;
        
        MainApp.SoundManager.FadeBackground(Enumerators.SoundCode.BackgroundGameplay, false, 1, -1);
        
        _menuButton = GameObject.Find("ButtonMenu").GetComponent<ButtonCallback>();

        _menuButton.OnClickFeed += menuClickHandler;
        
        _runnerCharacterController.BlockUser = false;
        // With the tutorial pending, no countdown runs and its text is hidden.
        if (MainApp.DataManager.PlayerStats.TutorialCompleted)
            CountDown();
        else
            _sceneGUIManager.HideCountDownText();

        // Per-run values in RunnerConfig are reset at the end of Init, so they start fresh on each
        // entry to this screen.
        RunnerConfig.CollectedHoneyDrops = 0;
        RunnerConfig.CurrentDistance = 0;
        RunnerConfig.CurrentPlayerDownLength = RunnerConfig.DefaultPlayerDownLength;
        RunnerConfig.CurrentPlayerJumpLength = RunnerConfig.DefaultPlayerJumpLength;
        RunnerConfig.BonusActivateCurrentDistance = RunnerConfig.BonusActivateDefaultDistance;
        RunnerConfig.CurrentRebornCost = RunnerConfig.DefaultRebornCost;
    }
    
    public void CountDown()
    {
        _sceneGUIManager.CountDown();
    }
    
    public void UpdateFireballs()
    {
        _sceneGUIManager.UpdateFireballs();
    }
    
    public void UpdateHoneyProgressBar()
    {
        _sceneGUIManager.UpdateHoneyProgress();
    }
    
    /// <summary>
    /// Opens the in-game menu and re-enables the menu button when it closes. A LoadPopup result
    /// opens the popup type carried in e.Value, and closing that popup refreshes the runes and
    /// reopens the menu. LoadLevel drops all sounds and switches to the state in e.Value. None
    /// resumes sounds and the gameplay music.
    /// </summary>
    private void menuClickHandler(ButtonCallback btnsender)
    {
        _menuButton.enabled = false;
        MainApp.PopupManager.OpenPopup(Enumerators.PopupType.RunnerMenu, 
        (sender, e) => {
            _menuButton.enabled = true;
            if (e.ReturnType == Enumerators.PopupReturnType.LoadPopup)
            {
                MainApp.PopupManager.OpenPopup((Enumerators.PopupType)((int)e.Value), 
                (popup, storeargs) => 
                {
                    _sceneGUIManager.UpdateBuyableRunes();
                    _menuButton.enabled = true;
                    menuClickHandler(_menuButton);
                },
                null, null);
            } 
            else if(e.ReturnType == Enumerators.PopupReturnType.LoadLevel) 
            {
                MainApp.SoundManager.RemoveAllSounds();
                MainApp.StateManager.ChangeApplicationState((Enumerators.ApplicationState)((int)e.Value));
            } 
            else if (e.ReturnType == Enumerators.PopupReturnType.None) 
            {
                MainApp.SoundManager.ResumeAllSounds();
                MainApp.SoundManager.FadeBackground(Enumerators.SoundCode.BackgroundGameplay, false, 1f, -1f);
            }
        },
        null, null);
    }

    /// <summary>
    /// Unsubscribes from every event subscribed in Init. The tutorial controller is cleaned up only
    /// if it was created.
    /// </summary>
    public void DeInit()
    {
        _runnerPlayerManager.updateStats -= PlayerUpdateStats;
        _runnerPlayerManager.gameOver -= Die;
        _runnerCharacterController.ChangePlayerAction -= ChangePlayerActionHandler;
        _menuButton.OnClickFeed -= menuClickHandler;

        RunnerRandomizer.DeInit();
        RunnerEffectManager.DeInit();
        _sceneGUIManager.DeInit();
        
        if (_tutorialController != null)
            _tutorialController.DeInit();
    }
    
    public void Pause()
    {
        // Flips the menu button's enabled state, then closes the menu popup if it is showing or
        // opens it if not. Pause passes null as the sender.
        _menuButton.enabled = !_menuButton.enabled;
        if (MainApp.PopupManager.HasPopup(Enumerators.PopupType.RunnerMenu))
            MainApp.PopupManager.CloseCurrentPopup();
        else
            menuClickHandler(null);
    }
    
    private void RunnerConfigVarsInit()
    {
    }

    private void PlayerUpdateStats (Enumerators.UpdatedValue valueType, int value)
    {
        switch (valueType)
        {
            case Enumerators.UpdatedValue.Distance:
                break;
                
            case Enumerators.UpdatedValue.HoneyDrops:
                // A change that would take the honey count to zero or below empties it and calls
                // NoMoreHoney. For example, 3 drops plus -5 gives -2, so the count becomes 0. A
                // zero change while already at 0 also lands here.
                if (RunnerConfig.CollectedHoneyDrops + value <= 0)
                {
                    _runnerPlayerManager.NoMoreHoney();
                    RunnerConfig.CollectedHoneyDrops = 0;
                    _sceneGUIManager.SetHoneyDropsCount(RunnerConfig.CollectedHoneyDrops);
                    return;
                }
                
                RunnerConfig.CollectedHoneyDrops += value;
                _sceneGUIManager.SetHoneyDropsCount(RunnerConfig.CollectedHoneyDrops);
                break;
        }
    }

    public void ChangePlayerActionHandler(Enumerators.PlayerAction action)
    {
        _runnerPlayerManager.SetPlayerAction(action);
    }

    public void UpdateScreen()
    {
        if (Time.timeScale == 0)
            return;
        
        _runnerPlayerManager.Update();
        _runnerCharacterController.Update();
        _SpecialEffectsActivityManager.UpdateEffects();
        
        // Shows the distance when its truncated value is a multiple of the interval, including 0.
        // ShowDistance is called every frame that the distance stays on such a multiple.
        if ((int) RunnerConfig.CurrentDistance % RunnerConfig.DistanceShowInterval == 0)
        {
            _sceneGUIManager.ShowDistance((int) RunnerConfig.CurrentDistance);
        }
    }

    /// <summary>
    /// Stops the music, plays the fail sound and opens the fail popup with the distance and honey
    /// reached. Honey is added to the player's total only when the popup leads to the main menu or
    /// a new run. Reborn keeps the current count, refreshes its display, revives the player and
    /// restarts the gameplay music.
    /// </summary>
    private void Die(string dieText)
    {
        MainApp.SoundManager.StopBackground();
        MainApp.SoundManager.PlaySound(Enumerators.SoundCode.Failed, 1f);
		MainApp.PopupManager.OpenPopup(Enumerators.PopupType.RunnerFail, (sender, e) =>
		{
		    if (e.ReturnType == Enumerators.PopupReturnType.LoadLevel) 
		    {
		        Enumerators.ApplicationState buttonAction = (Enumerators.ApplicationState)((int)e.Value);
		        switch (buttonAction) 
		        {
		            case Enumerators.ApplicationState.MAIN_MENU:
		                MainApp.DataManager.PlayerStats.TotalHoneyDropsCount += RunnerConfig.CollectedHoneyDrops;
		                MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.MAIN_MENU);
		                break;
		            case Enumerators.ApplicationState.RUNNERGAME:
		                MainApp.DataManager.PlayerStats.TotalHoneyDropsCount += RunnerConfig.CollectedHoneyDrops;
		                MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.RUNNERGAME);
		                break;
		        }
		    }
		    else if (e.ReturnType == Enumerators.PopupReturnType.Reborn)
		    {
		        _sceneGUIManager.SetHoneyDropsCount(RunnerConfig.CollectedHoneyDrops);
		        _runnerPlayerManager.Resurge();
				MainApp.SoundManager.FadeBackground(Enumerators.SoundCode.BackgroundGameplay, false, 1f, -1f);
		    }
        }, new RunResult<int, int>((int)RunnerConfig.CurrentDistance, RunnerConfig.CollectedHoneyDrops), null);
    }

    /// <summary>
    /// Starts the player manager's win miniature; the text argument is not used.
    /// </summary>
    private void Win(string winText)
    {
        _runnerPlayerManager.StartWinMiniature();
    }
}
