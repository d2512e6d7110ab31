/*
 * Pause menu for the runner game. Init wires four buttons and pauses sounds. Each button closes
 * the popup with a result telling the OnComplete listener to open the store or settings popup, to
 * load the main menu, or to just resume.
 */
using UnityEngine;

public class PopupRunnerMenu : PopupBase
{
	[SerializeField]
	private ButtonCallback _buttonStore;
	[SerializeField]
	private ButtonCallback _buttonMainMenu;
	[SerializeField]
	private ButtonCallback _buttonSettings;
	[SerializeField]
	private ButtonCallback _buttonContinue;

	protected override void Init (object Value)
	{
		_buttonStore.OnClickFeed += onStoreButtonClick;
		_buttonMainMenu.OnClickFeed += onMainMenuButtonClick;
		_buttonSettings.OnClickFeed += onSettingsButtonClick;
		_buttonContinue.OnClickFeed += onContinueButtonClick;

		MainApp.SoundManager.PauseAllSounds();
		MainApp.SoundManager.FadeBackground(Enumerators.SoundCode.BackgroundMain, true);
	}

	private void onStoreButtonClick(ButtonCallback sender)
	{
		// A LoadPopup result carries the next popup type as its value, here the store.
		Close(this, new PopupCompleteEventArgs(Enumerators.PopupReturnType.LoadPopup, Enumerators.PopupType.Store));
	}

	private void onMainMenuButtonClick(ButtonCallback sender)
	{
		Close(this, new PopupCompleteEventArgs(Enumerators.PopupReturnType.LoadLevel, Enumerators.ApplicationState.MAIN_MENU));
	}

	private void onSettingsButtonClick(ButtonCallback sender)
	{
		Close(this, new PopupCompleteEventArgs(Enumerators.PopupReturnType.LoadPopup, Enumerators.PopupType.Settings));
	}

	private void onContinueButtonClick(ButtonCallback sender)
	{
		// A None result with no value asks the listener for nothing further.
		Close(this, new PopupCompleteEventArgs(Enumerators.PopupReturnType.None, null));
	}

	protected override void DeInit ()
	{
		_buttonStore.OnClickFeed -= onStoreButtonClick;
		_buttonMainMenu.OnClickFeed -= onMainMenuButtonClick;
		_buttonSettings.OnClickFeed -= onSettingsButtonClick;
		_buttonContinue.OnClickFeed -= onContinueButtonClick;
	}
}
