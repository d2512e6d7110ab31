/// <summary>
/// Holds no state, and its constructor and DeInit perform no work.
/// </summary>
public class FallerGUIManager
{
    #region ClassLifeCycles
    public FallerGUIManager()
    {
    }
    #endregion

    #region API
    public void DeInit()
    {
    }
    #endregion
}
