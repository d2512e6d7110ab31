/*
 * Drives the shared screen overlays. A tinted full-screen sprite is faded for scene changes and
 * popups, a second sprite is faded over everything during scene loads, and a label fades caption
 * text in and out. Each fade writes a colour, a target alpha and a duration into an alpha tween,
 * then plays the tween forward or in reverse. The coroutine versions wait out the duration so
 * callers can yield on them. The plain fades and the popup fades share one sprite and one tween,
 * so each call overwrites the settings left by the previous one.
 */
using UnityEngine;
using System.Collections;

public class GlobalGUIManager : MonoBehaviour
{

	[SerializeField] private Transform _popupParent = null;
	public Transform PopupParent { get { return _popupParent; } private set { _popupParent = value; } }
	
	[SerializeField] private Camera _guiCamera;
	public Camera GUICamera {get { return _guiCamera; } private set { _guiCamera = value; }}
	
	[SerializeField] private UILabel _textBetweenScenes = null;
	[SerializeField] private TweenAlpha _fadeTextTween = null;
	
	[SerializeField] private UISprite _fadeTexture = null;
	[SerializeField] private UISprite _fadeTextureForEverything = null;
	[SerializeField] private TweenAlpha _fadeTextureTween = null;
	[SerializeField] private TweenAlpha _fadeTextureTweenForEverything = null;
	
	private void Start()
	{	
		// Both tweens start from fully transparent, so reverse playback ends at alpha 0. The
		// fade-outs rely on that to clear the screen, which means Start must run before any fade.
		_fadeTextureTween.from = _fadeTextTween.from = 0;
		_fadeTextureTween.to = _fadeTextTween.to = 1.0f;
	}
	
	public void ClearText()
	{
		_textBetweenScenes.text = string.Empty;
	}
	
	public bool FadeTextureEnabled
	{
		get
		{
			return _fadeTexture.gameObject.activeSelf;
		
		}
		set
		{
			_fadeTexture.gameObject.SetActive(value);
		}
	}

	public IEnumerator FadeIn(FadeTextureParams param)
	{
		// param is a struct copy, so zeroing its alpha leaves the caller's value untouched.
		// Resetting the target to 1 undoes any lower target left behind by a popup fade or a
		// fade-out.
		param.Color.a = 0;
		_fadeTextureTween.to = 1.0f;
		
		_fadeTexture.color = param.Color;
		_fadeTexture.gameObject.SetActive(true);
		_fadeTextureTween.duration = param.Time;
		_fadeTextureTween.Play(true);
					
		// This wait uses scaled time, so it does not finish while Time.timeScale is 0.
		yield return new WaitForSeconds(param.Time);
	}
	
	public IEnumerator FadeOut(FadeTextureParams param)
	{
		// The sprite starts at the requested alpha and the tween plays back down to 0. With
		// BlackDefault, opaque black clears over 1 second.
		param.Color.a = param.Alpha; 
		_fadeTextureTween.to = param.Alpha;
		
		_fadeTexture.color = param.Color;
		_fadeTexture.gameObject.SetActive(true);
		_fadeTextureTween.duration = param.Time;
		_fadeTextureTween.Play(false);
		
		yield return new WaitForSeconds(param.Time);
		_fadeTexture.gameObject.SetActive(false);
	}
	
	public IEnumerator ShowTextWithFade(FadingText textObj)
	{
		_textBetweenScenes.color = textObj.FadeColor;
		_textBetweenScenes.text = textObj.Text;
		_textBetweenScenes.transform.localScale = textObj.Scale;
		
		_fadeTextTween.duration = textObj.FadeInTime;
		_fadeTextTween.Play(true);
	
		yield return new WaitForSeconds(textObj.FadeInTime);
	
		// Total run time is FadeInTime + StayOnScreenTime + FadeOutTime, which is 2 + 2 + 2 = 6
		// seconds with the FadingText defaults.
		yield return new WaitForSeconds(textObj.StayOnScreenTime);
		
		_fadeTextTween.duration = textObj.FadeOutTime;
		_fadeTextTween.Play(false);
		
		yield return new WaitForSeconds(textObj.FadeOutTime);
	}
	
	public IEnumerator ShowTextWithFadeInOnly(FadingText textObj)
	{
		_textBetweenScenes.color = textObj.FadeColor;
		_textBetweenScenes.text = textObj.Text;
		_textBetweenScenes.transform.localScale = textObj.Scale;
		
		_fadeTextTween.duration = textObj.FadeInTime;
		_fadeTextTween.Play(true);
	
		yield return new WaitForSeconds(textObj.FadeInTime);
	
		yield return new WaitForSeconds(textObj.StayOnScreenTime);
		
		// The text is removed at once instead of fading out, 4 seconds after the start with the
		// defaults.
		_textBetweenScenes.text = string.Empty;
	}
	
	/// <summary>
	/// Returns without waiting. The target is param.Alpha rather than 1, so the popup presets dim
	/// the screen to half opacity over 0.6 seconds.
	/// </summary>
	public void FadeInForPopup(FadeTextureParams param)
	{
		param.Color.a = 0;
		_fadeTextureTween.to = param.Alpha;
		
		_fadeTexture.color = param.Color;
		_fadeTextureTween.duration = param.Time;
		_fadeTexture.gameObject.SetActive(true);
		_fadeTextureTween.Play(true);
	}
	
	/// <summary>
	/// Reverses the popup dim back to alpha 0 without waiting and leaves the sprite active.
	/// </summary>
	public void FadeOutForPopup(FadeTextureParams param)
	{
		param.Color.a = param.Alpha; 
		_fadeTextureTween.to = param.Alpha;
		
		_fadeTexture.color = param.Color;
		_fadeTextureTween.duration = param.Time;
		_fadeTextureTween.Play(false);
	}
	
	// fade for everything
	public IEnumerator FadeInOverEverything(FadeTextureParams param)
	{
		param.Color.a = 0;
		_fadeTextureTweenForEverything.to = 1.0f;
		
		_fadeTextureForEverything.color = param.Color;
		_fadeTextureForEverything.gameObject.SetActive(true);
		_fadeTextureTweenForEverything.duration = param.Time;
		_fadeTextureTweenForEverything.Play(true);
					
		// Waits in real time through MainApp because the scene loader sets Time.timeScale to 0,
		// where WaitForSeconds would not finish. The extra 0.02 seconds waits slightly past the
		// tween's duration.
		yield return MainApp.Instance.StartCoroutine("ignoreTimescaleWait", param.Time + 0.02f);
	}
	
	public IEnumerator FadeOutOverEverything(FadeTextureParams param)
	{
		param.Color.a = param.Alpha; 
		_fadeTextureTweenForEverything.to = param.Alpha;
		
		_fadeTextureForEverything.color = param.Color;
		_fadeTextureForEverything.gameObject.SetActive(true);
		_fadeTextureTweenForEverything.duration = param.Time;
		_fadeTextureTweenForEverything.Play(false);
		
		yield return MainApp.Instance.StartCoroutine("ignoreTimescaleWait", param.Time + 0.02f);
		_fadeTextureForEverything.gameObject.SetActive(false);
	}

}

/// <summary>
/// Caption settings for the text fades. Times are in seconds, and Scale becomes the label's local
/// scale, half size by default.
/// </summary>
public class FadingText
{
	public string Text;
	public float FadeInTime = 2.0f;
	public float FadeOutTime = 2.0f;
	public float StayOnScreenTime = 2.0f;
	public Color FadeColor = Color.white;
	public Vector3 Scale = Vector3.one * 0.5f;
	
	public FadingText(string text)
	{
		Text = text;
	}
}

/// <summary>
/// Carries one fade's colour, duration in seconds and target alpha. The Default presets fade fully
/// over 1 second, and the Popup presets fade to half opacity over 0.6 seconds.
/// </summary>
public struct FadeTextureParams
{
	public float Time;
	public float Alpha;
	public Color Color;
	
	public static FadeTextureParams BlackDefault
	{
		get { return new FadeTextureParams() {Color = Color.black, Time = 1.0f, Alpha = 1.0f}; }
	}
	
	public static FadeTextureParams WhiteDefault
	{
		get { return new FadeTextureParams() {Color = Color.white, Time = 1.0f, Alpha = 1.0f}; }
	}
	
	public static FadeTextureParams BlackForPopup
	{
		get { return new FadeTextureParams() {Color = Color.black, Time = 0.6f, Alpha = 0.5f}; }
	}
	
	public static FadeTextureParams WhiteForPopup
	{
		get { return new FadeTextureParams() {Color = Color.white, Time = 0.6f, Alpha = 0.5f}; }
	}
}
