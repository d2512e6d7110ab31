/*
 * Shared lifecycle for slide-in popups. Open runs the subclass Init and parks the popup
 * off-screen, then after an unscaled delay it activates the popup, fades in the backdrop and
 * tweens it on-screen. Close reverses the fade and the tween, and the tween's completion calls
 * onCloseComplete. That method runs DeInit, destroys the object and raises OnComplete with the
 * result args.
 */
using System.Collections;
using static Enumerators;
using UnityEngine;

public abstract class PopupBase : MonoBehaviour
{
	protected Vector3 _positionOnScreen = new Vector3 (0, 0, 0);
	protected Vector3 _positionOutOfScreen = new Vector3 (0, 2800 , 0);
	
	protected float _OpenTime = 0.7f;
	protected float _CloseTime = 0.6f;
	protected float _OpenDelay;

	protected Color FadeColor = new Color(0, 0, 0, .6f);

	public PopupType PopupType;

	protected bool _disableFadeTextureOnClose = true;
	public event PopupCompleteDelegate OnComplete;

	public void Open(object value)
	{
		Init(value);
		// Init runs first, so a subclass that changes _positionOutOfScreen or _OpenDelay there
		// affects this opening.
		transform.localPosition = _positionOutOfScreen;
		// Started on MainApp so the coroutine can run while this object is still inactive.
		MainApp.Instance.StartCoroutine(apperWithDelay());
	}

	private IEnumerator apperWithDelay()
	{
		// Uses real time, so the delay still passes while Time.timeScale is zero.
		float endTime = Time.realtimeSinceStartup + _OpenDelay;
		while(Time.realtimeSinceStartup < endTime)
			yield return null;
	
		gameObject.SetActive(true);
		MainApp.Instance.GlobalGUIManager.FadeInForPopup(FadeTextureParams.BlackForPopup);

		iTween.MoveTo(
			gameObject, iTween.Hash("position", _positionOnScreen, "time", _OpenTime, "easeType", iTween.EaseType.easeOutCubic, "ignoretimescale", true, "islocal", true));
	}

	protected abstract void Init(object Value);

	protected void Close(PopupBase sender, PopupCompleteEventArgs args)
	{
		MainApp.Instance.GlobalGUIManager.FadeOutForPopup(FadeTextureParams.BlackForPopup);

		if(gameObject != null)
		{
			iTween.MoveTo(
				gameObject, iTween.Hash("position", _positionOutOfScreen, "time", _CloseTime, "easeType", iTween.EaseType.easeOutCubic, "ignoretimescale", true, "islocal", true
					, "oncomplete", "onCloseComplete", "oncompletetarget", gameObject, "oncompleteparams", args ?? new PopupCompleteEventArgs(PopupReturnType.None, null)));
		}
		else 
		{
			onCloseComplete(args);
		}
	}

	public void Close()
	{
		Close(this, null);
	}

	private void onCloseComplete(PopupCompleteEventArgs args)
	{
		if(_disableFadeTextureOnClose)
		{
			MainApp.Instance.GlobalGUIManager.FadeTextureEnabled = false;
		}

		DeInit();

		if(gameObject != null)
			Destroy(gameObject);

		if(OnComplete != null)
			OnComplete(this, args);
	}

	protected abstract void DeInit();
}

public class PopupCompleteEventArgs
{
	public PopupReturnType ReturnType;
	public object Value;

	public PopupCompleteEventArgs(PopupReturnType ReturnType, object Value)
	{
		this.ReturnType = ReturnType;
		this.Value = Value;
	}
}
