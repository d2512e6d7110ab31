/*
 * Declares a class with no state whose constructor performs no work.
 */
using UnityEngine;

public class FallerPlayerAnimationManager
{
    #region ClassLifeCycles
    public FallerPlayerAnimationManager()
    {
    }
    #endregion
}
