/*
 * Game-over popup for a runner attempt. Init reads the distance and drop count, updates the stored
 * best-drops record, and offers reborn, main menu, restart and a Facebook post. Each choice except
 * the post closes the popup with a result that the OnComplete listener acts on. Reborn is
 * clickable only when the run's drops cover the current cost.
 */
using UnityEngine;
using static Enumerators;

public class PopupRunnerFail : PopupBase
{
	[SerializeField]
	private UILabel _distance;
	[SerializeField]
	private UILabel _drops;
	[SerializeField]
	private UILabel _score;
	[SerializeField]
	private UILabel _yourBestScore;
	[SerializeField]
	private ButtonCallback _buttonReborn;
	[SerializeField]
	private ButtonCallback _buttonMainMenu;
	[SerializeField]
	private ButtonCallback _buttonRestart;
	[SerializeField]
	private ButtonCallback _buttonFacebook;

	private string _buttonEnabledSpriteName = "buttom_on";
	private string _buttonDisabledSpriteName = "buttom_off";


	protected override void Init (object Value)
	{
		// Passes a zero-distance, zero-drop result as CastType's fallback.
		var param = Utilites.CastType<RunResult<int, int>>(Value, new RunResult<int, int>(0, 0));

		_distance.text = param.Distance + " m";
		
		_buttonReborn.label.text = "Reborn      " + RunnerConfig.CurrentRebornCost;

		// The record is written before _score is set, so the label shows the new best whenever one
		// was set.
		bool IsNewRecord = param.Drops > MainApp.DataManager.PlayerStats.MaxHoneyDropsForOneRun;
		if( IsNewRecord )
			MainApp.DataManager.PlayerStats.MaxHoneyDropsForOneRun = param.Drops;

		_yourBestScore.gameObject.SetActive( IsNewRecord );
		_score.text = MainApp.DataManager.PlayerStats.MaxHoneyDropsForOneRun.ToString();
		_drops.text = param.Drops.ToString();

		_buttonReborn.OnClickFeed += onRebornButtonClick;
		_buttonMainMenu.OnClickFeed += onMainMenuButtonClick;
		_buttonRestart.OnClickFeed += onRestartButtonClick;
		_buttonFacebook.OnClickFeed += onFacebookPostButtonClick;

		// Turning off the callback, its scale effect and the sprite together makes the button look
		// and act dead; e.g. 8 drops against a cost of 10 disables it.
		if( param.Drops < RunnerConfig.CurrentRebornCost )
		{
			_buttonReborn.enabled = false;
			_buttonReborn.GetComponent<UIButtonScale>().enabled = false;
			_buttonReborn.sprite.spriteName = _buttonDisabledSpriteName ;
		}
		else
		{
			_buttonReborn.sprite.spriteName = _buttonEnabledSpriteName ;
		}
	}

	private void onRebornButtonClick(ButtonCallback sender)
	{
		RunnerConfig.CollectedHoneyDrops -= RunnerConfig.CurrentRebornCost;
		// Each reborn raises the next price, rounded up: a cost of 10 with a multiplier of 1.5
		// becomes 15.
		RunnerConfig.CurrentRebornCost = Mathf.CeilToInt(RunnerConfig.CurrentRebornCost * RunnerConfig.RebornCostMultiplier);
		(MainApp.AppUIManager.currentScreen as RunnerGameUI).UpdateHoneyProgressBar();

		Close(this, new PopupCompleteEventArgs(PopupReturnType.Reborn, null));
	}


	private void onMainMenuButtonClick(ButtonCallback sender)
	{
		Close(this, new PopupCompleteEventArgs(PopupReturnType.LoadLevel, ApplicationState.MAIN_MENU));
	}
	
	private void onRestartButtonClick(ButtonCallback sender)
	{
		Close(this, new PopupCompleteEventArgs(PopupReturnType.LoadLevel, ApplicationState.RUNNERGAME));
	}

	private void onFacebookPostButtonClick(ButtonCallback sender)
	{
		if(PluginsManager.IsLoggedToFaceBook())
		{
			PluginsManager.FaceBookFeed();
		}
		else
		{
			PluginsManager.FaceBookLogin(true);
		}
	}

	protected override void DeInit ()
	{
		_buttonReborn.OnClickFeed -= onRebornButtonClick;
		_buttonMainMenu.OnClickFeed -= onMainMenuButtonClick;
		_buttonRestart.OnClickFeed -= onRestartButtonClick;
	}
}
