/*
 * Connects achievements, scores and leaderboards to the GameJolt API and UI singletons.
 * Achievement types are translated to trophy IDs through a dictionary filled in the constructor,
 * and unlocks and score submissions are sent only while a user is signed in. CacheTopPlayersInGame
 * fetches leaderboard entries asynchronously into a field that ShowTopPlayersInGame and
 * GetHiScores read later, so both return nothing until that fetch has completed.
 */
namespace MelteDex
{
    using System.Collections.Generic;
    using GameJolt.API;
    using GameJolt.API.Core;
    using GameJolt.API.Objects;
    using GameJolt.UI;
    using UnityEngine;

    public class GameJoltAchievements : IAchievement
    {
        public enum TrophieType
        {
            FirstBlood = 48409,
            TryAgain = 48410,
            SlowHand = 48414,
            Average = 48415,
            Stubborn = 48411,
            Talented = 48416,
            ToughWarrior = 48412,
            Master = 48417,
            Undead = 48413,
            Flash = 48418,
            GodLike = 53174
        }

        private const int TableID = 138280;
        /// <summary>
        /// Filled once in the constructor with one entry per achievement type; GiveAchievement
        /// silently skips any type that has no entry.
        /// </summary>
        private Dictionary<AchievementType, TrophieType> mTrophieDict = new Dictionary<AchievementType, TrophieType>();

        /// <summary>
        /// Null until the first CacheTopPlayersInGame callback runs; each callback replaces the
        /// whole array.
        /// </summary>
        private Score[] mScores;

        public GameJoltAchievements()
        {
            mTrophieDict.Add(AchievementType.FirstBlood, TrophieType.FirstBlood);
            mTrophieDict.Add(AchievementType.TryAgain, TrophieType.TryAgain);
            mTrophieDict.Add(AchievementType.SlowHand, TrophieType.SlowHand);
            mTrophieDict.Add(AchievementType.Average, TrophieType.Average);
            mTrophieDict.Add(AchievementType.Stubborn, TrophieType.Stubborn);
            mTrophieDict.Add(AchievementType.Talented, TrophieType.Talented);
            mTrophieDict.Add(AchievementType.ToughWarrior, TrophieType.ToughWarrior);
            mTrophieDict.Add(AchievementType.Master, TrophieType.Master);
            mTrophieDict.Add(AchievementType.Undead, TrophieType.Undead);
            mTrophieDict.Add(AchievementType.Flash, TrophieType.Flash);
            mTrophieDict.Add(AchievementType.GodLike, TrophieType.GodLike);
        }

        public void SignIn()
        {
            // The sign-in callback ignores its result, so nothing here reacts to a failed or
            // cancelled sign-in.
            MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn(
                delegate(bool signedIn)
                {
                    return;
                });
        }

        public void SubmitScore(int score)
        {
            if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
            {
                // The incoming score is the tenth-scaled value from AchievementManager, so
                // dividing by ten restores one decimal place for the display text: 523 is stored
                // with "52.3 meters".
                float dist = score / 10f;
                string extraData = dist.ToString("0.0") + " meters";
                Scores.Add(score, extraData, TableID);
            }
        }

        public void GiveAchievement(AchievementType achievementType)
        {
            TrophieType trophieType;

            // Needs both a signed-in user and a mapped type; the enum value cast to int is the
            // trophy ID passed to Unlock.
            if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null &&
                mTrophieDict.TryGetValue(achievementType, out trophieType))
            {
                Trophies.Unlock((int)trophieType);
            }
        }

        public void ShowHiscore()
        {
            MonoSingleton<GameJolt.UI.Manager>.Instance.ShowLeaderboards();
        }

        public void ShowAchievements()
        {
            if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
            {
                MonoSingleton<GameJolt.UI.Manager>.Instance.ShowTrophies();
            }
            else
            {
                // Without a signed-in user, the sign-in dialog is shown instead of the trophy
                // list.
                MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn();
            }
        }

        public void UpdateAchievements()
        {
            if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
            {
                Trophies.Get();
            }
        }

        public void CacheTopPlayersInGame()
        {
            // Requests at most 50 entries from the table; the delegate stores the result later,
            // after this method has returned.
            Scores.Get(
                delegate(Score[] scores)
                    {
                        mScores = scores;
                    },
                TableID,
                50);
        }

        /// <summary>
        /// Creates one TextMesh object per cached score, and each call adds new objects; returns
        /// false when nothing is cached or the array is empty.
        /// </summary>
        public bool ShowTopPlayersInGame()
        {
            bool hasScores = false;

            if (mScores != null)
            {
                for (int i = 0; i < mScores.Length; i++)
                {
                    // Create new hiscore text.
                    GameObject newScore = new GameObject("ScoreObj" + i);
                    // Each text is right-anchored at x 2.43 and placed at y equal to minus the
                    // score over ten, e.g. a value of 523 lands at y -52.3.
                    TextMesh tempScore = newScore.AddComponent<TextMesh>();
                    tempScore.text = mScores[i].PlayerName;
                    tempScore.alignment = TextAlignment.Left;
                    tempScore.fontStyle = FontStyle.Bold;
                    tempScore.anchor = TextAnchor.MiddleRight;
                    tempScore.characterSize = 0.1f;
                    tempScore.fontSize = 16;

                    // Set position.
                    newScore.transform.position = new Vector3(2.43f, -mScores[i].Value / 10f, 0);

                    hasScores = true;
                }
            }

            return hasScores;
        }

        public List<ScoreNameData> GetHiScores()
        {
            // Always builds a new list, empty rather than null when nothing is cached, so callers
            // can change it without touching mScores.
            List<ScoreNameData> hiScores = new List<ScoreNameData>();

            if (mScores != null)
            {
                for (int i = 0; i < mScores.Length; i++)
                {
                    hiScores.Add(new ScoreNameData(mScores[i].PlayerName, mScores[i].Value));
                }
            }

            return hiScores;
        }

        public string GetPlayerName()
        {
            // Stays an empty string when no user is signed in.
            string name = string.Empty;

            if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
            {
                name = MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser.Name;
            }
            
            return name;
        }
    }
}
