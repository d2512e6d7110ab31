/*
 * Keeps a single persistent application object that builds the static managers, maps the starting
 * scene to an application state, and routes per-frame input and screen updates. A scene change
 * runs as a coroutine that freezes time and fades to black over everything. It then swaps scenes,
 * saves data and fades back, with screen updates suppressed throughout. The object also hosts
 * coroutines for other code, including the real-time wait used by the over-everything fades.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


public class MainApp : MonoBehaviour
{
	static MainApp _instance = null;
	
	public GlobalGUIManager GlobalGUIManager;
	
	public static MainApp Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public static IStateManager StateManager;	
	public static IAppUIManager AppUIManager;
	public static PopupManager PopupManager;
	public static SoundManager SoundManager;
	public static DataManager DataManager;
	
	private	bool _loading = false;
	
	private void Awake()
	{
		// A second copy, such as one arriving with a reloaded scene, destroys itself, so only the
		// first instance builds the managers.
		if (_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		

		_instance = this;
				
		DontDestroyOnLoad(this);	
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Screen.orientation = ScreenOrientation.Portrait;
	
		
		DataManager = new DataManager();
		StateManager = new StateManager();
		
		AppUIManager = new AppUIManager();
		PopupManager = new PopupManager();
		
		SoundManager = (new GameObject("SoundContainer")).AddComponent<SoundManager>();
		SoundManager.Init();
		
		PluginsManager.Init();
		StoreConfig.Init();
		
		new RunnerConfigParser();
		
		// Any scene name outside these five leaves the state at whatever StateManager starts with.
		switch(Application.loadedLevelName)
		{
		case "MainMenu":
			StateManager.State = Enumerators.ApplicationState.MAIN_MENU;
			break;
		case "Loader":
			StateManager.State = Enumerators.ApplicationState.LOADER;
			break;
		case "GameRunner":
			StateManager.State = Enumerators.ApplicationState.RUNNERGAME;
			break;
		case "Comics":
			StateManager.State = Enumerators.ApplicationState.COMICS;
			break;
		case "GameFaller":
			StateManager.State = Enumerators.ApplicationState.FALLERGAME;
			break;
		}
	}	
	
	private void Start()
	{
		AppUIManager.ApplicationStart();
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(StateManager.State == Enumerators.ApplicationState.MAIN_MENU)
			{
				Application.Quit();
			}
			else
			{
				AppUIManager.Pause();
			}
		}
		
		if(Config.IsDevelop) DebugInput.CheckUserInput();
		if(!_loading)
		{
			AppUIManager.UpdateScreen();
		}
		
	}
	
	public void LoadSceneWithFade(string sceneName)
	{
		// This also stops routines hosted here for other code, such as ignoreTimescaleWait and
		// external routines, and it cancels any load already in progress.
		StopAllCoroutines();
		StartCoroutine(loadSceneWithFadeRoutine(sceneName));
	}
	
	private IEnumerator loadSceneWithFadeRoutine(string sceneName)
	{
		_loading = true;
		// Time stays frozen for the whole load, which is why the fades wait in real time.
		// timeScale returns to 1 only when the routine completes.
		Time.timeScale = 0;
		yield return GlobalGUIManager.StartCoroutine("FadeInOverEverything", new FadeTextureParams() {Color = Color.black, Time = 0.5f,  Alpha =  1.0f});
		AppUIManager.DeInitCurrentScreen();
		AsyncOperation async = Application.LoadLevelAsync(sceneName);
		yield return async;
		DataManager.SaveData();
		AppUIManager.ChangeScreen();
		yield return GlobalGUIManager.StartCoroutine("FadeOutOverEverything", new FadeTextureParams() {Color = Color.black, Time = 0.5f,  Alpha =  1.0f});
		Time.timeScale = 1;
		_loading = false;
	}
	
	private void OnApplicationQuit()
	{
		PluginsManager.FlurryEndOfSession();
		DataManager.SaveData();
	}
	
	// START SEPARATE CORUTINE AND CONTINUE SAME BREF 
	public void StartExternalCoroutine(IEnumerator externalRoutine, float delay = 0)
	{
		// Starting a coroutine by name passes a single argument, so the routine and its delay are
		// packed into one object.
		StartCoroutine("processRoutine", new ObjectAndFloatType<IEnumerator, float>(externalRoutine, delay));
	}
	
	private IEnumerator processRoutine(object param)
	{
		ObjectAndFloatType<IEnumerator, float> type = Utilites.CastType<ObjectAndFloatType<IEnumerator, float>>(param, new ObjectAndFloatType<IEnumerator, float>(null, 0));
		yield return new WaitForSeconds(type.Delay);
		// Steps the external enumerator by hand and re-yields each value, so its own waits still
		// apply. The delay before it uses scaled time.
		while(type.Enumer.MoveNext())
		{
			yield return type.Enumer.Current;
		}
	}
	
	public IEnumerator ignoreTimescaleWait(float time)
	{
	    var endTime = Time.realtimeSinceStartup + time;
	    // The do-while yields at least one frame even for zero or negative time. For 0.52 it
	    // resumes on the first frame at least 0.52 real seconds later.
	    do { yield return null; } while (Time.realtimeSinceStartup < endTime);
	}
	
	
}
