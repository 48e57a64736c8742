/*
 * Wraps Unity's Social API, exposing the active platform and local user and guarding
 * authentication against overlapping requests.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class SocialUtility
{
    public static bool Available
    {
        // Only Android and iOS count here; Authenticate does not check this.
        get { return (Application.platform == RuntimePlatform.Android || RuntimePlatform.IPhonePlayer == Application.platform); }
    }

    public static bool Initialized { get; set; }
    public static ISocialPlatform SocialPlatform { get { return Social.Active; } }
    public static void InitSocialPlatform()
    {
        Initialized = true;
    }

    public static ILocalUser LocalUser { get { return Social.localUser; } }

    public static bool Authenticated { get { return LocalUser.authenticated; } }
    static bool mAuthenticating = false;

    public static void Authenticate(Action<bool, string> callback)
    {
        if (!Initialized)
        {
            InitSocialPlatform();
        }

        DoAuthenticate(callback);
    }

    static void DoAuthenticate(Action<bool, string> callback)
    {
        // A call made while a request is pending returns at once, and its callback is never
        // invoked; the flag clears only when the platform answers.
        if (mAuthenticating)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }
        mAuthenticating = true;

        LocalUser.Authenticate((bool succ, string msg) =>
        {
            mAuthenticating = false;
            callback(succ, msg );
        });
    }

    public static void Logout()
    {
    }
}
