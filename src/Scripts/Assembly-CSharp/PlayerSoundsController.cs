/*
 * PlayerSoundsController turns animation curve values into one-shot sounds. A step sound plays
 * when the Animator's "Foot" value drops below 1 and rearms only when it returns to exactly 1. The
 * same edge pattern on "JumpSound" plays a landing sound while jumping. The step sound is chosen
 * by whether the section has a hole outside the player's lane, by the current action, and by the
 * section theme. The Animator and sections controller are fetched from RunnerPlayerManager on the
 * first Update, so they must exist by then.
 */
using UnityEngine;

public class PlayerSoundsController
{
	Animator _animator;

	SectionsController _sectionsController;

	RunnerPlayerManager _rpm;

	bool foot;
	bool landing;
	
	public PlayerSoundsController(RunnerPlayerManager _rpm)
	{
		this._rpm = _rpm;
	}

	public void Update(float _playerLine, Enumerators.PlayerAction _action)
	{
		if(_animator == null)
			_animator = _rpm._playerAnimator;
		
		if(_sectionsController == null)
			_sectionsController = _rpm._sectionController;

		if((_animator.GetFloat("Foot")) < 1 && !foot)
		{
			// Row 0 of ObstacleInfoArr is read at column lane + 1, so lane 0 reads column 1. A
			// bridge sound plays when the section has a hole that is not in that cell.
			if(_sectionsController.GetCurrentSection().HasObstacle(Enumerators.SectionObstacleType.Hole)
			   && _sectionsController.GetCurrentSection().ObstacleInfoArr[0, (int)_playerLine + 1]
			   .Type != Enumerators.SectionObstacleType.Hole)
				MainApp.SoundManager.PlaySound(Enumerators.SoundCode.BridgePass);
			else if(_action == Enumerators.PlayerAction.Down)
				MainApp.SoundManager.PlaySound(Enumerators.SoundCode.DownStep);
			else
			{
				Enumerators.SoundCode step = RandomStep(_playerLine);
				// Water steps play at a fixed volume of 0.5, and every other step uses the
				// player's sound volume setting.
				MainApp.SoundManager.PlaySound(step, step == Enumerators.SoundCode.WaterStep ? 0.5f : MainApp.DataManager.PlayerStats.SoundVolume);
			}
                
			foot = true;
		}
		else if((_animator.GetFloat("Foot")) == 1 && foot)
			foot = false;
		
		if(_action == Enumerators.PlayerAction.Jump)
		{
			if((_animator.GetFloat("JumpSound")) < 1 && !landing)
			{
				// The integer Random.Range excludes its maximum, hence the + 1. Every enum value
				// from Landing1 to Landing2 can be picked.
				MainApp.SoundManager.PlaySound((Enumerators.SoundCode)Random.Range((int)Enumerators.SoundCode.Landing1, (int)Enumerators.SoundCode.Landing2 + 1));
				landing = true;
			}
			else if((_animator.GetFloat("JumpSound")) >= 1 && landing)
				landing = false;
		}
	}

	Enumerators.SoundCode RandomStep(float _line)
	{
		switch (_sectionsController.GetCurrentSection().ThemeType)
		{
			case Enumerators.SectionTheme.Forest:
				return (Enumerators.SoundCode)Random.Range((int)Enumerators.SoundCode.StoneFootStep1, (int)Enumerators.SoundCode.StoneFootStep6 + 1);
			case Enumerators.SectionTheme.Mushrooms:
			case Enumerators.SectionTheme.MushroomsToForest:
			case Enumerators.SectionTheme.MushroomsToSwamp:
				return (Enumerators.SoundCode)Random.Range((int)Enumerators.SoundCode.GroundFootStep1, (int)Enumerators.SoundCode.GroundFootStep5 + 1);
			case Enumerators.SectionTheme.Swamp:
			case Enumerators.SectionTheme.SwampToForest:
			case Enumerators.SectionTheme.SwampToMushrooms:
				// In swamp themes lane 0 gives stone steps and every other lane gives water steps.
				if(_line == 0)
					return (Enumerators.SoundCode)Random.Range((int)Enumerators.SoundCode.StoneFootStep1, (int)Enumerators.SoundCode.StoneFootStep6 + 1);
				else
					return Enumerators.SoundCode.WaterStep;
		}
		// Themes not listed fall back to stone steps.
		return (Enumerators.SoundCode)Random.Range((int)Enumerators.SoundCode.StoneFootStep1, (int)Enumerators.SoundCode.StoneFootStep6 + 1);
	}
}
