/// <summary>
/// One screen's lifecycle: set-up, teardown, per-update work and pause.
/// </summary>
public interface IUIScreen
{
    void Init();
    void DeInit();
    void UpdateScreen();
    void Pause();
}
