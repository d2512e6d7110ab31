/*
 * A store entry that spends the player's honey drops. Buy adds one rune when the current price is
 * affordable, and Upgrade raises the rune's level by paying that level's entry in UpgradePrices.
 * Both find the player's counters by turning Name into the rune type's index.
 */
using System;

public class StoreItem
{
    public string Name;
    public string Description;
    public int[] UpgradePrices;

    private Func<int> _price;

    public StoreItem(string name, string description, Func<int> price, int[] upgradePrices)
    {
        Name = name;
        Description = description;
        _price = price;
        UpgradePrices = upgradePrices;
    }

    public int Price
    {
        get { return _price(); }
    }

    public void Buy()
    {
        PlayerData stats = MainApp.DataManager.PlayerStats;

        if (stats.TotalHoneyDropsCount < Price)
        {
            return;
        }

        stats.TotalHoneyDropsCount -= Price;
        stats.BuyableRunesCount[(int)StoreItems.NameToRuneType(Name)]++;
    }

    public void Upgrade()
    {
        PlayerData stats = MainApp.DataManager.PlayerStats;
        int runeIndex = (int)StoreItems.NameToRuneType(Name);
        int level = stats.BuyableRunesUpgradeIndexes[runeIndex];

        // With five prices, levels 0 to 3 are raised for 100 to 400; at level 4 the method returns
        // without charging.
        if (level >= UpgradePrices.Length - 1 || stats.TotalHoneyDropsCount < UpgradePrices[level])
        {
            return;
        }

        stats.TotalHoneyDropsCount -= UpgradePrices[level];
        stats.BuyableRunesUpgradeIndexes[runeIndex]++;
    }
}
