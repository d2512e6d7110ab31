// Stand-in for the Facebook SDK for Unity: a sign-in service that can't be reached here. Nobody is ever
// logged in; Login answers its callback with a result that says the login was refused; each call is logged.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate(FBResult result);

    public class FBResult
    {
        public FBResult(string text, string error)
        {
            Text = text;
            Error = error;
        }

        public string Text { get; private set; }
        public string Error { get; private set; }
    }

    public static class FB
    {
        public static string AppId { get { return ""; } }
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete)
        {
            Debug.Log("FB.Init");
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void Login(string scope, FacebookDelegate callback)
        {
            Debug.Log("FB.Login(" + scope + "): refused, no Facebook here");
            if (callback != null)
                callback(new FBResult("{\"is_logged_in\":false}", "Login refused: Facebook can't be reached"));
        }

        public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
            string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
        {
            Debug.Log("FB.Feed: refused, not logged in");
            if (callback != null)
                callback(new FBResult("", "Not logged in"));
        }
    }
}
