// Stand-in for Unity's Social API (UnityEngine.SocialPlatforms with its Impl and GameCenter parts):
// Social forwards to Social.Active, by default a platform with no service behind it, so its local
// user is never signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        public UserProfile(string name, string id)
        {
            userName = name;
            this.id = id;
        }

        public string userName { get; protected set; }
        public string id { get; protected set; }
    }

    public class LocalUser : UserProfile, ILocalUser
    {
        public LocalUser()
            : base(string.Empty, "0")
        {
        }

        public bool authenticated { get; protected set; }

        public virtual void Authenticate(Action<bool> callback)
        {
            // Every sign-in fails at once here. In Unity this LocalUser hands the request to the
            // active social platform.
            callback(false);
        }
    }

    public class Score : IScore
    {
        public Score(string userID, long value)
        {
            this.userID = userID;
            this.value = value;
        }

        public string userID { get; private set; }
        public long value { get; private set; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    using UnityEngine.SocialPlatforms.Impl;

    /// <summary>
    /// The platform Social starts with: there is no Game Center here, so every request fails.
    /// </summary>
    public class GameCenterPlatform : ISocialPlatform
    {
        readonly LocalUser mUser = new LocalUser();

        public ILocalUser localUser
        {
            get { return mUser; }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
        public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback(new IUserProfile[0]); }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform sActive;

        public static ISocialPlatform Active
        {
            get { return sActive ?? (sActive = new SocialPlatforms.GameCenter.GameCenterPlatform()); }
            set { sActive = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
    }
}
