/*
 * Backs achievements and the leaderboard with Google Play Games through Unity's Social API, after
 * activating the Play Games platform in the constructor. Reporting, showing and loading all
 * require an authenticated local user; when there is none, the show methods start sign-in instead.
 * A successful sign-in stores the result through SettingsMan and triggers CacheTopPlayersInGame.
 * That method loads top scores, then resolves player names in a second asynchronous call before
 * refilling the list that ShowTopPlayersInGame and GetHiScores read.
 */
namespace MelteDex
{
    using System.Collections.Generic;
    using System.Linq;
    using GooglePlayGames;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.SavedGame;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    public class GoogleAchievements : IAchievement
    {
        /// <summary>
        /// True while an Authenticate request is pending, so repeated SignIn calls do not start a
        /// second request; the callback clears it.
        /// </summary>
        private bool mAuthenticating = false;
        private bool mActivated;
        private List<ScoreNameData> mLeaderBoardList = new List<ScoreNameData>();

        public GoogleAchievements()
        {
            // Activate makes Play Games the platform behind Social, which every Social call here
            // relies on.
            PlayGamesPlatform.Activate();
        }
        
        public void SignIn()
        {
            if (Social.localUser.authenticated || mAuthenticating)
            {
                return;
            }

            mAuthenticating = true;
            // The callback runs later: on success it saves the sign-in flag as true and
            // immediately fetches top players; on failure it saves false.
            Social.localUser.Authenticate((bool success) => 
            {
                mAuthenticating = false;

                if (success)
                {
                    SettingsMan.SaveGoogleSignIn(true);
                    CacheTopPlayersInGame();
                }
                else
                {
                    SettingsMan.SaveGoogleSignIn(false);
                }
            });
        }

        public void GiveAchievement(AchievementType achievementType)
        {
            if (Social.localUser.authenticated)
            {
                // Each type unlocks its achievement by reporting 100 percent progress, with no
                // completion callback; a type not listed in the switch is ignored.
                switch (achievementType)
                {
                    case AchievementType.FirstBlood:
                        Social.ReportProgress("ACHIEVEMENT_FIRST_BLOOD_ID", 100, null);
                        break;

                    case AchievementType.TryAgain:
                        Social.ReportProgress("ACHIEVEMENT_TRY_AGAIN_ID", 100, null);
                        break;

                    case AchievementType.SlowHand:
                        Social.ReportProgress("ACHIEVEMENT_SLOW_HAND_ID", 100, null);
                        break;

                    case AchievementType.Average:
                        Social.ReportProgress("ACHIEVEMENT_AVERAGE_ID", 100, null);
                        break;

                    case AchievementType.Stubborn:
                        Social.ReportProgress("ACHIEVEMENT_STUBBORN_ID", 100, null);
                        break;

                    case AchievementType.Talented:
                        Social.ReportProgress("ACHIEVEMENT_TALENTED_ID", 100, null);
                        break;

                    case AchievementType.ToughWarrior:
                        Social.ReportProgress("ACHIEVEMENT_TOUGH_WARRIOR_ID", 100, null);
                        break;

                    case AchievementType.Master:
                        Social.ReportProgress("ACHIEVEMENT_MASTER_ID", 100, null);
                        break;

                    case AchievementType.Undead:
                        Social.ReportProgress("ACHIEVEMENT_UNDEAD_ID", 100, null);
                        break;

                    case AchievementType.Flash:
                        Social.ReportProgress("ACHIEVEMENT_FLASH_ID", 100, null);
                        break;

                    case AchievementType.GodLike:
                        Social.ReportProgress("ACHIEVEMENT_GOD_LIKE_ID", 100, null);
                        break;
                }
            }
        }

        public void ShowAchievements()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                // Asking for the UI while signed out only starts sign-in; the UI is not opened
                // afterwards, so the player must ask again.
                SignIn();
            }
        }

        public void ShowHiscore()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                SignIn();
            }
        }

        public void CacheTopPlayersInGame()
        {
            if (!Social.localUser.authenticated)
            {
                return;
            }

            // Loads up to 25 all-time public top scores; null or invalid data leaves the current
            // list untouched.
            PlayGamesPlatform.Instance.LoadScores("LEADERBOARD_ID", LeaderboardStart.TopScores,
                25, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime,
                (LeaderboardScoreData data) =>
                {
                    if (data != null && data.Valid)
                    {
                        FillUserList(data);
                    }
                });
        }

        /// <summary>
        /// Draws one right-anchored TextMesh per cached entry at x 2.43 and y equal to minus the
        /// score over ten, e.g. 523 lands at y -52.3; returns false when the list is empty.
        /// </summary>
        public bool ShowTopPlayersInGame()
        {
            bool hasScores = false;

            for (int i = 0; i < mLeaderBoardList.Count; i++)
            {
                // Create new hiscore text.
                GameObject newScore = new GameObject("ScoreObj" + i);
                TextMesh tempScore = newScore.AddComponent<TextMesh>();
                tempScore.text = mLeaderBoardList[i].Name;
                tempScore.alignment = TextAlignment.Left;
                tempScore.fontStyle = FontStyle.Bold;
                tempScore.anchor = TextAnchor.MiddleRight;
                tempScore.characterSize = 0.1f;
                tempScore.fontSize = 16;

                // Set position.
                newScore.transform.position = new Vector3(2.43f, -mLeaderBoardList[i].Score / 10f, 0);

                hasScores = true;
            }

            return hasScores;
        }

        public void SubmitScore(int score)
        {
            // Only while signed in, the tenth-scaled integer is reported unchanged and without a
            // completion callback.
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(score, "LEADERBOARD_ID", null);
            }
        }

        public List<ScoreNameData> GetHiScores()
        {
            // Returns the live internal list, so callers see it cleared and refilled by later
            // FillUserList callbacks.
            return mLeaderBoardList;
        }

        /// <summary>
        /// Does nothing for this backend.
        /// </summary>
        public void UpdateAchievements()
        {
        }

        public string GetPlayerName()
        {
            string name = string.Empty;

            if (Social.localUser.authenticated)
            {
                name = Social.localUser.userName;
            }

            return name;
        }

        /// <summary>
        /// Takes two round trips because leaderboard entries carry only user IDs: names come from
        /// LoadUsers, and the list is cleared only once that call returns at least one profile.
        /// </summary>
        private void FillUserList(LeaderboardScoreData  data)
        {
            List<string> userIds = new List<string>();

            foreach (var score in data.Scores)
            {
                userIds.Add(score.userID);
            }

            Social.LoadUsers(userIds.ToArray(),
                (IUserProfile[] users) =>
                {
                    if (users != null && users.Length > 0)
                    {
                        mLeaderBoardList.Clear();
                        
                        foreach (var score in data.Scores)
                        {
                            // Matches each score to its profile by ID while keeping score order;
                            // scores whose user was not returned are dropped.
                            var user = users.FirstOrDefault(x => x.id == score.userID);

                            if (user != null)
                            {
                                mLeaderBoardList.Add(new ScoreNameData(user.userName, score.value));
                            }
                        }
                    }
                });
        }
    }
}
