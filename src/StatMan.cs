/*
 * Collects static counters and sends them as one "gameStats" analytics custom event. The user id
 * is set only when a social user is signed in.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

public class StatMan
{
	public static int PlayCount = 0;
	public static int LeaderboardPress = 0;
	public static int AchievementPress = 0;
	public static int GoogleSignInPress = 0;
	public static int MutePress = 0;
	public static int PausePress = 0;
	public static int ChangeMusic = 0;

	public static void ReportStats()
	{
		if (Social.localUser.authenticated) 
		{
			Analytics.SetUserId (Social.localUser.id);
		}

		// The keys are padded with spaces, and the padding is part of each parameter name that
		// gets sent, so changing it records under new names.
		var parameters = new Dictionary<string, object>();

		parameters.Add ("PlayCount        ", PlayCount);
		parameters.Add ("LeaderboardPress ", LeaderboardPress);
		parameters.Add ("AchievementPress ", AchievementPress);
		parameters.Add ("GoogleSignInPress", GoogleSignInPress);
		parameters.Add ("MutePress        ", MutePress);
		parameters.Add ("PausePress       ", PausePress);
		parameters.Add ("ChangeMusic      ", ChangeMusic);
		
		// The counters are not reset here, so each report carries running totals.
		Analytics.CustomEvent ("gameStats", parameters);
	}

}
