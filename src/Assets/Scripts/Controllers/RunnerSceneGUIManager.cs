/*
 * Builds and drives the runner scene's on-screen HUD: it creates the GUI prefab under the GUI
 * camera, finds its panels by name, and keeps them in step with RunnerConfig and the saved
 * PlayerStats. Fireball buttons mirror RunnerConfig.CurrentFireBallCount, and clicking one shoots
 * through the player manager and redraws the row. Rune widgets sit in one vertical column, buyable
 * runes first and then pickable timer runes, and updateAllRunesGUIPositions restacks the column
 * after every add or remove. Clicking a buyable rune spends one saved charge, notifies the player
 * manager, and for most types adds a matching pickable rune. The countdown coroutine ends by
 * sliding the rune column on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RunnerSceneGUIManager {

    /// <summary>
    /// Seconds each fireball-panel slide takes; the panel moves between the two positions below,
    /// which differ only in x (-420 off screen, 0 on screen).
    /// </summary>
    private const float TweenTime              = 0.4f;
    private float       _tweenTime             = TweenTime;
    private Vector3     _fireBallPosOutOfScreen = new Vector3(-420, 450, 0);
    private Vector3     _fireBallPosOnScreen    = new Vector3(0, 450, 0);

    private GameObject                             _allGUI;
    private RunnerPlayerManager                    _playerManager;
    private Transform                              _fireBallsContainer;
    private GameObject[]                           _fireBalls;
    private Dictionary<Enumerators.BonusType,      PickableRuneGUI> _pickableRunes;
    private Dictionary<Enumerators.BuyableRuneType,BuyableRuneGUI>  _buyableRunes;
    private GameObject                             _pickableRune;
    private GameObject                             _buyableRune;
    private Transform                              _runesParent;
    private HoneyDropsProgressBar                  _honeyProgressBar;
    private UILabel                                _distanceText;
    private UILabel                                _hdCollectedText;
    private UILabel                                _countDownText;
    private float                                  _distanceOfRun;
    /// <summary>
    /// Vertical gap between rune slots, so slot n sits at local y = -300 * n, at x = -150 when on
    /// screen.
    /// </summary>
    private float                                  _runeInterval    = 300;
    private float                                  _runeXPosOnScreen = -150;
    private float                                  _runeXPosOutOfScreen = 150;
    /// <summary>
    /// Set while distancePanelShow runs so that repeated ShowDistance calls don't start overlapping
    /// slide coroutines; the coroutine clears it at its end.
    /// </summary>
    private bool                                   _distancePanelMoving = false;
    private GameObject                             _distancePanel;



    public RunnerSceneGUIManager(RunnerPlayerManager rpm)
    {
        _playerManager = rpm;

        // The HUD root is parented to the global GUI camera, and DeInit destroys this root.
        _allGUI = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("RunnerGUI", Enumerators.RunnerPrefabType.Other),
                                        Vector3.zero,
                                        MainApp.Instance.GlobalGUIManager.GUICamera.transform,
                                	    default(Vector3));
        // The lookups by name below expect these objects to exist in the scene once the HUD prefab
        // has been created.
        _fireBallsContainer = GameObject.Find("FireBallsPanel").transform;
        _runesParent = GameObject.Find("RunesPanel").transform;
        _buyableRune = _runesParent.Find("BuyableRune").gameObject;
        _pickableRune = _runesParent.Find("PickableRune").gameObject;

        // One slot per child of FireBallsPanel, in child order; updateFireballsRoutine shows the
        // first CurrentFireBallCount of them.
        _fireBalls = new GameObject[_fireBallsContainer.childCount];
        _buyableRunes = new Dictionary<Enumerators.BuyableRuneType, BuyableRuneGUI>();
        _pickableRunes = new Dictionary<Enumerators.BonusType, PickableRuneGUI>();

        for (int i = 0; i < _fireBalls.Length; i++) {
            _fireBalls[i] = _fireBallsContainer.GetChild(i).gameObject;
            ButtonCallback bc = _fireBalls[i].GetComponent<ButtonCallback>();
            // Every fireball button shares one handler, so it doesn't matter which one is clicked;
            // each click spends one fireball.
            bc.OnClickFeed += this._useFireBallHandler;
        }

        _distancePanel = GameObject.Find("DistancePanel");
        _distanceText = GameObject.Find("DistanceText").GetComponent<UILabel>();
        _distanceText.overflowMethod                  = UILabel.Overflow.ResizeFreely;
        _hdCollectedText = GameObject.Find("HoneyDropsText").GetComponent<UILabel>();
        _hdCollectedText.overflowMethod               = UILabel.Overflow.ResizeFreely;
        _countDownText = GameObject.Find("CountDown").GetComponent<UILabel>();
        _countDownText.overflowMethod                 = UILabel.Overflow.ResizeFreely;

        _honeyProgressBar = new HoneyDropsProgressBar(GameObject.Find("HoneyLiquid").GetComponent<UISprite>(), _hdCollectedText, GameObject.Find("HoneyTopLine").transform, GameObject.Find("CircleItems").transform);

        // Syncs the fireball row with the current count and creates a widget for each owned
        // buyable rune, so the HUD matches saved state from the start.
        this.UpdateFireballs();
        this.SetBuyableRunesByPlayerSave();
    }


	public void SetHoneyDropsCount(int val){
		// The progress bar takes the count and updates its own display.
		this._honeyProgressBar.Count = val;
	}

	public void ShowDistance(int val){
        // The text comes from RunnerConfig.CurrentDistance cast to int, so 123.7 shows as "123 m".
        this._distanceText.text = (int)RunnerConfig.CurrentDistance + " m";

        // The label text updates on every call, but the panel slides in only when no show cycle is
        // running.
        if (!_distancePanelMoving) {
            MainApp.Instance.StartCoroutine(distancePanelShow());
            _distancePanelMoving = true;
        }
	}

    /// <summary>
    /// Slides the panel to y 0 over 1 s and waits 3 s from the start of that move, so it rests
    /// about 2 s. It then slides back up to y 420 over 1 s and clears the flag once that move ends,
    /// about 4 s in all.
    /// </summary>
    private IEnumerator distancePanelShow() {
        iTween.MoveTo(_distancePanel, iTween.Hash("islocal", true, "y", 0, "time", 1f));
        yield return new WaitForSeconds(3f);
        iTween.MoveTo(_distancePanel, iTween.Hash("islocal", true, "y", 420, "time", 1f));
        yield return new WaitForSeconds(1f);
        _distancePanelMoving = false;
    }

    public void UpdateBuyableRunes()
    {
        // Re-reads saved counts: creates widgets for newly owned types and refreshes the labels of
        // existing ones, then restacks the column.
        this.SetBuyableRunesByPlayerSave();

        this.updateAllRunesGUIPositions();
    }

    /// <summary>
    /// Shows/hide GUI.
    /// </summary>
    /// <param name="flag">If set to <c>true</c> flag.</param>
    public void ShowAllGUI(bool flag)
    {
        this._allGUI.SetActive(flag);
    }


    /// <summary>
    /// Starts the countdown.
    /// </summary>
    public void CountDown()
    {
        // The coroutine runs on MainApp.Instance because this class is not a MonoBehaviour and
        // can't start coroutines itself.
        MainApp.Instance.StartCoroutine(this.countdown());
    }

    /// <summary>
    /// Countdown coroutine.
    /// </summary>
    /// <returns>The countdown.</returns>
    private IEnumerator countdown()
    {
        // Shows 3, 2, 1 for 0.5 s each, so "RUN" appears 1.5 s after the start and holds for 1 s.
        // The text is then cleared and the rune column is slid on screen, 2.5 s in all.
        MainApp.SoundManager.PlaySound(Enumerators.SoundCode.Countdown, 1f);
        int i = 3;
        while(i > 0)
        {
            this._countDownText.text = i.ToString();
            yield return new WaitForSeconds(0.5f);
            i--;
        }
        this._countDownText.text = "RUN";
        yield return new WaitForSeconds(1f);
        this.HideCountDownText();
        this.ShowAllRunes(true);
    }



    /// <summary>
    /// Updates the honey progress.
    /// </summary>
    public void UpdateHoneyProgress()
    {
        // The progress bar does this work itself.
        this._honeyProgressBar.OnHigherRebornPrice();
    }

    /// <summary>
    /// Hides the count down text.
    /// </summary>
    public void HideCountDownText()
    {
        this._countDownText.text = string.Empty;
    }

    public void DeInit()
    {
        // Destroying the root also destroys every child object in its hierarchy.
        GameObject.Destroy(this._allGUI);
    }


    #region Fireballs

    /// <summary>
    /// Uses the fireball.
    /// </summary>
    /// <param name="sender">Sender.</param>
    private void _useFireBallHandler(ButtonCallback sender)
    {
        // Clicks are ignored while any popup is open.
        if (MainApp.PopupManager.HasAnyPopup()) return;

		// The player manager decides whether a shot is allowed. Only then is the action set and
		// one fireball spent; the count is clamped at 0 and the row redrawn.
		if (this._playerManager.CanShootFireBall())
        {
            this._playerManager.SetPlayerAction(Enumerators.PlayerAction.ShootFireBall);
			RunnerConfig.CurrentFireBallCount--;
            if (RunnerConfig.CurrentFireBallCount < 0) RunnerConfig.CurrentFireBallCount = 0;
            this.UpdateFireballs();
		}
    }

    /// <summary>
    /// Updates the fireballs.
    /// </summary>
    public void UpdateFireballs()
    {
        // Removes any iTween still running on the container, so the new slide-out doesn't compete
        // with an earlier slide.
        iTween previous = this._fireBallsContainer.GetComponent<iTween>();
        if (previous != null) GameObject.Destroy(previous);

        MainApp.Instance.StartExternalCoroutine(this.updateFireballsRoutine(), 0);
    }

    /// <summary>
    /// Updates the fireballs routine.
    /// </summary>
    /// <returns>The fireballs routine.</returns>
    private IEnumerator updateFireballsRoutine()
    {
        // Slides the row off screen, waits for the move to finish, and only then changes which
        // balls are visible, so the change is hidden. For example, with 5 children and a count of
        // 2, children 0 and 1 are shown and 2 to 4 hidden. A count above the child count shows
        // them all.
        iTween.MoveTo(this._fireBallsContainer.gameObject, iTween.Hash("position", this._fireBallPosOutOfScreen, "islocal", true, "time", this._tweenTime));
        yield return new WaitForSeconds(this._tweenTime);
        for(int i = 0; i < this._fireBalls.Length; i++)
        {
            this._fireBalls[i].SetActive(i < RunnerConfig.CurrentFireBallCount ? true : false);
        }
        // Removes the finished slide-out tween before starting the slide back in.
        iTween tween = this._fireBallsContainer.GetComponent<iTween>();
        if (tween != null) GameObject.Destroy(tween);
        iTween.MoveTo(this._fireBallsContainer.gameObject, iTween.Hash("position", this._fireBallPosOnScreen, "islocal", true, "time", this._tweenTime));
    }

    #endregion

    #region Buyable runes

    /// <summary>
    /// Sets the buyable runes by player save.
    /// </summary>
    private void SetBuyableRunesByPlayerSave()
    {
        // The array index is cast to BuyableRuneType, so the order of BuyableRunesCount must
        // follow the enum values. Only types with a count above 0 get a widget.
        for(int i = 0; i < MainApp.DataManager.PlayerStats.BuyableRunesCount.Length; i++)
        {
            if (MainApp.DataManager.PlayerStats.BuyableRunesCount[i] > 0) this.AddBuyableRuneGUI((Enumerators.BuyableRuneType)i);
        }

        // Until the tutorial is completed the column starts hidden; the countdown coroutine shows
        // it.
        if (!MainApp.DataManager.PlayerStats.TutorialCompleted) this.ShowAllRunes(false);
    }

    /// <summary>
    /// Shows the all runes GUI.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowAllRunes(bool show)
    {
        // Moves the whole rune column between x 0 (shown) and x 400 (hidden) and keeps y and z.
        // The move is instant, with no tween.
        if (show) this._runesParent.localPosition = new Vector3(0, this._runesParent.localPosition.y, this._runesParent.localPosition.z);
        else this._runesParent.localPosition = new Vector3(400, this._runesParent.localPosition.y, this._runesParent.localPosition.z);
    }

    /// <summary>
    /// Adds the bonus rune.
    /// </summary>
    /// <param name="runeType">Rune type.</param>
    public void AddPickableRune(Enumerators.BonusType runeType)
    {
        // A new widget is created at the next free slot after all existing runes; for example,
        // with 2 buyable and 1 pickable rune it starts at y -900. Picking an existing type again
        // only calls Reset, which brings its fade back to full opacity.
        if (!this._pickableRunes.ContainsKey(runeType)) {
            this._pickableRunes.Add(runeType, new PickableRuneGUI(runeType, this._pickableRune, this._runesParent, (this._buyableRunes.Count + this._pickableRunes.Count) * this._runeInterval));
        }

        this._pickableRunes[runeType].Reset();

        this.updateAllRunesGUIPositions();
    }

    /// <summary>
    /// Removes the bonus rune.
    /// </summary>
    /// <param name="runeType">Rune type.</param>
    public void RemovePickableRune(Enumerators.BonusType runeType)
    {
        // Types with no widget are skipped, but the column is still restacked.
        if (this._pickableRunes.ContainsKey(runeType))
        {
            switch (runeType)
            {
                // MagnetRune, CloudRune and CandleRune all play MagnetDown, and WingsRune plays
                // WingsOff; any other type plays no sound.
                case Enumerators.BonusType.MagnetRune:
                    MainApp.SoundManager.PlaySound(Enumerators.SoundCode.MagnetDown, 1f);
                    break;

                case Enumerators.BonusType.CloudRune:
                    MainApp.SoundManager.PlaySound(Enumerators.SoundCode.MagnetDown, 1f);
                    break;

                case Enumerators.BonusType.CandleRune:
                    MainApp.SoundManager.PlaySound(Enumerators.SoundCode.MagnetDown, 1f);
                    break;

                case Enumerators.BonusType.WingsRune:
                    MainApp.SoundManager.PlaySound(Enumerators.SoundCode.WingsOff, 1f);
                    break;
                }
            
            // The widget is destroyed at once and dropped from the dictionary, so the restack
            // below closes the gap.
            this._pickableRunes[runeType].Disappear();
            this._pickableRunes.Remove(runeType);
        }

        this.updateAllRunesGUIPositions();
    }

    /// <summary>
    /// Adds the buyable rune GUI.
    /// </summary>
    /// <param name="runeType">Rune type.</param>
    public void AddBuyableRuneGUI(Enumerators.BuyableRuneType runeType)
    {
        // The widget and its click subscription are created only once per type. Repeat calls only
        // refresh the count label.
        if (!this._buyableRunes.ContainsKey(runeType)) {
            this._buyableRunes.Add(runeType, new BuyableRuneGUI(runeType, this._buyableRune, this._runesParent, this._buyableRunes.Count * this._runeInterval));

            // Count already includes the new entry here, so the first widget's tween targets y
            // -300. The restack at the end of this method then issues its own Appear toward the
            // slot it computes.
            Vector3 position = Vector3.down * this._buyableRunes.Count * this._runeInterval;
            position.x = this._runeXPosOnScreen;
            this._buyableRunes[runeType].Appear(position);
            this._buyableRunes[runeType].OnClickAction += this.onBuyableRuneClick;
        }

        // The label always shows the saved count, whether the widget is new or already existed.
        this._buyableRunes[runeType].SetCount(MainApp.DataManager.PlayerStats.BuyableRunesCount[(int)runeType]);

        this.updateAllRunesGUIPositions();
    }

    /// <summary>
    /// Updates the bonus rune.
    /// </summary>
    /// <param name="runeType">Rune type.</param>
    public void UpdatePickableRune(Enumerators.BonusType runeType, float val)
    {
        // Values for types with no widget are dropped.
        if(this._pickableRunes.ContainsKey(runeType))
        {
            this._pickableRunes[runeType].Update(val);
        }
    }

    /// <summary>
    /// Updates all runes GUI positions.
    /// </summary>
    private void updateAllRunesGUIPositions()
    {
        // The counter runs across both loops, so pickable runes continue below the buyable ones.
        // For example, with 2 buyable runes at y 0 and -300, the first pickable rune goes to y
        // -600, all at x -150. Order within each group follows dictionary enumeration, and a tween
        // starts only for widgets not already at their target.
        int count = 0;
        foreach(KeyValuePair<Enumerators.BuyableRuneType, BuyableRuneGUI> rune in this._buyableRunes)
        {
            Vector3 position = Vector3.zero + Vector3.down * this._runeInterval * count;
            position.x = this._runeXPosOnScreen;
            if (rune.Value.LocalPosition != position)
            {
                rune.Value.Appear(position);
            }
            count++;
        }
        foreach(KeyValuePair<Enumerators.BonusType, PickableRuneGUI> rune in this._pickableRunes)
        {
            Vector3 position = Vector3.zero + Vector3.down * this._runeInterval * count;
            position.x = this._runeXPosOnScreen;
            if (rune.Value.LocalPosition != position)
            {
                rune.Value.Appear(position);
            }
            count++;
        }
    }

    /// <summary>
    /// Handles a click on a buyable rune.
    /// </summary>
    /// <param name="sender">Sender.</param>
    private void onBuyableRuneClick(BuyableRuneGUI sender)
    {
        // Clicks are ignored while any popup is open.
        if (MainApp.PopupManager.HasAnyPopup()) return;

        // Decrements the saved count in place and shows the result. At 0 the widget slides out,
        // loses its click event and collider, and leaves the dictionary, so it can't be spent
        // again.
        int count = (MainApp.DataManager.PlayerStats.BuyableRunesCount[(int)sender.RuneType] -= 1);
        sender.SetCount(count);
        if (count < 1)
        {
            sender.Disappear();
            this._buyableRunes.Remove(sender.RuneType);
        }
        // The player manager applies the rune's effect; the switch below only adds sound and GUI.
        this._playerManager.OnBuyableRuneActivateByGUI(sender.RuneType);

        switch (sender.RuneType) {
            case Enumerators.BuyableRuneType.MagnetRune:
                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.MagnetUp, 1f);
                // Runes with a duration get a matching pickable widget that fades as
                // UpdatePickableRune reports progress. HoneyPotRune only plays a sound.
                this.AddPickableRune(Enumerators.BonusType.MagnetRune);
                break;

            case Enumerators.BuyableRuneType.FireRune:
                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.FireballUp, 1f);
                // The fireball count is refilled to the rune's current upgrade value, cast to int,
                // and the row is redrawn only when the count actually changes.
                if (RunnerConfig.CurrentFireBallCount != RunesUpgradeValues.GetCurrentRuneValue(Enumerators.BuyableRuneType.FireRune)) {
                    RunnerConfig.CurrentFireBallCount = (int)RunesUpgradeValues.GetCurrentRuneValue(Enumerators.BuyableRuneType.FireRune);
                    this.UpdateFireballs();
                }
                break;

            case Enumerators.BuyableRuneType.HoneyPotRune:
                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.CandyPackUp, 1f);
                break;

            case Enumerators.BuyableRuneType.CandleRune:
                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.CandleUp, 1f);
                this.AddPickableRune(Enumerators.BonusType.CandleRune);
                break;

            case Enumerators.BuyableRuneType.WingsRune:
                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.WingsUp, 1f);
                this.AddPickableRune(Enumerators.BonusType.WingsRune);
                break;

            case Enumerators.BuyableRuneType.CloudRune:
                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.CloudUp, 1f);
                this.AddPickableRune(Enumerators.BonusType.CloudRune);
                break;

            default:
                break;
        }

        this.updateAllRunesGUIPositions();
    }

    /// <summary>
    /// Destroys every pickable widget and then restacks, which leaves only the buyable runes in the
    /// column.
    /// </summary>
    public void RemoveAllPickedRunes(){
		foreach(KeyValuePair<Enumerators.BonusType, PickableRuneGUI> rune in this._pickableRunes) {
			rune.Value.Disappear();
		}
		this._pickableRunes.Clear();
		this.updateAllRunesGUIPositions ();
    }
    #endregion
}

/// <summary>
/// One timer-rune widget in the column, cloned from the template and parented to the rune panel,
/// with an icon sprite named after the BonusType value. Its sprite and icon fade out as the
/// reported value falls below 0.5.
/// </summary>
internal class PickableRuneGUI {

    private float     _tweenTime = 0.7f;
    private Color     _color;
    private UISprite  _sprite;
    private UISprite  _icon;
    private GameObject _gameObject;

    public PickableRuneGUI(Enumerators.BonusType runeType, GameObject obj, Transform parent, float y)
    {
        RuneType = runeType;
        this._gameObject = Utilites.CreateObject(obj, Vector3.zero, parent, default(Vector3));
        this._gameObject.transform.localScale = Vector3.one;
        // Starts at x 150, to the right of the on-screen x of -150, so the first Appear slides it
        // in from the side.
        this._gameObject.transform.localPosition = new Vector3(150, -y, 0);
        this._sprite = _gameObject.GetComponent<UISprite>();
        this._icon = this._gameObject.transform.FindChild("Icon").GetComponent<UISprite>();
        this._icon.spriteName = runeType.ToString();
        // Color is a struct, so this copies the sprite's tint. Red and blue are zeroed, and the
        // result is applied to both sprite and icon in Update and Reset.
        this._color = this._sprite.color;
        this._color.r = 0;
        this._color.b = 0;
    }

    /// <summary>
    /// Gets the type of the rune.
    /// </summary>
    /// <value>The type of the rune.</value>
    public Enumerators.BonusType RuneType { 
		get;
		private set; }

    /// <summary>
    /// Gets the local position.
    /// </summary>
    /// <value>The local position.</value>
    public Vector3 LocalPosition
    {
        get {
            return this._gameObject.transform.localPosition;
        }
    }

    /// <summary>
    /// Appear the specified position.
    /// </summary>
    /// <param name="position">Position.</param>
    public void Appear(Vector3 position)
    {
        iTween.MoveTo(this._gameObject, iTween.Hash("position", position, "islocal", true, "time", this._tweenTime));
    }

    /// <summary>
    /// Update the time the specified value.
    /// </summary>
    /// <param name="value">Value.</param>
    public void Update(float value)
    {
        // Above 0.5 the alpha is left as it is (1 after Reset). At or below 0.5, alpha = value /
        // 0.5, so 0.5 gives 1, 0.25 gives 0.5 and 0 gives 0.
        if (value <= 0.5)
        {
            this._color.a = value / 0.5f;
            this._sprite.color = this._color;
            this._icon.color = this._color;
        }
    }

    /// <summary>
    /// Reset.
    /// </summary>
    public void Reset()
    {
        // Restores full opacity while keeping the modified tint.
        this._color.a = 1;
        this._sprite.color = this._color;
        this._icon.color = this._color;
    }

    /// <summary>
    /// Disappear.
    /// </summary>
    public void Disappear()
    {
        // Removed immediately with no slide-out, unlike BuyableRuneGUI.Disappear.
        UnityEngine.GameObject.Destroy(this._gameObject);
    }
}

/// <summary>
/// Widget for one owned buyable rune, with an icon and a count label. It turns the button's click
/// into OnClickAction, which passes itself as the sender.
/// </summary>
internal class BuyableRuneGUI {

    public event OnBuyableRuneClickDelegate OnClickAction;

    private float _tweenTime = 0.7f;
    private ButtonCallback _callBackButton;
    private UILabel _count;
    private GameObject _gameObject;

    public BuyableRuneGUI(Enumerators.BuyableRuneType runeType, GameObject obj, Transform parent, float y)
    {
        RuneType = runeType;
        this._gameObject = Utilites.CreateObject(obj, Vector3.zero, parent, default(Vector3));
        this._gameObject.transform.localScale = Vector3.one;
        this._gameObject.transform.localPosition = new Vector3(150,-y, 0);
        UISprite img = this._gameObject.transform.FindChild("Icon").GetComponent<UISprite>();
        img.spriteName = runeType.ToString();
        // The count label must be the prefab's first child, and the icon is found by the name
        // "Icon".
        this._count = _gameObject.transform.GetChild(0).GetComponent<UILabel>();
        this._callBackButton = _gameObject.GetComponent<ButtonCallback>();
        this._callBackButton.OnClickFeed += onClick;
    }

    /// <summary>
    /// Gets the type of the rune.
    /// </summary>
    /// <value>The type of the rune.</value>
    public Enumerators.BuyableRuneType RuneType { get; private set; }

    /// <summary>
    /// Gets the local position.
    /// </summary>
    /// <value>The local position.</value>
    public Vector3 LocalPosition
    {
        get {
            return this._gameObject.transform.localPosition;
        }
    }

    /// <summary>
    /// Sets the count.
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetCount(int value)
    {
        this._count.text = value.ToString();
    }

    /// <summary>
    /// Appear the specified position.
    /// </summary>
    /// <param name="position">Position.</param>
    public void Appear(Vector3 position)
    {
        iTween.MoveTo(this._gameObject, iTween.Hash("position", position, "islocal", true, "time", this._tweenTime));
    }

    /// <summary>
    /// Disappear.
    /// </summary>
    public void Disappear()
    {
        // Disabling the collider stops clicks during the slide-out, and clearing the event drops
        // every subscriber, so a widget that is already leaving can't fire again.
        this._gameObject.collider.enabled = false;
        MainApp.Instance.StartCoroutine(this.destroy());
        OnClickAction = null;
    }

    /// <summary>
    /// Raises the click event.
    /// </summary>
    /// <param name="sender">Sender.</param>
    private void onClick(ButtonCallback sender)
    {
        if(this.OnClickAction != null) this.OnClickAction(this);
    }

    /// <summary>
    /// Destroy .
    /// </summary>
    private IEnumerator destroy()
    {
        // Slides 150 units right over the tween time and then destroys the object once that time
        // has passed.
        iTween.MoveTo(this._gameObject, iTween.Hash("position", this._gameObject.transform.localPosition + Vector3.right * 150, "islocal", true, "time", this._tweenTime));
        yield return new WaitForSeconds(this._tweenTime);
        UnityEngine.GameObject.Destroy(this._gameObject);
    }

    public delegate void OnBuyableRuneClickDelegate(BuyableRuneGUI sender);
}
