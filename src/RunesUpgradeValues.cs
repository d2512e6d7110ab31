/*
 * Keeps a fixed table of upgrade values for each buyable rune and returns the entry picked by the
 * player's stored upgrade index for that rune. The static constructor fills the tables once,
 * before the first lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RunesUpgradeValues
{
    private static Dictionary<Enumerators.BuyableRuneType, float[]> _runesUpdateInfo;

    static RunesUpgradeValues()
    {
        _runesUpdateInfo = new Dictionary<Enumerators.BuyableRuneType, float[]>();
        _runesUpdateInfo.Add(Enumerators.BuyableRuneType.CandleRune, new float[] { 10f, 12f, 14f, 16f, 18f });
        _runesUpdateInfo.Add(Enumerators.BuyableRuneType.CloudRune, new float[] { 5f, 6f, 7f, 8f, 10f });
        _runesUpdateInfo.Add(Enumerators.BuyableRuneType.FireRune, new float[] { 1f, 2f, 3f, 4f, 5f, 6f });
        _runesUpdateInfo.Add(Enumerators.BuyableRuneType.HoneyPotRune, new float[] { 25f, 30f, 35f, 40f, 45f });
        _runesUpdateInfo.Add(Enumerators.BuyableRuneType.MagnetRune, new float[] { 5f, 6f, 7f, 8f, 10f });
        _runesUpdateInfo.Add(Enumerators.BuyableRuneType.WingsRune, new float[] { 5f, 6f, 7f, 8f, 10f });
    }

    public static float GetCurrentRuneValue(Enumerators.BuyableRuneType runeType)
    {
        // The index is read from BuyableRunesUpgradeIndexes at the rune enum's integer value, so
        // CandleRune at index 2 yields 14. FireRune has six levels and the others five, so a
        // larger index throws, and a type with no table entry throws KeyNotFoundException.
        return _runesUpdateInfo[runeType][MainApp.DataManager.PlayerStats.BuyableRunesUpgradeIndexes[(int)runeType]];
    }
}
