/*
 * Settings popup that binds three sliders to music volume, sound volume and horror mode. Init
 * seeds each slider from PlayerStats and subscribes to its changes. Every change writes through to
 * the sound manager or PlayerStats, and UpdateOnOffLabels then recolours each On/Off label pair
 * from the stored values.
 */
using UnityEngine;
using static Enumerators;

public class PopupSettings : PopupBase
{
	[SerializeField]
	private MySlider _music;
	[SerializeField]
	private MySlider _sound;
	[SerializeField]
	private MySlider _horror;
	[SerializeField]
	private ButtonCallback _buttonBack;

	[SerializeField]
	private UILabel _musicOn;
	[SerializeField]
	private UILabel _musicOff;
	[SerializeField]
	private UILabel _soundOn;
	[SerializeField]
	private UILabel _soundOff;
	[SerializeField]
	private UILabel _horrorOn;
	[SerializeField]
	private UILabel _horrorOff;

	Color _onColor;
	Color _OffColor;


	protected override void Init (object Value)
	{
		// Seeds must be set before each slider's Start, which reads the value once to place the
		// knob.
		_music.SetInitialValue(MainApp.DataManager.PlayerStats.MusicVolume);
		_sound.SetInitialValue(MainApp.DataManager.PlayerStats.SoundVolume);
		// Horror mode maps to the slider's ends: 1 for on and 0 for off.
		_horror.SetInitialValue(MainApp.DataManager.PlayerStats.HorrorMode ? 1 : 0);

		_buttonBack.OnClickFeed += onBackButtonClick;
		_music.OnValueChange += onMusicSliderValueChangedHandler;
		_sound.OnValueChange += onSoundSliderValueChangedHandler;
		_horror.OnValueChange += onHorrorSliderValueChangedHandler;

		// The music labels' prefab colours define the on and off colours for all three label
		// pairs.
		_onColor = _musicOn.color;
		_OffColor = _musicOff.color;

		UpdateOnOffLabels();
	}
	
	private void onBackButtonClick(ButtonCallback sender)
	{
		Close(this, null);
	}

	private void onMusicSliderValueChangedHandler(MySlider sender, float val)
	{
		// Values under 0.1 count as muted, e.g. 0.07 is sent as 0.
		if(val < 0.1f)
			val = 0;
		MainApp.SoundManager.SetMusicVolume(val);
		UpdateOnOffLabels();
	}

	private void onSoundSliderValueChangedHandler(MySlider sender, float val)
	{
		if(val < 0.1f)
			val = 0;
		MainApp.SoundManager.SetSoundVolume(val);
		UpdateOnOffLabels();
	}

	private void onHorrorSliderValueChangedHandler(MySlider sender, float val)
	{
		// The horror slider reports only 0 or 1, and a value of 0.5 or more means on.
		MainApp.DataManager.PlayerStats.HorrorMode = val < 0.5f ? false : true;
		UpdateOnOffLabels();
	}

	protected override void DeInit ()
	{
		_buttonBack.OnClickFeed -= onBackButtonClick;
		_music.OnValueChange -= onMusicSliderValueChangedHandler;
		_sound.OnValueChange -= onSoundSliderValueChangedHandler;
		_horror.OnValueChange -= onHorrorSliderValueChangedHandler;
	}

	void UpdateOnOffLabels()
	{
		if(MainApp.DataManager.PlayerStats.MusicVolume > 0)
		{
			_musicOn.color = _onColor;
			_musicOff.color = _OffColor;
		}
		else 
		{
			_musicOn.color = _OffColor;
			_musicOff.color = _onColor;
		}
		if(MainApp.DataManager.PlayerStats.SoundVolume > 0)
		{
			_soundOn.color = _onColor;
			_soundOff.color = _OffColor;
		}
		else 
		{
			_soundOn.color = _OffColor;
			_soundOff.color = _onColor;
		}
		if(MainApp.DataManager.PlayerStats.HorrorMode)
		{
			_horrorOn.color = _onColor;
			_horrorOff.color = _OffColor;
		}
		else 
		{
			_horrorOn.color = _OffColor;
			_horrorOff.color = _onColor;
		}
	}
}
