// Stand-in for the Google Play Games plug-in: configuration, activation as the Social platform,
// and a local user that can never sign in (no Play Games service exists here).
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public PlayGamesClientConfiguration Configuration { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform { Configuration = configuration };
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) InitializeInstance(new PlayGamesClientConfiguration());
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
        public bool authenticated { get { return false; } }
        public string userName { get { return ""; } }
        public string id { get { return "0"; } }
    }
}
