// Stand-in for the Flurry analytics plug-in: each call is logged, nothing is sent.
using UnityEngine;

public class FlurryAgent
{
    static readonly FlurryAgent instance = new FlurryAgent();
    public static FlurryAgent Instance { get { return instance; } }

    public void onStartSession(string apiKey) { Debug.Log("FlurryAgent.onStartSession"); }
    public void onEndSession() { Debug.Log("FlurryAgent.onEndSession"); }
}
