namespace MelteDex
{
    /// <summary>
    /// The achievements every backend maps to its own ids.
    /// </summary>
    public enum AchievementType
    {
        FirstBlood,
        TryAgain,
        SlowHand,
        Average,
        Stubborn,
        Talented,
        ToughWarrior,
        Master,
        Undead,
        Flash,
        GodLike
    }
}
