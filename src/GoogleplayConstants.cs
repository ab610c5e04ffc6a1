/*
 * Holds the identifier strings for eleven achievements and one leaderboard as named compile-time
 * constants; because they are const, each value is built into the calling code when it compiles,
 * so callers must be rebuilt to pick up a changed value.
 */
using UnityEngine;

public static class GoogleplayConstants {
public const string achievement_slow_hand = "ACHIEVEMENT_SLOW_HAND_ID";
public const string achievement_undead = "ACHIEVEMENT_UNDEAD_ID";
public const string achievement_stubborn = "ACHIEVEMENT_STUBBORN_ID";
public const string achievement_first_blood = "ACHIEVEMENT_FIRST_BLOOD_ID";
public const string achievement_tough_warrior = "ACHIEVEMENT_TOUGH_WARRIOR_ID";
public const string achievement_talented = "ACHIEVEMENT_TALENTED_ID";
public const string achievement_flash = "ACHIEVEMENT_FLASH_ID";
public const string achievement_master = "ACHIEVEMENT_MASTER_ID";
public const string achievement_god_speed = "ACHIEVEMENT_GOD_SPEED_ID";
public const string achievement_try_again = "ACHIEVEMENT_TRY_AGAIN_ID";
public const string achievement_average = "ACHIEVEMENT_AVERAGE_ID";
public const string leaderboard_leaderboard_of_best_runners = "LEADERBOARD_BEST_RUNNERS_ID";
}
