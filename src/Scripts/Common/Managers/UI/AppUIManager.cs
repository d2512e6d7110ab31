/// <summary>
/// Holds the single active UI screen and rebuilds it from the application state. ChangeScreen,
/// which ApplicationStart also runs, creates a new screen object for MainApp.StateManager.State and
/// calls its Init. ChangeScreen does not call DeInit on the screen it replaces, so releasing the
/// old screen is left to DeInitCurrentScreen.
/// </summary>
public class AppUIManager: IAppUIManager 
{
    private IUIScreen _currentScreen;

    #region CONSTRUCTORS
    #endregion

    #region PUBLIC_PROPERTIES

    public IUIScreen currentScreen
    {
        get
        {
            return _currentScreen;
        }
    }
    #endregion

    #region PUBLIC_METHODS

    public void DeInitCurrentScreen()
    {
        if (_currentScreen != null)
        {
            _currentScreen.DeInit();
        }
    }

    public void Pause()
    {
       // There is no null check: before the first ChangeScreen this throws NullReferenceException,
       // and UpdateScreen behaves the same way.
       currentScreen.Pause();
    }

    public void ApplicationStart()
    {
        ChangeScreen();
    }

    public void ChangeScreen()
    {
        updateCurrentScreenUI();
        currentScreen.Init();
    }

    #endregion

    #region PRIVATE_METHODS

    private void updateCurrentScreenUI()
    {
        // OPTIONS, HIGH_SCORE and CREDITS match no case, so the previous screen stays and has Init
        // called on it again.
        switch (MainApp.StateManager.State)
        {
            case Enumerators.ApplicationState.LOADER:
                _currentScreen = new LoaderUI();
                break;
            case Enumerators.ApplicationState.MAIN_MENU:
                _currentScreen = new MainMenuUI();
                break;
            case Enumerators.ApplicationState.RUNNERGAME:
                _currentScreen = new RunnerGameUI();
                break; 
            case Enumerators.ApplicationState.COMICS:
                _currentScreen = new ComicsUI();
                break;
            case Enumerators.ApplicationState.FALLERGAME:
                _currentScreen = new FallerUI();
                break;
        }
    }

    #endregion

    public void UpdateScreen()
    {
        _currentScreen.UpdateScreen();
    }
}
