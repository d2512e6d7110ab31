/*
 * Full-screen rune store. Init stretches the backdrop to the screen, clones the first item row
 * into six rows with fixed rune types, and replaces the slide-in with black fades. Items call
 * UpdateButtons after each buy or upgrade to refresh every row's affordability and the drop total.
 * The back button fades to black, hides the contents and closes.
 */
using UnityEngine;
using System.Collections;
using static Enumerators;

public class PopupStore : PopupBase
{
	[SerializeField]
	private StorePopupItemBehaviour _firstButton;
	[SerializeField]
	private UILabel _totalHoneyDrops;
	[SerializeField]
	private ButtonCallback _backButton;
	[SerializeField]
	private UISprite _backSprite;
	[SerializeField]
	private UISprite _up;
	[SerializeField]
	private UISprite _down;

	private StorePopupItemBehaviour[] _allButtons;
	private float _buttonInterval = 400;


	protected override void Init (object Value)
	{
		Camera cam = MainApp.Instance.GlobalGUIManager.GUICamera;
		UIRoot uir = cam.transform.parent.GetComponent<UIRoot>();

		// Scales the backdrop to the screen in UI units: a 1920x1080 screen with orthographic size
		// 1 and manual height 1080 gives 1920 by 1080. The height reduces to orthographic size
		// times manual height.
		_backSprite.width = Mathf.CeilToInt(Screen.width * cam.orthographicSize * uir.manualHeight / Screen.height);
		_backSprite.height = Mathf.CeilToInt(Screen.height * cam.orthographicSize * uir.manualHeight / Screen.height);

		_up.width = _backSprite.width;
		_down.width = _backSprite.width;

		// With both positions at zero, the open and close tweens do not move the popup, so the
		// fades carry the transition.
		_positionOutOfScreen = _positionOnScreen = Vector3.zero;
		// Matches the 0.5 s fade-in below, so the popup activates at about the moment the screen
		// is fully black.
		_OpenDelay = 0.5f;

		_totalHoneyDrops.text = MainApp.DataManager.PlayerStats.TotalHoneyDropsCount.ToString();

		Transform buttonsParent = _firstButton.transform.parent;

		_allButtons = new StorePopupItemBehaviour[6];
		_allButtons[0] = _firstButton;
		
		for(int i = 1; i < _allButtons.Length; i++)
		{
			Vector3 localPosition = Vector3.zero;

			// Rows stack downward by _buttonInterval: row 2 sits 800 units below the first row.
			localPosition.y = _firstButton.transform.localPosition.y - i * _buttonInterval;

			_allButtons[i] = Utilites.CreateObject(_firstButton.gameObject, localPosition, buttonsParent).GetComponent<StorePopupItemBehaviour>();
			_allButtons[i].PopupStore = this;
		}

		_allButtons[0].StoreItem = StoreConfig.GetStoreItemByRuneType(Enumerators.BuyableRuneType.FireRune);
		_allButtons[1].StoreItem = StoreConfig.GetStoreItemByRuneType(Enumerators.BuyableRuneType.CandleRune);
		_allButtons[2].StoreItem = StoreConfig.GetStoreItemByRuneType(Enumerators.BuyableRuneType.CloudRune);
		_allButtons[3].StoreItem = StoreConfig.GetStoreItemByRuneType(Enumerators.BuyableRuneType.HoneyPotRune);
		_allButtons[4].StoreItem = StoreConfig.GetStoreItemByRuneType(Enumerators.BuyableRuneType.MagnetRune);
		_allButtons[5].StoreItem = StoreConfig.GetStoreItemByRuneType(Enumerators.BuyableRuneType.WingsRune);

		_backButton.OnClickFeed += onBackButton;

		MainApp.Instance.StartCoroutine(beforeOpenRoutine());
	}

	void Start()
	{
		UpdateButtons();
	}
	
	protected override void DeInit ()
	{
		_backButton.OnClickFeed -= onBackButton;
	}

	private void onBackButton(ButtonCallback sender)
	{
		// Disabled so that repeated clicks cannot start a second close.
		sender.enabled = false;

		MainApp.Instance.StartCoroutine(closeRoutine());
	}

	private IEnumerator beforeOpenRoutine()
	{

		// The fades are started on GlobalGUIManager by method name, so these strings must match
		// its coroutine names.
		yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeInOverEverything",
		                                 new FadeTextureParams(){Color = Color.black, Time = 0.5f, Alpha = 1f});

		yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeOutOverEverything",
		                                                       new FadeTextureParams(){Color = Color.black, Time = 0.5f, Alpha = 1f});
	}

	private IEnumerator closeRoutine()
	{
		yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeInOverEverything", FadeTextureParams.BlackDefault);


		foreach(Transform ts in transform)
		{
			ts.gameObject.SetActive(false);
		}

		// The fade-out is not awaited, so Close starts while the screen clears.
		MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeOutOverEverything", FadeTextureParams.BlackDefault);
		
		Close(this, new PopupCompleteEventArgs(PopupReturnType.None, null));
	}

	public void UpdateButtons()
	{
		for(int i = 0; i < _allButtons.Length; i++)
		{
			_allButtons[i].UpdateAfterClick();
		}

		_totalHoneyDrops.text = MainApp.DataManager.PlayerStats.TotalHoneyDropsCount.ToString();
	}
}
