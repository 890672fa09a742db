// Stand-in for the Play Games sign-in service (GooglePlayGames): no server is asked; signing in
// signs the local player in.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser
    {
        public bool authenticated { get; internal set; }
    }

    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance { get { return instance; } }

        public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();

        internal static void Reset()
        {
            instance = new PlayGamesPlatform();
        }

        public void Authenticate(Action<SignInStatus> callback)
        {
            localUser.authenticated = true;
            callback(SignInStatus.Success);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum SignInStatus { Success, Canceled, InternalError }
}
