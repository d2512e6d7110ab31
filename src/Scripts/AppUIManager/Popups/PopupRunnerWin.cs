/*
 * End-of-run popup for a finished run. Init shows distance and drops, raises the stored best-drops
 * record when it is beaten, and wires the main-menu and restart buttons. Each of those buttons
 * closes the popup with a LoadLevel result naming the state to load.
 */
using UnityEngine;
using static Enumerators;

public class PopupRunnerWin : PopupBase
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
	private ButtonCallback _buttonMainMenu;
	[SerializeField]
	private ButtonCallback _buttonRestart;
	
	private string _buttonEnabledSpriteName = "buttom_on";
	private string _buttonDisabledSpriteName = "buttom_off";


	protected override void Init (object Value)
	{
		// Keeps the fade texture enabled after this popup closes, because onCloseComplete checks
		// this flag before turning it off.
		_disableFadeTextureOnClose = false;

		// Passes zero distance and zero drops as CastType's fallback.
		var param = Utilites.CastType<RunResult<int, int>>(Value, new RunResult<int, int>(0, 0));
		
		_distance.text = param.Distance + " m";
		
		bool IsNewRecord = param.Drops > MainApp.DataManager.PlayerStats.MaxHoneyDropsForOneRun;
		if( IsNewRecord )
			MainApp.DataManager.PlayerStats.MaxHoneyDropsForOneRun = param.Drops;
		
		// Unlike the fail popup, the best-score label is shown whether or not a record was set.
		_yourBestScore.gameObject.SetActive( true );
		_score.text = MainApp.DataManager.PlayerStats.MaxHoneyDropsForOneRun.ToString();
		
		_drops.text = param.Drops.ToString();
		
		_buttonMainMenu.OnClickFeed += onMainMenuButtonClick;
		_buttonRestart.OnClickFeed += onRestartButtonClick;
	}

	private void onRebornButtonClick(ButtonCallback sender)
	{
		RunnerConfig.CollectedHoneyDrops -= RunnerConfig.CurrentRebornCost;
		RunnerConfig.CurrentRebornCost = Mathf.CeilToInt(RunnerConfig.CurrentRebornCost * RunnerConfig.RebornCostMultiplier);
		_drops.text = RunnerConfig.CollectedHoneyDrops.ToString();
		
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

	protected override void DeInit ()
	{
		_buttonMainMenu.OnClickFeed -= onMainMenuButtonClick;
		_buttonRestart.OnClickFeed -= onRestartButtonClick;
	}
}
