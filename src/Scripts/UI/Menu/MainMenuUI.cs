/*
 * Builds the main menu from its prefab, wires five buttons to click handlers and sizes the
 * background to fill the camera view. Each handler disables all button colliders first. The store
 * and settings popups turn them back on when they close, while play and quit leave the screen.
 * DeInit unsubscribes the handlers and destroys the menu object.
 */
using UnityEngine;


public class MainMenuUI : IUIScreen
{
    private ButtonCallback playButton;
    private ButtonCallback settingsButton;
    private ButtonCallback storeButton;
    private ButtonCallback quitButton;
    private ButtonCallback facebookButton;
    private GameObject menuGUI;

    public void Init ()
    {
		MainApp.SoundManager.FadeBackground(Enumerators.SoundCode.BackgroundMain, false, 1f, -1f);
		MainApp.Instance.GlobalGUIManager.GUICamera.orthographicSize = 6.6f;
		menuGUI = Utilites.CreateObject(MainMenuPrefabHolder.Instance.GetPrefab("MainMenuGUI"), Vector3.zero, MainApp.Instance.GlobalGUIManager.GUICamera.transform, new Vector3(0, 0, 0));
		Transform menu = menuGUI.transform.GetChild(0);
		// Four buttons sit under the menu object's first child. The login button sits under a
		// separate BottomAnchor child of the root GUI object.
		playButton = menu.transform.FindChild("PlayButton").GetComponent<ButtonCallback>();
		storeButton = menu.transform.FindChild("StoreButton").GetComponent<ButtonCallback>();
		settingsButton = menu.transform.FindChild("SettingsButton").GetComponent<ButtonCallback>();
		quitButton = menu.transform.FindChild("QuitButton").GetComponent<ButtonCallback>();
		facebookButton = menuGUI.transform.FindChild("BottomAnchor").FindChild("FacebookLoginButton").GetComponent<ButtonCallback>();
		playButton.OnClickFeed += onPlayButtonClick;
		storeButton.OnClickFeed += onStoreButtonClick;
		settingsButton.OnClickFeed += onSettingsButtonClick;
		quitButton.OnClickFeed += onQuitButtonClick;
		facebookButton.OnClickFeed += onFacebookLoginButtonClick;
		
		// Adds a press-scale tween to each button, targeting the button's own transform.
		playButton.gameObject.AddComponent<UIButtonScale>().tweenTarget = playButton.transform;
		storeButton.gameObject.AddComponent<UIButtonScale>().tweenTarget = storeButton.transform;
		settingsButton.gameObject.AddComponent<UIButtonScale>().tweenTarget = settingsButton.transform;
		quitButton.gameObject.AddComponent<UIButtonScale>().tweenTarget = quitButton.transform;
		facebookButton.gameObject.AddComponent<UIButtonScale>().tweenTarget = facebookButton.transform;
		
		
		UITexture background = menuGUI.transform.FindChild("Texture").GetComponent<UITexture>();
		UIRoot root = menuGUI.transform.parent.parent.GetComponent<UIRoot>();
		Camera cam = MainApp.Instance.GlobalGUIManager.GUICamera;
		// The background matches the view: its height is orthographicSize times the root's
		// manualHeight, and its width is that times the screen aspect. With manualHeight 720, a
		// 16:9 screen and size 6.6, this gives about 8448x4752.
		background.width = Mathf.CeilToInt(Screen.width * cam.orthographicSize * ((float)root.manualHeight/Screen.height));
		background.height = Mathf.CeilToInt(Screen.height * cam.orthographicSize * ((float)root.manualHeight/Screen.height));
        PluginsManager.TapForTapShowAdBlock();
		PluginsManager.ShowChartBoostInterstitial();
    }
    
    /// <summary>
    /// Toggles the colliders so clicks cannot reach any button while a popup is open or the state
    /// is changing.
    /// </summary>
    private void EnableButtons (bool enable)
    {
        playButton.collider.enabled = enable;
        storeButton.collider.enabled = enable;
        settingsButton.collider.enabled = enable;
        quitButton.collider.enabled = enable;
        facebookButton.collider.enabled = enable;
    }

    public void DeInit ()
    {
        playButton.OnClickFeed -= onPlayButtonClick;
        storeButton.OnClickFeed -= onStoreButtonClick;
        settingsButton.OnClickFeed -= onSettingsButtonClick;
        quitButton.OnClickFeed -= onQuitButtonClick;

        GameObject.Destroy(menuGUI);
    }

    public void UpdateScreen ()
    {

    }

    public void Pause()
    {
    }

    private void onPlayButtonClick (ButtonCallback sender)
    {
        EnableButtons(false);
        MainApp.SoundManager.StopBackground();
        // The prologue video plays only on the first press, because the flag is cleared before
        // playing. The state changes to the runner game either way.
        if (Config._comicsPlay)
        {
            Config._comicsPlay = false;
            VideoManager.Instance.PlayVideo("MummyPrologue.mp4");
        }
        MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.RUNNERGAME);
    }

    private void onStoreButtonClick (ButtonCallback sender)
    {
        EnableButtons(false);
        // The popup close callback re-enables the buttons whatever the popup returns.
        MainApp.PopupManager.OpenPopup(Enumerators.PopupType.Store,
                                             (a, b) => { EnableButtons(true); },
                                             null, MainMenuPrefabHolder.Instance.GetPrefab("Store"));
    }

    private void onSettingsButtonClick (ButtonCallback sender)
    {
        EnableButtons(false);
        MainApp.PopupManager.OpenPopup(Enumerators.PopupType.Settings, (a, b) => { EnableButtons(true); }, null, 
                                       MainMenuPrefabHolder.Instance.GetPrefab("Settings"));
    }

    private void onQuitButtonClick(ButtonCallback sender)
    {
		EnableButtons(false);
		Application.Quit();
	}

    private void onFacebookLoginButtonClick(ButtonCallback sender)
    {
        PluginsManager.FaceBookLogin(false);
    }
    
}
