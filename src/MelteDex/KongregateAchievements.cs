/*
 * Implements IAchievement for Kongregate, where only score submission does anything; the other
 * methods are no-ops, ShowTopPlayersInGame returns true and GetHiScores returns null.
 */
namespace MelteDex
{
    using System.Collections.Generic;

    public class KongregateAchievements : IAchievement
    {
        public KongregateAchievements()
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
            if (KongregateAPI.Instance != null && KongregateAPI.Instance.IsConnected)
            {
                // Undoes AchievementManager's tenth scaling, truncating toward zero: 523 becomes
                // 52. It is sent as the "Score" stat only while the API instance exists and is
                // connected.
                score = (int)(score / 10f);
                KongregateAPI.Instance.SubmitStats("Score", score);
            }
        }

        public void UpdateAchievements()
        {
        }

        public void CacheTopPlayersInGame()
        {
        }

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
