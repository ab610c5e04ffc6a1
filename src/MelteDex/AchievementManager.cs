/*
 * Routes the game's score, death and leaderboard calls to one achievement backend held by a single
 * shared instance. ReportScore scales the score by ten before submitting it, then unlocks every
 * score achievement whose threshold it meets. ReportDeath counts deaths in memory and unlocks
 * death achievements the same way. The remaining methods pass straight through to the backend, so
 * their results reach callers unchanged, including the null hiscore lists some backends return.
 */
namespace MelteDex
{
    using System.Collections.Generic;
    using UnityEngine;

    public class AchievementManager
    {
        /// <summary>
        /// Set once in the private constructor, which always creates GoogleAchievements.
        /// </summary>
        private IAchievement mAchievement = null;
        /// <summary>
        /// Kept only in memory and starts at zero, so death achievements depend only on deaths
        /// reported since this instance was created.
        /// </summary>
        private int mDeathCount = 0;

        private AchievementManager()
        {
            mAchievement = new GoogleAchievements();
        }

        private static readonly AchievementManager instance = new AchievementManager();

        public static AchievementManager Instance
        {
            get
            {
                return instance;
            }
        }

        public void SignIn()
        {
            mAchievement.SignIn();
        }

        public void UpdateAchievements()
        {
            mAchievement.UpdateAchievements();
        }

        public void ReportScore(float score)
        {
            // Scales by ten and rounds down, e.g. 52.37 becomes 523; that same integer is
            // submitted to the backend and checked against the thresholds.
            int finalScore = Mathf.FloorToInt(score * 10f);
            mAchievement.SubmitScore(finalScore);
            CheckScoreAchievement(finalScore);
        }

        public void ReportDeath()
        {
            mDeathCount++;
            CheckDeathAchievement(mDeathCount);
        }

        public void ShowHiscore()
        {
            mAchievement.ShowHiscore();
        }

        public void ShowAchievements()
        {
            mAchievement.ShowAchievements();
        }

        public bool ShowTopPlayersInGame()
        {
            return mAchievement.ShowTopPlayersInGame();
        }

        public void CacheTopPlayersInGame()
        {
            mAchievement.CacheTopPlayersInGame();
        }

        public List<ScoreNameData> GetHiScores()
        {
            return mAchievement.GetHiScores();
        }

        public string GetPlayerName()
        {
            return mAchievement.GetPlayerName();
        }

        /// <summary>
        /// Each threshold is checked on its own, so one high score re-grants every lower tier too:
        /// 1600 grants SlowHand, Average, Talented and Master.
        /// </summary>
        private void CheckScoreAchievement(int score)
        {
            if (score >= 500)
            {
                mAchievement.GiveAchievement(AchievementType.SlowHand);
            }
            
            if (score >= 750)
            {
                mAchievement.GiveAchievement(AchievementType.Average);
            }

            if (score >= 1000)
            {
                mAchievement.GiveAchievement(AchievementType.Talented);
            }

            if (score >= 1500)
            {
                mAchievement.GiveAchievement(AchievementType.Master);
            }

            if (score >= 2000)
            {
                mAchievement.GiveAchievement(AchievementType.Flash);
            }

            if (score >= 3000)
            {
                mAchievement.GiveAchievement(AchievementType.GodLike);
            }
        }

        /// <summary>
        /// Uses the same cumulative pattern: the tenth death re-sends FirstBlood along with
        /// TryAgain, because every call re-grants each tier already reached.
        /// </summary>
        private void CheckDeathAchievement(int deathCount)
        {
            if (deathCount >= 1)
            {
                mAchievement.GiveAchievement(AchievementType.FirstBlood);
            }

            if (deathCount >= 10)
            {
                mAchievement.GiveAchievement(AchievementType.TryAgain);
            }

            if (deathCount >= 20)
            {
                mAchievement.GiveAchievement(AchievementType.Stubborn);
            }

            if (deathCount >= 50)
            {
                mAchievement.GiveAchievement(AchievementType.ToughWarrior);
            }

            if (deathCount >= 100)
            {
                mAchievement.GiveAchievement(AchievementType.Undead);
            }
        }
    }
}
