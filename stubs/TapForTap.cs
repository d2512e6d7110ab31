// Stand-in for the TapForTap ads plug-in: each call is logged and no ad is shown.
using UnityEngine;

public enum TapForTapVerticalAlignment { TOP, CENTER, BOTTOM }
public enum TapForTapHorizontalAlignment { LEFT, CENTER, RIGHT }

public static class TapForTap
{
    public static void initialize(string apiKey) { Debug.Log("TapForTap.initialize"); }
    public static void PrepareInterstitial() { Debug.Log("TapForTap.PrepareInterstitial"); }
    public static void ShowInterstitial() { Debug.Log("TapForTap.ShowInterstitial: no ad shown"); }
    public static void CreateAdView(TapForTapVerticalAlignment vertical, TapForTapHorizontalAlignment horizontal) { Debug.Log("TapForTap.CreateAdView: no ad shown"); }
    public static void RemoveAdView() { Debug.Log("TapForTap.RemoveAdView"); }
}
