/// <summary>
/// Keeps the current application state and, on a change, stores it and asks MainApp to load that
/// state's scene with a fade. Each state in the switch maps to one scene name; any other state
/// gives null, which is passed on to LoadSceneWithFade as it is.
/// </summary>
public class StateManager : IStateManager
{
    #region PUBLIC_PROPERTIES
    public Enumerators.ApplicationState State { get; set; }
    #endregion

    #region PUBLIC_METHODS
    public void ChangeApplicationState(Enumerators.ApplicationState state)
    {
        State = state;
        MainApp.Instance.LoadSceneWithFade(getSceneName(state));
    }
    #endregion

    #region PRIVATE_METHODS
    private string getSceneName(Enumerators.ApplicationState state)
    {
        switch (state)
        {
            case Enumerators.ApplicationState.LOADER:
                return "Loader";
            case Enumerators.ApplicationState.MAIN_MENU:
                return "MainMenu";
            case Enumerators.ApplicationState.RUNNERGAME:
                return "GameRunner";
            case Enumerators.ApplicationState.COMICS:
                return "Comics";
            case Enumerators.ApplicationState.FALLERGAME:
                return "GameFaller";
        }
        return null;
    }
    #endregion
}
