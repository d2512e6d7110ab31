/*
 * Plays a comic sequence on the GUI camera and then hands control on according to
 * RunnerConfig.ComicsTheme. Init picks the music and delay table, builds the slide widget, adds a
 * film-noise effect and a looping shake, and shows the prologue caption for the intro theme.
 * UpdateScreen then shows each slide once the background audio's playback time passes that slide's
 * entry in ComicsConfig.SlideDelays. After the last slide, ShowEndText shows the chapter caption
 * and then calls finalActions. finalActions is also called by any mouse release, and the _finished
 * flag makes it run once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComicsUI : IUIScreen
{
	/// <summary>
	/// Caption shown by showStartText during the intro, split over two lines.
	/// </summary>
	private string prologueText = "Mummy:" + Environment.NewLine + "Prologue";
	
	/// <summary>
	/// Caption shown by ShowEndText after the last slide.
	/// </summary>
	private string chapter1Text = "Chapter No1:" + Environment.NewLine + "Honey Drops";

	private UITexture 					_slide;
	private float 						_currentSlideTime = 0f;
	private int 						_currentSlideIndex = 0;
	private float 						_currentSlideDelay = 0f;
	private float[] 					_currentComicsDelayArray;
	private float     					_totalComicsTime = 0f;
	private NoiseEffect 				_noise;
	private iTween 						_shaker;
	/// <summary>
	/// True from the end of Init until the slides run out or finalActions runs; UpdateScreen
	/// advances slides only while it is set.
	/// </summary>
	private bool 						_comicsRuns = false;
	/// <summary>
	/// Set on the first finalActions call, so a tap and the end coroutine cannot both trigger the
	/// scene change or popup.
	/// </summary>
	private bool 						_finished = false;
	private List<GameObject> 			_prefabs;
    /// <summary>
    /// UI root whose manualHeight is replaced in Init and restored in DeInit or when the
    /// chapter-complete popup opens.
    /// </summary>
    private UIRoot                      root;
    private int                         prevManualHeight;

    private float                       prevrealtime;
    private float                       totalrealtime;
    private float                       realtimedelay;
	
	private AudioSource _backSoundSource;
	
	public void Init ()
	{
		// In develop builds time runs 20 times faster, which also shortens every WaitForSeconds in
		// the coroutines below.
		if (Config.IsDevelop)
			Time.timeScale = 20f;
		
		MainApp.Instance.GlobalGUIManager.GUICamera.orthographicSize = 1f;

		_prefabs = new List<GameObject>();
		
		
		GameObject skipText = GameObject.Instantiate(ComicsResourceHolder.Instance._skipTextPrefab) as GameObject;
		skipText.transform.parent = MainApp.Instance.GlobalGUIManager.GUICamera.transform.FindChild("CenterAnchor");
		skipText.transform.localPosition = Vector3.up * (-200);
		skipText.transform.localScale = Vector3.one * 0.2f;

		// Chooses the soundtrack and the delay table. The chapter-complete theme also loads the
		// RunnerWin popup prefab for finalActions.
		switch (RunnerConfig.ComicsTheme) 
		{
		case Enumerators.ComicsType.Intro:
			MainApp.SoundManager.StopBackground();
			_backSoundSource = MainApp.SoundManager.PlayBack(Enumerators.SoundCode.BackgroundComicsIntro);
			_currentComicsDelayArray = ComicsConfig.ComicsSlideDelayIntro;
			break;
			
		case Enumerators.ComicsType.ChapterOneComplete:
			_backSoundSource = MainApp.SoundManager.FadeBackground(Enumerators.SoundCode.BackgroundGameplay, false, 1f, -1f);
			_currentComicsDelayArray = ComicsConfig.ComicsSlideDelayChapterOneComplete;
			_prefabs.Add(Resources.Load("Popups/RunnerWin") as GameObject);
			break;
		default:
			MainApp.SoundManager.FadeBackground(Enumerators.SoundCode.BackgroundComicsIntro, false, 1f, -1f);
			_currentComicsDelayArray = ComicsConfig.ComicsSlideDelayIntro;
			break;
		}
		
		// The created object is a wrapper whose first child holds the UITexture. DeInit destroys
		// the wrapper through the texture's parent.
		_slide =
			Utilites.CreateObject(ComicsResourceHolder.Instance.GetSprite(),
			                      Vector3.zero,
			                      MainApp.Instance.GlobalGUIManager.GUICamera.transform,
			                      new Vector3(0, 0, 0)).transform.GetChild(0)
				.GetComponent<UITexture>();
		

		MainApp.Instance.GlobalGUIManager.GUICamera.clearFlags = CameraClearFlags.SolidColor;
		MainApp.Instance.GlobalGUIManager.GUICamera.backgroundColor = Color.black;
		MainApp.Instance.GlobalGUIManager.FadeTextureEnabled = false;
		
		
		// Setting manualHeight to the screen height lets the pixel sizes computed below from
		// Screen.width and Screen.height apply directly to the widget.
		root = GameObject.Find("UI").GetComponent<UIRoot>();
		prevManualHeight = root.manualHeight;
		root.manualHeight = Screen.height;
		
		// Fits the first slide inside the screen while keeping its aspect ratio. A 1024x768 slide
		// on a 1280x720 screen scales to 960 wide, which fits, so it becomes 960x720. A 2048x768
		// slide would scale to 1920 wide, which is too wide, so the second branch makes it
		// 1280x480.
		if (ComicsResourceHolder.Instance.GetComicsSlide(_currentSlideIndex).width * ((float)Screen.height / ComicsResourceHolder.Instance.GetComicsSlide(_currentSlideIndex).height) <= Screen.width)
		{
			_slide.height = Screen.height;
			_slide.width = (int)(ComicsResourceHolder.Instance.GetComicsSlide(_currentSlideIndex).width * ((float)Screen.height / ComicsResourceHolder.Instance.GetComicsSlide(_currentSlideIndex).height));
		}
		else if (ComicsResourceHolder.Instance.GetComicsSlide(_currentSlideIndex).height * ((float)Screen.width / ComicsResourceHolder.Instance.GetComicsSlide(_currentSlideIndex).width) <= Screen.height)
		{
			_slide.width = Screen.width;
			_slide.height = (int)(ComicsResourceHolder.Instance.GetComicsSlide(_currentSlideIndex).height * ((float)Screen.width / ComicsResourceHolder.Instance.GetComicsSlide(_currentSlideIndex).width));
		}
		
		initCameraEffects();
		
		// Starts an endlessly looping small shake on the slide. The iTween component it adds is
		// kept so the first slide can switch the shake off.
		iTween.ShakePosition (_slide.gameObject, iTween.Hash ("amount",
		                                                      new Vector3(0.003f, 0.003f, 0f),
		                                                      "looptype", iTween.LoopType.loop));
		_shaker = _slide.gameObject.GetComponent<iTween>();
		
		// The slide stays hidden until the audio reaches the first slide delay.
		_slide.gameObject.SetActive(false);
		
		MainApp.Instance.StartCoroutine(showStartText(RunnerConfig.ComicsTheme == Enumerators.ComicsType.Intro));
		_comicsRuns = true;
	}
	
	public void DeInit ()
	{
		// DeInit removes only the slide wrapper and the noise component from the camera.
		root.manualHeight = prevManualHeight;
		
		
		GameObject.Destroy(_slide.transform.parent.gameObject);
		GameObject.Destroy(_noise);
	}
	
	public void UpdateScreen ()
	{
		// A mouse release skips the rest of the comic at any point. finalActions ignores any call
		// after the first.
		if(Input.GetMouseButtonUp(0))
		{
			finalActions();
		}
		
		if (!_comicsRuns)
			return;

		// The comic ends when the index passes the delay table or the resource holder has no slide
		// at that index. The end text is started once because _comicsRuns is cleared first.
		if (_currentSlideIndex >= ComicsConfig.SlideDelays.Length || !ComicsResourceHolder.Instance.IsSlideIndexCorrect(_currentSlideIndex))
		{
			_comicsRuns = false;
			MainApp.Instance.StartCoroutine (ShowEndText(true));
			return;								
		}

		// Slides are timed against the background AudioSource's playback position rather than a
		// frame timer, so they follow the music. Each slide is shown once, and the index moves on
		// after it.
		if (_backSoundSource.time >= ComicsConfig.SlideDelays[_currentSlideIndex])
		{
			// The first slide also reveals the widget and switches off the noise and shake
			// effects.
			if (_currentSlideIndex == 0)
			{
				_slide.gameObject.SetActive(true);
				_noise.enabled = false;
				_shaker.enabled = false;
				_slide.mainTexture = ComicsResourceHolder.Instance.GetComicsSlide(_currentSlideIndex);
			}
			
			_slide.mainTexture = ComicsResourceHolder.Instance.GetComicsSlide(_currentSlideIndex);
			_currentSlideIndex ++;
		}
	}
	
	private void initCameraEffects()
	{
    	// The noise component is added to the GUI camera object itself, so DeInit must destroy it
    	// separately from the slide.
    	_noise = MainApp.Instance.GlobalGUIManager.GUICamera.gameObject.AddComponent<NoiseEffect>();
		_noise.monochrome = true;
		_noise.grainIntensityMin = _noise.grainIntensityMax = 0.1f;
		_noise.grainSize = 3;
    	
		_noise.scratchFPS = 5;
		_noise.scratchIntensityMin = 0.1f;
		_noise.scratchIntensityMax = 0.5f;
		_noise.scratchJitter = 0.01f;
		
		_noise.grainTexture = ComicsResourceHolder.Instance.GetNoiseGrainTexture();
    	_noise.scratchTexture = ComicsResourceHolder.Instance.GetNoiseScratchTexture();
    	_noise.shaderRGB = ComicsResourceHolder.Instance.GetNoiseRGBShader();
    	_noise.shaderYUV = ComicsResourceHolder.Instance.GetNoiseYUVShader();
	}
	
	public void Pause()
	{
	}
	
	private IEnumerator showStartText(bool text)
	{
		// Only the intro theme shows the prologue caption. The text coroutine is started by name
		// on the GUI manager and this coroutine waits for it.
		if (text)
			yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("ShowTextWithFadeInOnly", new FadingText(prologueText)
			{FadeInTime = 1.75f, StayOnScreenTime = 2.25f});
	}
	
	private IEnumerator ShowEndText (bool text)
	{
		// Keeps the last slide on screen for 0.35 seconds before hiding it and showing the chapter
		// caption.
		yield return new WaitForSeconds(0.35F);
		_slide.gameObject.SetActive(false);
		_noise.enabled = false;
		if (text)
			yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("ShowTextWithFade", new FadingText(chapter1Text)
			                                                                    {Scale = new Vector3(0.4f, 0.4f, 1)});
		// Runs only after the caption coroutine has finished, unless a tap already triggered
		// finalActions.
		finalActions();
	}
	
	private void finalActions()
	{
		if (_finished)
			return;
		_finished = true;
		_comicsRuns = false;
		// Restores the camera and fade settings that Init changed before leaving the comic.
		MainApp.Instance.GlobalGUIManager.ClearText();
		MainApp.SoundManager.StopBackground();
		MainApp.Instance.GlobalGUIManager.FadeTextureEnabled = true;
		MainApp.Instance.GlobalGUIManager.GUICamera.clearFlags = CameraClearFlags.Depth;
		switch (RunnerConfig.ComicsTheme) 
		{
		// The intro goes straight to RunnerConfig.NextScene and destroys the object of the
		// AudioSource that PlayBack returned.
		case Enumerators.ComicsType.Intro:
			MainApp.StateManager.ChangeApplicationState(RunnerConfig.NextScene);
			GameObject.Destroy(_backSoundSource.gameObject);
			break;
			
		// The chapter-complete theme stays on this screen and opens the RunnerWin popup. Camera
		// size and UI root height are restored first so the popup is laid out at normal scale.
		case Enumerators.ComicsType.ChapterOneComplete:
            root.manualHeight = prevManualHeight;
            
            MainApp.Instance.GlobalGUIManager.GUICamera.orthographicSize = 6f;
			
			MainApp.PopupManager.OpenPopup (Enumerators.PopupType.RunnerWin, (sender, e) => {
				if (e.ReturnType == Enumerators.PopupReturnType.LoadLevel) 
				{
					// The popup reports the chosen state as an int in e.Value. Only the main menu
					// and runner game states cause a state change.
					Enumerators.ApplicationState buttonAction = (Enumerators.ApplicationState)((int)e.Value);
					switch (buttonAction) 
					{
					case Enumerators.ApplicationState.MAIN_MENU:
						MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.MAIN_MENU);
						break;
					case Enumerators.ApplicationState.RUNNERGAME:
						MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.RUNNERGAME);
						break;
					}
				}
			}, new RunResult<int, int>((int)RunnerConfig.CurrentDistance, RunnerConfig.CollectedHoneyDrops), getPrefabByName("RunnerWin"));
			break;
		}
	}
	
	/// <summary>
	/// Linear search by GameObject name over the prefabs loaded in Init. It returns null when no
	/// prefab matches, which is the case for every theme except chapter-complete.
	/// </summary>
	private GameObject getPrefabByName (string name)
	{
		for (int i = 0; i < _prefabs.Count; i++) 
		{
			if (_prefabs[i].name == name)
				return _prefabs[i];
		}
		return null;
	}
}
