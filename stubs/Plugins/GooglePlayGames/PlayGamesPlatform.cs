// Stand-in for the Play Games plugin (GooglePlayGames, .BasicApi, .BasicApi.SavedGame): the service
// is kept in memory while the program runs. Sign-in succeeds as the machine's user; only a test sets
// RefuseSignIn.
namespace GooglePlayGames
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GooglePlayGames.BasicApi;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;
    using UnityEngine.SocialPlatforms.Impl;

    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>
        /// Makes the next sign-ins fail, to try that branch.
        /// </summary>
        public static bool RefuseSignIn;

        static readonly PlayGamesPlatform sInstance = new PlayGamesPlatform();

        readonly PlayGamesLocalUser mUser = new PlayGamesLocalUser();
        readonly Dictionary<string, Dictionary<string, long>> mBoards = new Dictionary<string, Dictionary<string, long>>();
        readonly Dictionary<string, string> mPlayerNames = new Dictionary<string, string>();
        readonly List<string> mUnlocked = new List<string>();

        public static PlayGamesPlatform Instance
        {
            get { return sInstance; }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = sInstance;
            return sInstance;
        }

        public ILocalUser localUser
        {
            get { return mUser; }
        }

        public void SignOut()
        {
            mUser.SignOut();
            Debug.Log("Play Games: signed out");
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool done = mUser.authenticated;
            // Only a progress of 100 or more does anything here; the real plugin also reveals a
            // hidden achievement when progress is 0 and turns other values into steps of an
            // incremental achievement.
            if (done && progress >= 100.0)
            {
                mUnlocked.Remove(achievementID);
                mUnlocked.Add(achievementID);
                Debug.Log("Play Games: achievement unlocked " + achievementID);
            }
            if (callback != null)
            {
                callback(done);
            }
        }

        /// <summary>
        /// Keeps the player's best score on the board.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool done = mUser.authenticated;
            if (done)
            {
                Dictionary<string, long> scores;
                if (!mBoards.TryGetValue(board, out scores))
                {
                    scores = mBoards[board] = new Dictionary<string, long>();
                }
                long best;
                // The higher score is always kept, whatever the board; real Play Games
                // leaderboards can also be set to rank lower scores first.
                scores[mUser.id] = scores.TryGetValue(mUser.id, out best) && best > score ? best : score;
                mPlayerNames[mUser.id] = mUser.userName;
                Debug.Log("Play Games: score " + score + " reported to " + board);
            }
            if (callback != null)
            {
                callback(done);
            }
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Play Games achievements: " + (mUnlocked.Count == 0 ? "none unlocked" : string.Join(", ", mUnlocked)));
        }

        public void ShowLeaderboardUI()
        {
            if (mBoards.Count == 0)
            {
                Debug.Log("Play Games leaderboards: no scores yet");
            }
            foreach (var board in mBoards)
            {
                Debug.Log("Play Games leaderboard " + board.Key + ": " + string.Join(", ", TopRows(board.Key, 25).Select(s => mPlayerNames[s.userID] + " " + s.value)));
            }
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(userIDs.Where(mPlayerNames.ContainsKey).Select(id => (IUserProfile)new UserProfile(mPlayerNames[id], id)).ToArray());
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            // start, collection and timeSpan are ignored, so this always gives the top rows of all
            // scores; the real plugin uses them for player-centred, social and daily or weekly
            // lists.
            callback(new LeaderboardScoreData(mUser.authenticated, TopRows(leaderboardId, rowCount)));
        }

        IScore[] TopRows(string board, int rowCount)
        {
            Dictionary<string, long> scores;
            if (!mBoards.TryGetValue(board, out scores))
            {
                return new IScore[0];
            }
            return scores.OrderByDescending(s => s.Value).Take(rowCount).Select(s => (IScore)new Score(s.Key, s.Value)).ToArray();
        }
    }

    public class PlayGamesLocalUser : LocalUser
    {
        public override void Authenticate(Action<bool> callback)
        {
            authenticated = !PlayGamesPlatform.RefuseSignIn;
            if (authenticated)
            {
                userName = Environment.UserName;
                id = "player:" + userName;
                Debug.Log("Play Games: signed in as " + userName);
            }
            callback(authenticated);
        }

        internal void SignOut()
        {
            authenticated = false;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    using UnityEngine.SocialPlatforms;

    public enum LeaderboardStart
    {
        TopScores,
        PlayerCentered
    }

    public enum LeaderboardCollection
    {
        Public,
        Social
    }

    public enum LeaderboardTimeSpan
    {
        Daily,
        Weekly,
        AllTime
    }

    public class LeaderboardScoreData
    {
        public LeaderboardScoreData(bool valid, IScore[] scores)
        {
            Valid = valid;
            Scores = scores;
        }

        public bool Valid { get; private set; }
        public IScore[] Scores { get; private set; }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Saved games are not used by the game; the namespace is named by its scripts.
    /// </summary>
    public interface ISavedGameMetadata
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// The status an Android Result carries; nothing in the game reads one.
    /// </summary>
    public class Status
    {
    }
}
