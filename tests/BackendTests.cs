/*
 * Checks the score backends and the interface tweens through the Play harness, with each test
 * starting from Play.Launch. Game Jolt must show an empty name, no high scores and no top players
 * until SignIn, then log the score and trophy and list the signed-in user. Kongregate must get the
 * score in metres. The tweens are sampled at two moments after three of them start.
 */
using System;
using System.Linq;
using MelteDex;
using UnityEngine;
using Xunit;

public class BackendTests
{
    [Fact]
    public void GameJoltKeepsScoresTrophiesAndTopPlayersOnceSignedIn()
    {
        Play.Launch();
        GameJoltAchievements gameJolt = new GameJoltAchievements();
        gameJolt.SubmitScore(999);
        Assert.Equal(string.Empty, gameJolt.GetPlayerName());
        Assert.Empty(gameJolt.GetHiScores());
        Assert.False(gameJolt.ShowTopPlayersInGame());

        gameJolt.SignIn();
        gameJolt.SubmitScore(1234);
        gameJolt.GiveAchievement(AchievementType.GodLike);
        gameJolt.CacheTopPlayersInGame();

        Assert.Equal(Environment.UserName, gameJolt.GetPlayerName());
        // The raw 1234 is logged as 123.4, a tenth of it.
        Assert.Contains("score 123.4 meters added to table 138280", Play.Log.ToString());
        Assert.Contains("trophy 53174 unlocked", Play.Log.ToString());
        ScoreNameData best = gameJolt.GetHiScores().Single();
        Assert.Equal(Environment.UserName, best.Name);
        Assert.Equal(1234, best.Score);
        Assert.True(gameJolt.ShowTopPlayersInGame());
        // Some TextMesh must stand at y = -123.4, the best score in metres below the origin.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<TextMesh>(), m => Math.Abs(m.transform.position.y + 123.4f) < 0.001f);
    }

    [Fact]
    public void KongregateGetsTheScoreInMetresAsTheScoreStat()
    {
        Play.Launch();
        KongregateAPI site = new GameObject("Kongregate").AddComponent<KongregateAPI>();

        new KongregateAchievements().SubmitScore(1239);

        // 1239 becomes 123: its tenth, 123.9, is cut to a whole number rather than rounded.
        Assert.Equal(123, site.Stats["Score"]);
    }

    [Fact]
    public void UiTweensRunAsTheirRulesSay()
    {
        Play.Launch();
        Play.Do("click StartGame");
        Play.Gui.SetEnableGoogleSignInReminer(true);
        Play.Gui.ShowRestart();
        Play.Gui.ShowFreeze();
        RectTransform reminder = Play.Gui.SignInGoogleplayReminer.GetComponent<PelsaNia.GuiPosTween>().GuiObj.rectTransform;
        Transform restart = Play.Gui.TapToRestartButton.transform;

        Play.Do("wait 0.6");
        Assert.Equal(6f, reminder.anchoredPosition.y, 0);
        Assert.InRange(restart.localScale.x, 0.9f, 0.95f);
        Assert.NotEqual(Color.white, Play.Gui.DiamondBar.color);

        Play.Do("wait 1.1");
        Assert.InRange(reminder.anchoredPosition.y, 3f, 4f);
        Assert.InRange(restart.localScale.x, 1f, 1.1f);
        Assert.Equal(Color.white, Play.Gui.DiamondBar.color);
    }
}
