/*
 * Turns a store name into its rune type by removing spaces and parsing the enum with case counted;
 * a name with no matching member throws.
 */
using System;

public static class StoreItems
{
    // "Fire Rune" -> BuyableRuneType.FireRune
    public static Enumerators.BuyableRuneType NameToRuneType(string name)
    {
        return (Enumerators.BuyableRuneType)Enum.Parse(typeof(Enumerators.BuyableRuneType), name.Replace(" ", ""));
    }
}
