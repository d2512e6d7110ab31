/*
 * Shows a short splash before the main menu. Init builds a label, starts the loader music and
 * launches loadingRoutine. That coroutine fades in each string in turn at its own scale, holds it,
 * and fades it out unless it is the last one. At the end the music stops and the state changes to
 * the main menu. A mouse release at any time skips straight to the menu.
 */
using System.Collections;
using UnityEngine;

public class LoaderUI : IUIScreen
{
    private UILabel _label;
    private Color _color;
    /// <summary>
    /// Number of alpha steps per second of fade, used by fadeRoutine to choose its step count.
    /// </summary>
    private int _alphaIncrementPerSecond = 20;
    private string[] _strings = new string[2] {"Dedicated to our mums", "Mummy"};
    /// <summary>
    /// Per string: fade-in seconds, hold seconds, fade-out seconds. The last string's fade-out
    /// value is not used because it never fades out.
    /// </summary>
    private float[,] _timeForAnim = new float[2, 3] {{2.5f, 1.5f, 1f}, {2f, 3f, 1f}};
    private Vector3[] _textSize = new Vector3[2] {new Vector3(), new Vector3()};

    public void Init()
    {
        MainApp.Instance.GlobalGUIManager.GUICamera.clearFlags = CameraClearFlags.SolidColor;
        MainApp.Instance.GlobalGUIManager.GUICamera.backgroundColor = Color.black;
        MainApp.Instance.GlobalGUIManager.FadeTextureEnabled = false;
        _label = Utilites.CreateObject(SceneResourcesHolder.Instance.GetObject("LoadingText"), Vector3.zero, MainApp.Instance.GlobalGUIManager.GUICamera.transform, new Vector3()).transform.GetChild(0).GetComponent<UILabel>();
        _color = new Color(1, 1, 1, 0);
        _label.color = _color;
        // The first string is drawn at 80% of the prefab's label scale and the second at full
        // scale.
        _textSize[0] = _label.transform.localScale * 0.8f;
        _textSize[1] = _label.transform.localScale * 1f;
        MainApp.Instance.GlobalGUIManager.GUICamera.orthographicSize = 2f;
        MainApp.SoundManager.FadeBackground(Enumerators.SoundCode.BackgroundLoader, false, 1f, -1f);
        MainApp.Instance.StartExternalCoroutine(loadingRoutine(), 0f);
        
        // Develop builds run time 20 times faster, shortening every wait in the splash.
        if (Config.IsDevelop)
            Time.timeScale = 20f;
    }

    public void DeInit()
    {
        MainApp.Instance.GlobalGUIManager.GUICamera.clearFlags = CameraClearFlags.Depth;
        GameObject.Destroy(_label.transform.parent.gameObject);
    }

    public void UpdateScreen()
    {
        // Tapping skips the splash. The loading coroutine is not stopped here.
        if (Input.GetMouseButtonUp(0))
        {
            MainApp.SoundManager.StopBackground();
            MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.MAIN_MENU);
        }
    }


    private IEnumerator loadingRoutine()
    {
        for (int i = 0; i < _strings.Length; i++)
        {
            _label.text = _strings[i];
            _label.transform.localScale = _textSize[i];

            yield return MainApp.Instance.StartCoroutine(fadeRoutine(true, _timeForAnim[i, 0]));
            yield return new WaitForSeconds(_timeForAnim[i, 1]);
            // The final string stays fully visible until the state change.
            if (i + 1 != _strings.Length)
                yield return MainApp.Instance.StartCoroutine(fadeRoutine(false, _timeForAnim[i, 2]));
        }
        MainApp.SoundManager.StopBackground();
        MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.MAIN_MENU);
    }


    /// <summary>
    /// Fades the label alpha from 0 to 1 (fade in) or from 1 to 0 (fade out) in equal steps.
    /// </summary>
    private IEnumerator fadeRoutine(bool fadeIn, float time)
    {
        float fadeParametr = 1f;
        if (fadeIn)
            _color.a = 0f;
        else
        {
            _color.a = 1f;
            fadeParametr = -1f;
        }
        
        _label.color = _color;
        // The step count is the fade time times 20, truncated. A 2.5 second fade gives 50 steps of
        // 0.02 alpha, each 0.05 seconds apart. A fade shorter than 0.05 seconds gives zero steps,
        // so the label stays at its starting alpha.
        int fadeIntensity = (int) (time * _alphaIncrementPerSecond);
        for (int i = 0; i < fadeIntensity; i++)
        {
            _color.a += fadeParametr / fadeIntensity;
            _label.color = _color;
            yield return new WaitForSeconds(time / fadeIntensity);
        }
    }

    public void Pause()
    {
    }
}
