namespace MelteDex
{
    /// <summary>
    /// A leaderboard row: the player's name and the score as the leaderboard keeps it (times ten).
    /// </summary>
    public class ScoreNameData
    {
        public string Name { get; private set; }

        public long Score { get; private set; }

        public ScoreNameData(string name, long score)
        {
            Name = name;
            Score = score;
        }
    }
}
