/*
 * Sets up the faller screen: the GUI, sections and player managers, with the player manager built
 * on the sections manager; each frame only the player manager is updated.
 */
using UnityEngine;

public class FallerUI : IUIScreen
{
    private FallerGUIManager _GUIManager;
    private FallerPlayerManager _playerManager;
    private FallerSectionsManager _sectionsManager;

    public void Init ()
    {
        MainApp.Instance.GlobalGUIManager.GUICamera.orthographicSize = 6.6f;
        MainApp.Instance.GlobalGUIManager.FadeTextureEnabled = false;
        
		_GUIManager = new FallerGUIManager();
        _sectionsManager = new FallerSectionsManager();
        _playerManager = new FallerPlayerManager(_sectionsManager);
    }
    
    public void DeInit ()
    {
        _GUIManager.DeInit();
    }
    
    public void Pause()
    {
    }
    
    public void UpdateScreen()
    {
        // A zero time scale acts as a pause and skips the player update.
        if(Time.timeScale == 0)
            return;
        
        _playerManager.Update();
    }
}
