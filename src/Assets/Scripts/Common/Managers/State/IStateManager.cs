/// <summary>
/// Holds the current application state and a method to change it.
/// </summary>
public interface IStateManager
{
    Enumerators.ApplicationState State { get; set; }

    void ChangeApplicationState(Enumerators.ApplicationState state);
}
