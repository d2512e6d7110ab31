/*
 * One store row for a buyable rune. Assigning StoreItem fills the labels. The buy and upgrade
 * buttons call the item's Buy or Upgrade and then ask the owning PopupStore to refresh every row.
 * UpdateAfterClick sets which buttons are usable and moves the upgrade indicator. Player arrays
 * are indexed by the rune type derived from the item's name.
 */
using static Enumerators;
using UnityEngine;

public class StorePopupItemBehaviour : MonoBehaviour
{
	[SerializeField]
	private UILabel _itemNameLabel;
	[SerializeField]
	private UILabel _explanationLabel;
	[SerializeField]
	private UILabel _buyPriceLabel;
	[SerializeField]
	private UILabel _upgradePriceLabel;
	[SerializeField]
	private UILabel _runeCount;
	[SerializeField]
	private UISprite _icon;

	[SerializeField]
	private Transform _upgradeIndicator;

	[SerializeField]
	private ButtonCallback _buyButtonCallback;
	[SerializeField]
	private ButtonCallback _upgradeButtonCallback;
	
	private StoreItem _storeItem;
	public StoreItem StoreItem
	{
		get{return _storeItem;}
		set
		{
			_storeItem = value;

			_itemNameLabel.text = _storeItem.Name;
			_explanationLabel.text = _storeItem.Description;
			_buyPriceLabel.text = _storeItem.Price.ToString();
			// The price shown is the upgrade price at the player's current upgrade index for this
			// rune.
			_upgradePriceLabel.text = _storeItem.UpgradePrices[MainApp.DataManager.PlayerStats.BuyableRunesUpgradeIndexes[(int)StoreItems.NameToRuneType(_storeItem.Name)]].ToString();
			_icon.spriteName = StoreItems.NameToRuneType(_storeItem.Name).ToString();
			_runeCount.text = MainApp.DataManager.PlayerStats.BuyableRunesCount[(int)StoreItems.NameToRuneType(_storeItem.Name)].ToString();
		}
	}

	public PopupStore PopupStore;

	float _indicatorLeftLimitX = -225;
	float _indicatorRightLimitX = 300;

	void Awake()
	{
		// Both buttons share one handler, which tells them apart by sender.
		_buyButtonCallback.OnClickFeed += OnClick;
		_upgradeButtonCallback.OnClickFeed += OnClick;
	}

	private void OnClick(ButtonCallback sender)
	{
		if(sender == _buyButtonCallback)
		{
			StoreItem.Buy();

			_runeCount.text = MainApp.DataManager.PlayerStats.BuyableRunesCount[(int)StoreItems.NameToRuneType(_storeItem.Name)].ToString();

		}
		else
		{
			StoreItem.Upgrade();
		}

		// Spending drops changes what every row can afford, so all rows are refreshed, not just
		// this one.
		PopupStore.UpdateButtons();
	}

	public void UpdateAfterClick()
	{
		_buyButtonCallback.enabled = StoreItem.Price <= MainApp.DataManager.PlayerStats.TotalHoneyDropsCount;
		_buyButtonCallback.label.color = StoreItem.Price <= MainApp.DataManager.PlayerStats.TotalHoneyDropsCount ? Color.white : Color.red;

		// The last upgrade index is the maximum: with four prices, index 3 hides the upgrade
		// button.
		bool upgradeEnabled = MainApp.DataManager.PlayerStats.BuyableRunesUpgradeIndexes[(int)StoreItems.NameToRuneType(StoreItem.Name)] < _storeItem.UpgradePrices.Length - 1;

		if(upgradeEnabled)
		{
			upgradeEnabled = StoreItem.UpgradePrices[MainApp.DataManager.PlayerStats.BuyableRunesUpgradeIndexes[(int)StoreItems.NameToRuneType(StoreItem.Name)]] <= MainApp.DataManager.PlayerStats.TotalHoneyDropsCount;
				
			_upgradeButtonCallback.enabled = upgradeEnabled;
			_upgradeButtonCallback.label.color = upgradeEnabled ? Color.white : Color.red;

		}
		else 
		{
			_upgradeButtonCallback.gameObject.SetActive(upgradeEnabled);
		}

		UpdateUpgradeIndicator();
	}

	private void UpdateUpgradeIndicator()
	{
		// Spreads the levels evenly over 525 units: four prices give 175 per level, so index 2
		// sits at -225 + 350 = 125.
		float upgradeLevelInterval = (_indicatorRightLimitX - _indicatorLeftLimitX) / (_storeItem.UpgradePrices.Length - 1);
		float x = _indicatorLeftLimitX + upgradeLevelInterval * MainApp.DataManager.PlayerStats.BuyableRunesUpgradeIndexes[(int)StoreItems.NameToRuneType(StoreItem.Name)];

		Vector3 indicatorLocalPosition = _upgradeIndicator.localPosition;
		indicatorLocalPosition.x = x;
		_upgradeIndicator.localPosition = indicatorLocalPosition;

		_upgradePriceLabel.text = _storeItem.UpgradePrices[MainApp.DataManager.PlayerStats.BuyableRunesUpgradeIndexes[(int)StoreItems.NameToRuneType(_storeItem.Name)]].ToString();
	}
}
