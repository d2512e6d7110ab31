/*
 * Holds one store entry for each of six rune types, built by Init. Lookups throw before Init
 * because the dictionary is still null, and a type without an entry throws KeyNotFoundException.
 */
using System.Collections.Generic;

public static class StoreConfig
{
    private static Dictionary<Enumerators.BuyableRuneType, StoreItem> _storeItems;

    // Prices are read from RunnerConfig when asked: the config file is parsed after Init.
    // One upgrade price for each level that RunesUpgradeValues holds for the rune.
    public static void Init()
    {
        // Each Name must match its rune type's enum name once spaces are removed, e.g. "Honey Pot
        // Rune" gives HoneyPotRune, because StoreItem finds the player's counters by parsing the
        // name.
        _storeItems = new Dictionary<Enumerators.BuyableRuneType, StoreItem>();
        // The fire rune has six upgrade prices and the others five; Upgrade stops one short of the
        // array's end, so this allows five paid upgrades and the others four.
        _storeItems.Add(Enumerators.BuyableRuneType.FireRune, new StoreItem("Fire Rune", "Fireballs that burn the obstacles", () => RunnerConfig.FireBallRuneCost, new int[] { 100, 200, 300, 400, 500, 600 }));
        _storeItems.Add(Enumerators.BuyableRuneType.CandleRune, new StoreItem("Candle Rune", "A light that clears the road", () => RunnerConfig.CandleRuneCost, new int[] { 100, 200, 300, 400, 500 }));
        _storeItems.Add(Enumerators.BuyableRuneType.CloudRune, new StoreItem("Cloud Rune", "A cloud that keeps you safe", () => RunnerConfig.CloudRuneCost, new int[] { 100, 200, 300, 400, 500 }));
        // The honey pot rune's price comes from CandyPackRuneCost.
        _storeItems.Add(Enumerators.BuyableRuneType.HoneyPotRune, new StoreItem("Honey Pot Rune", "A pot full of honey drops", () => RunnerConfig.CandyPackRuneCost, new int[] { 100, 200, 300, 400, 500 }));
        _storeItems.Add(Enumerators.BuyableRuneType.MagnetRune, new StoreItem("Magnet Rune", "Draws the honey drops to you", () => RunnerConfig.MagnetRuneCost, new int[] { 100, 200, 300, 400, 500 }));
        _storeItems.Add(Enumerators.BuyableRuneType.WingsRune, new StoreItem("Wings Rune", "Wings that carry you faster", () => RunnerConfig.WingsRuneCost, new int[] { 100, 200, 300, 400, 500 }));
    }

    public static StoreItem GetStoreItemByRuneType(Enumerators.BuyableRuneType runeType)
    {
        return _storeItems[runeType];
    }
}
