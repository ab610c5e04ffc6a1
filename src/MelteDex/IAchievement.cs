namespace MelteDex
{
    using System.Collections.Generic;

    /// <summary>
    /// One scoring backend: sign-in, scores, achievements and the leaderboard shown in the game.
    /// </summary>
    public interface IAchievement
    {
        void SignIn();

        /// <summary>
        /// The score arrives multiplied by ten, as AchievementManager sends it.
        /// </summary>
        void SubmitScore(int score);

        void GiveAchievement(AchievementType achievementType);

        void ShowHiscore();

        void ShowAchievements();

        void UpdateAchievements();

        /// <summary>
        /// Places the cached top players beside the tower; false while nothing is cached.
        /// </summary>
        bool ShowTopPlayersInGame();

        void CacheTopPlayersInGame();

        List<ScoreNameData> GetHiScores();

        string GetPlayerName();
    }
}
