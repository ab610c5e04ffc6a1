/*
 * Implements IAchievement for Newgrounds with every action as a no-op: scores and achievements are
 * discarded, ShowTopPlayersInGame returns true, GetHiScores returns null and GetPlayerName returns
 * an empty string.
 */
namespace MelteDex
{
    using System.Collections.Generic;

    public class NewgroundsAchievements : IAchievement
    {
        private const string BoardName = "Leaderboard";

        public NewgroundsAchievements()
        {
        }

        public void SignIn()
        {
        }

        public void GiveAchievement(AchievementType achievementType)
        {
        }

        public void ShowAchievements()
        {
        }

        public void ShowHiscore()
        {
        }

        public bool ShowTopPlayersInGame()
        {
            return true;
        }

        public void SubmitScore(int score)
        {
        }

        public void UpdateAchievements()
        {
        }

        public void CacheTopPlayersInGame()
        {
        }

        /// <summary>
        /// As with the Default and Kongregate backends, callers must handle a null result here.
        /// </summary>
        public List<ScoreNameData> GetHiScores()
        {
            return null;
        }

        public string GetPlayerName()
        {
            return string.Empty;
        }
    }
}
