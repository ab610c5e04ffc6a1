/*
 * Implements IAchievement with no backend: every action does nothing, ShowTopPlayersInGame reports
 * true, GetHiScores returns null and GetPlayerName returns an empty string.
 */
namespace MelteDex
{
    using System.Collections.Generic;

    public class DefaultAchievements : IAchievement
    {
        public DefaultAchievements()
        {
        }

        public void SignIn()
        {
        }

        public void SubmitScore(int score)
        {
        }

        public void GiveAchievement(AchievementType achievementType)
        {
        }

        public void ShowHiscore()
        {
        }

        public void ShowAchievements()
        {
        }

        public void UpdateAchievements()
        {
        }

        /// <summary>
        /// Reports that scores were shown even though nothing is drawn.
        /// </summary>
        public bool ShowTopPlayersInGame()
        {
            return true;
        }

        public void CacheTopPlayersInGame()
        {
        }

        /// <summary>
        /// Callers that iterate the result must check for null first.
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
