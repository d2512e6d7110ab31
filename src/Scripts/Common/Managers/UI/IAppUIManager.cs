/// <summary>
/// Manager contract that exposes the current screen and starts, changes, updates, pauses and tears
/// down screens.
/// </summary>
public interface IAppUIManager
{
    IUIScreen currentScreen { get; }

    void ApplicationStart();
    void ChangeScreen();
    void UpdateScreen();
    void Pause();
    void DeInitCurrentScreen();
}
