/*
 * Checks a whole round: saved settings on the title screen, the HUD and blade at start, the
 * depth-based score, saving and reporting at game over, the scoreboard on a later death, and the
 * scene rebuild on restart. The tests read both the UI and the text captured in Play.Log, where
 * score reports, achievements, analytics and ads appear as lines. Runs are ended by placing the
 * agent at x 2.6 and waiting.
 */
using System.Linq;
using MelteDex;
using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void LaunchShowsSavedHighScoreAndTrackSignsInAndRequestsAds()
    {
        // NewProcess clears the ad manager's static fields and signs out of Play Games, so the
        // sign-in and ad load checked below must come from this launch. The saved values are
        // written after PlayerPrefs is wiped but before the game starts.
        Play.NewProcess();
        Play.Launch(() =>
        {
            SettingsMan.SaveHiScore(42.5f);
            // Track 2 is saved, and the music clip is then expected to be named Track 3.
            SettingsMan.SavetLastTrack(2);
        });

        Assert.Equal("HIGH SCORE\n42.5", Play.Gui.HiScoreText.text);
        Assert.Equal(0f, Play.Gui.DiamondBar.fillAmount);
        Assert.Equal("Track 3", GameObject.FindGameObjectWithTag("MusicMan").GetComponent<AudioSource>().clip.name);
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("interstitial unexpected_platform loaded", Play.Log.ToString());
        Assert.True(Play.Gui.TitleMenuButtons.activeSelf);
    }

    [Fact]
    public void StartGameShowsTheHudAndStartsTheBlade()
    {
        Play.Launch();
        // The count is read after launch, so it must rise by exactly one from the single StartGame
        // click.
        int plays = StatMan.PlayCount;

        Play.Do("click StartGame");

        Assert.False(Play.Gui.TitleMenuButtons.activeSelf);
        Assert.True(Play.Gui.ScoreText.gameObject.activeSelf);
        Assert.True(Play.Gui.InGame.activeSelf);
        Assert.True(Play.Gui.MobileButtons.activeSelf);
        Assert.True(Play.Gui.GameMan.Giotin.activeSelf);
        Assert.Equal(plays + 1, StatMan.PlayCount);
    }

    [Fact]
    public void ScoreFollowsDepthWithOneDecimalAndGrowingFont()
    {
        Play.Launch();
        Play.Do("click StartGame");
        Play.FallOneFloor();
        Play.Frames(2);

        float depth = -Play.Agent.transform.position.y;
        // The score text is the depth, the negated agent y, with one decimal: at y -3.47 it shows
        // SCORE and 3.5.
        Assert.Equal("SCORE\n" + depth.ToString("0.0"), Play.Gui.ScoreText.text);

        // The font grows with the score: 125 gives size 44 and 400 gives 72.
        Play.Gui.UpdateScore(125f);
        Assert.Equal(44, Play.Gui.ScoreText.fontSize);
        Play.Gui.UpdateScore(400f);
        Assert.Equal(72, Play.Gui.ScoreText.fontSize);
    }

    [Fact]
    public void GameOverSavesScoresReportsAndShowsTheRestartPrompt()
    {
        Play.Launch();
        Play.Do("click StartGame");
        Play.FallOneFloor();
        // The reported score is in tenths and truncated: at y -3.47 it is 34, which is saved as a
        // high score of 3.4.
        int score = Mathf.FloorToInt(-Play.Agent.transform.position.y * 10f);

        Play.Agent.transform.position = new Vector3(2.6f, Play.Agent.transform.position.y, 0f);
        Play.Do("wait 1");
        Play.Agent.transform.position = new Vector3(-2.6f, Play.Agent.transform.position.y, 0f);
        Play.Do("wait 0.2");

        string log = Play.Log.ToString();
        Assert.True(Play.Agent.IsDead);
        Assert.Single(Play.Heard().Split(", "), s => s == "Die");
        Assert.Equal(score / 10f, SettingsMan.GetHiScore(), 1);
        Assert.Contains("score " + score + " reported", log);
        Assert.Contains("ACHIEVEMENT_FIRST_BLOOD_ID", log);
        Assert.Contains("Analytics: gameStats PlayCount=", log);
        Assert.Contains("HIGH SCORE\n" + (score / 10f).ToString("0.0"), Play.Gui.HiScoreText.text);

        AchievementManager.Instance.ReportScore(160.05f);
        // Taking only the text written after the earlier log isolates this one report. 160.05 is
        // reported as 1600 and unlocks four achievements, with no line containing FLASH.
        string tiers = Play.Log.ToString().Substring(log.Length);
        Assert.Contains("score 1600 reported", tiers);
        Assert.Equal(4, tiers.Split("achievement unlocked").Length - 1);
        Assert.DoesNotContain("FLASH", tiers);

        // The restart button stays hidden for the first two seconds of this wait and is shown
        // after three more.
        Play.Do("wait 2");
        Assert.Contains("AdMob: banner", Play.Log.ToString().Substring(log.Length));
        Assert.False(Play.Gui.TapToRestartButton.activeSelf);
        Play.Do("wait 3");
        Assert.True(Play.Gui.TapToRestartButton.activeSelf);
    }

    [Fact]
    public void SecondDeathOpensTheScoreboardWithThePlayersRowAndTheTowerShowsTheirName()
    {
        Play.Launch();
        Play.Do("click StartGame");
        Play.FallOneFloor();
        Play.Agent.transform.position = new Vector3(2.6f, Play.Agent.transform.position.y, 0f);
        Play.Do("wait 6.1", "click RestartButton", "wait 1.1");

        // High scores are stored in tenths, so the name marker on the tower sits at minus the best
        // score over ten.
        var best = AchievementManager.Instance.GetHiScores().First();
        TextMesh name = Object.FindObjectsOfType<TextMesh>().Single();
        Assert.Equal(Social.localUser.userName, name.text);
        Assert.Equal(-best.Score / 10f, name.transform.position.y, 3);

        Play.Do("click StartGame");
        Play.Agent.transform.position = new Vector3(2.6f, 0.2f, 0f);
        Play.Do("wait 1.6");

        Transform rows = Play.Gui.ScoreWindow.Content;
        Assert.True(Play.Gui.ScoreWindow.gameObject.activeSelf);
        int me = AchievementManager.Instance.GetHiScores().FindIndex(s => s.Name == Social.localUser.userName);
        // Child 0 of the list is a header, so the player's row is at index me + 1; the last child
        // holds the closing message.
        Assert.Equal(new Color(0.89f, 0.36f, 0.36f), rows.GetChild(me + 1).GetChild(1).GetComponent<UnityEngine.UI.Text>().color);
        Assert.Equal("* YOU CAN DO BETTER!", rows.GetChild(rows.childCount - 1).GetChild(1).GetComponent<UnityEngine.UI.Text>().text);

        Play.Do("close");
        Assert.False(Play.Gui.ScoreWindow.gameObject.activeSelf);

        Play.Gui.ShowInGameLeaderBoard();
        Play.Frames(1);
        // Opening the board again yields one child per stored score plus two.
        Assert.Equal(AchievementManager.Instance.GetHiScores().Count + 2, rows.childCount);
    }

    [Fact]
    public void RestartRebuildsTheSceneAndKeepsTheMusicObject()
    {
        Play.Launch(() => SettingsMan.SaveHiScore(3f));
        GameObject music = GameObject.FindGameObjectWithTag("MusicMan");
        GameManager first = Play.Gui.GameMan;
        Play.Do("click StartGame");
        Play.Agent.transform.position = new Vector3(2.6f, 0.2f, 0f);
        Play.Do("wait 6.1", "click RestartButton");

        // A destroyed Unity object compares false, so this shows the first GameManager was
        // destroyed, while the tagged music object is the same instance and the only MusicMan.
        Assert.False(first);
        Assert.True(Play.Gui.GameMan);
        Assert.Same(music, GameObject.FindGameObjectWithTag("MusicMan"));
        Assert.Single(Object.FindObjectsOfType<MusicMan>());
        Assert.Equal("HIGH SCORE\n3.0", Play.Gui.HiScoreText.text);
        Assert.True(Social.localUser.authenticated);
        Assert.True(Play.Gui.TitleMenuButtons.activeSelf);
    }
}
