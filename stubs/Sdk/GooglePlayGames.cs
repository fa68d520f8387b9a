// Stand-in for Google Play Games: Activate makes the platform the active Social platform; Authenticate signs in on the call and answers true. The multiplayer and saved-state types are empty: the game only names them in delegate and interface signatures.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        bool authenticated;

        PlayGamesPlatform() { }

        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Play Games: signed in");
            callback?.Invoke(true);
        }

        public bool IsAuthenticated() => authenticated;
    }
}

namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }

    public class TurnBasedMatch { }
}
