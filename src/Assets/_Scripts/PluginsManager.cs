/*
 * Starts the third-party SDKs once and offers static helpers for ending the analytics session,
 * social login, score posting and ads. Init builds a private singleton whose constructor runs each
 * setup in turn. Init must run after MainApp.Instance is set, because one setup adds a component
 * to that object.
 */
using UnityEngine;
using Facebook;

public class PluginsManager
{
	private static PluginsManager _instance = null;
	
	private PluginsManager()
	{
		ChartBoostInit();
		FlurryInit();
		FaceBookInit();
		MatInit();
		TapForTapInit();
	}
	
	public static void Init()
	{
		if(_instance != null)
		{
			return;
		}
		
		_instance = new PluginsManager();
	} 
	
	private void ChartBoostInit()
	{
	}
	
	
	public static void ShowChartBoostInterstitial()
	{
		if(_instance == null)
		{
			Debug.LogError("Plugin Manager is null!");
			return;
		}
	}
	
	private void OnFailLoadChartBoostInterstitial(string location)
	{
		Debug.Log("Failed to load chartboost");
	}
		
	private const string FLURRY_ID = "FLURRY_API_KEY";
	
	private void FlurryInit()
	{
		FlurryAgent.Instance.onStartSession(FLURRY_ID);		
	}
	
	public static void FlurryEndOfSession()
	{
		FlurryAgent.Instance.onEndSession();
	}
	
	private void FaceBookInit()
	{
		FB.Init(OnFaceBookInit);
	}
	
	public void OnFaceBookInit()
	{
		Debug.Log("OnFaceBookInit");
	}
	
	/// <summary>
	/// When not logged in, this requests login; with andFeed, the callback posts the score only if
	/// login succeeded. When already logged in, it posts at once with andFeed and otherwise does
	/// nothing.
	/// </summary>
	public static void FaceBookLogin(bool andFeed)
	{
		if(!FB.IsLoggedIn)
		{
			if(andFeed)
			{
				FB.Login("email,publish_actions", OnFaceBookLoginWithFeed);			
			}
			else
			{
				FB.Login("email,publish_actions", OnFacebookLogin);			
			}	
		}
		else if(andFeed)
		{
			FaceBookFeed();
		}
	}
	
	public static void OnFacebookLogin(FBResult result)
	{
		Debug.Log("OnFaceBookLogin " + result.Text);
	}
	
	public static void OnFaceBookLoginWithFeed(FBResult result)
	{
		if(FB.IsLoggedIn)
		{
			FaceBookFeed();
		}
	}
	
	public static bool IsLoggedToFaceBook()
	{
		Debug.Log("Facebook login is " + FB.IsLoggedIn);
		
		return FB.IsLoggedIn;
	}
	

	public static void FaceBookFeed()
	{
		// Reads the best run from MainApp.DataManager, so that manager must already exist.
		string _desc = "My max score is " + MainApp.DataManager.PlayerStats.MaxHoneyDropsForOneRun + " meters!";
		
			string link = "https://www.facebook.com/apps/application.php?id=" + FB.AppId;  
			
			FB.Feed(string.Empty,
			        link,
			        "Dear Mummy", 
			        _desc, string.Empty,
			        string.Empty,
			        string.Empty,
			        string.Empty,
			        string.Empty,
			        string.Empty,
			        null,
			        OnFaceBookFeed);
	}
	
	public static void OnFaceBookFeed(FBResult res)
	{
		Debug.Log("OnFaceBookFeed" + res.Text);
	}
	
	private void MatInit()
	{
		MainApp.Instance.gameObject.AddComponent<MAT>();
	}
	
	
	
	private void TapForTapInit()
	{
		// The interstitial is prepared up front so that TapForTapShowAdBlock can show it later.
		TapForTap.initialize("TAPFORTAP_API_KEY");
		TapForTap.PrepareInterstitial();
	}
	
	public static void TapForTapShowAdBlock()
	{
		TapForTap.ShowInterstitial();
	}
	
	public static void TapForTapShowAd()
	{
		TapForTap.CreateAdView(TapForTapVerticalAlignment.BOTTOM, TapForTapHorizontalAlignment.CENTER);
	}
	
	public static void TapForTapRemoveAd()
	{
		TapForTap.RemoveAdView();
	}
}
