/*
 * Drives the menu buttons through the Play harness by click names, key presses and waits. It
 * checks the results in game time, audio, button sprites, saved settings, the social platform and
 * the log. Several tests launch twice to show what a setting keeps across a launch. The ad test
 * calls Play.NewProcess before it counts the ads shown.
 */
using System.Linq;
using GooglePlayGames;
using MelteDex;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PauseStopsGameTimeAndShowsCreditsUntilPressedAgain()
    {
        Play.Launch();
        Play.Do("click OnPlayPressed");
        // Pausing must freeze game time: after a one-second wait Time.time is unchanged, while
        // after the second press more than 0.9 s must pass in the same wait.
        float stoppedAt = Time.time;
        Play.Do("wait 1");

        Assert.Equal(stoppedAt, Time.time);
        Assert.Equal("Play", Play.Gui.PlayButton.image.sprite.name);
        Assert.True(Play.Gui.CreditsObject.activeSelf);

        Play.Do("click OnPlayPressed", "wait 1");
        Assert.True(Time.time > stoppedAt + 0.9f);
        Assert.Equal("Pause", Play.Gui.PlayButton.image.sprite.name);
        Assert.False(Play.Gui.CreditsObject.activeSelf);
    }

    [Fact]
    public void MuteSilencesAndOutlivesARestart()
    {
        Play.Launch();
        Play.Do("click OnMutePressed");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Audio off", Play.Gui.MuteButton.image.sprite.name);

        // A second launch reads the saved mute choice, so the sprite still shows audio off and one
        // more press turns the sound back on.
        Play.Launch();
        Assert.Equal("Audio off", Play.Gui.MuteButton.image.sprite.name);
        Play.Do("click OnMutePressed");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("Audio on", Play.Gui.MuteButton.image.sprite.name);
    }

    [Fact]
    public void ChangeMusicPlaysTheNextTrackOnlyFrom150()
    {
        // A high score of 149.9 is just under 150, so the click keeps Track 1 and shows the
        // warning, which must have faded out a second later.
        Play.Launch(() => SettingsMan.SaveHiScore(149.9f));
        AudioSource music = GameObject.FindGameObjectWithTag("MusicMan").GetComponent<AudioSource>();
        UnityEngine.UI.Graphic warning = Play.Gui.PlayNextTrackWarning.GuiObj;
        Play.Do("click ChangeMusic");
        Assert.Equal("Track 1", music.clip.name);
        Assert.True(warning.color.a > 0.9f);
        Play.Do("wait 1");
        Assert.Equal(0f, warning.color.a);

        // At 150 the click does change track: from saved track 2 it wraps to track 0, whose clip
        // is named Track 1.
        Play.Launch(() =>
        {
            SettingsMan.SaveHiScore(150f);
            SettingsMan.SavetLastTrack(2);
        });
        Play.Do("click ChangeMusic");
        music = GameObject.FindGameObjectWithTag("MusicMan").GetComponent<AudioSource>();
        Assert.Equal("Track 1", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.Equal(0, SettingsMan.GetLastTrack());
    }

    [Fact]
    public void GooglePlayPanelSignsOutAndInAndAReminderFollowsASignOut()
    {
        Play.Launch();
        Play.Do("click SignIn");
        Assert.True(Play.Gui.GooglePlayPanel.activeSelf);

        Play.Do("toggle");
        Assert.False(Social.localUser.authenticated);
        Assert.False(SettingsMan.GetGoogleSignIn());
        Play.Do("toggle");
        Assert.True(Social.localUser.authenticated);
        Assert.True(SettingsMan.GetGoogleSignIn());
        Play.Do("click CloseGooglePlayPanel");
        Assert.False(Play.Gui.GooglePlayPanel.activeSelf);

        // Signing out before a game, then launching with the saved choice off, must leave the user
        // signed out and show the reminder.
        Play.Do("click SignIn", "toggle", "click StartGame");
        Play.Launch(() => SettingsMan.SaveGoogleSignIn(false));
        Assert.False(Social.localUser.authenticated);
        Assert.True(Play.Gui.SignInGoogleplayReminer.activeSelf);

        // RefuseSignIn is static, so the finally block resets it even when an assertion fails, and
        // the refusal does not reach later tests.
        PlayGamesPlatform.RefuseSignIn = true;
        try
        {
            Play.Do("click SignIn");
            Assert.False(Social.localUser.authenticated);
            Assert.False(SettingsMan.GetGoogleSignIn());
        }
        finally
        {
            PlayGamesPlatform.RefuseSignIn = false;
        }
    }

    [Fact]
    public void LeaderboardAndAchievementScreensOpenWhenSignedInElseSignIn()
    {
        Play.Launch();
        Play.Do("click ShowHiscore", "click ShowAchievements");
        Assert.Contains("Play Games leader", Play.Log.ToString());
        Assert.Contains("Play Games achievements:", Play.Log.ToString());

        // After SignOut, each screen button must sign the user back in.
        PlayGamesPlatform.Instance.SignOut();
        Play.Do("click ShowAchievements");
        Assert.True(Social.localUser.authenticated);
        PlayGamesPlatform.Instance.SignOut();
        Play.Do("click ShowHiscore");
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void EscapeAsksToQuitAndQuitDestroysTheAdsAndEnds()
    {
        Play.Launch();
        Play.Do("escape");
        Assert.True(Play.Gui.QuitGameWindow.activeSelf);
        Play.Do("click ContinueGame");
        Assert.False(Play.Gui.QuitGameWindow.activeSelf);

        Play.Do("escape", "click QuitGame");
        Assert.True(PlayerLoop.HasQuit);
        Assert.Contains("AdMob: interstitial destroyed", Play.Log.ToString());
    }

    [Fact]
    public void FullScreenSwitches()
    {
        Play.Launch();
        bool before = Screen.fullScreen;
        Play.Do("click ToggleFullScreen");
        Assert.NotEqual(before, Screen.fullScreen);
    }

    [Fact]
    public void AdsRotateBannersInterstitialsAndUnityAdsOverGameOvers()
    {
        Play.NewProcess();
        Play.Launch();
        // Eleven rounds: each starts a game, puts the agent at (2.6, 0.2), waits 6.1 s and clicks
        // RestartButton.
        for (int round = 0; round < 11; round++)
        {
            Play.Do("click StartGame");
            Play.Agent.transform.position = new Vector3(2.6f, 0.2f, 0f);
            Play.Do("wait 6.1", "click RestartButton");
        }

        // Each log line containing "shown" counts as banner or interstitial by its words, or else
        // as video, and the eleven must come in exactly this order.
        string[] shown = Play.Log.ToString().Split('\n').Where(l => l.Contains("shown"))
            .Select(l => l.Contains("banner") ? "banner" : l.Contains("interstitial") ? "interstitial" : "video").ToArray();
        Assert.Equal("banner banner banner interstitial interstitial banner banner video banner banner interstitial", string.Join(" ", shown));
    }

    [Fact]
    public void SettingsAreThereOnTheNextLaunch()
    {
        Play.Launch(() => SettingsMan.SaveHiScore(151f));
        Play.Do("click ChangeMusic", "click SignIn", "toggle", "escape", "click QuitGame");

        // Reload drops the cached settings, so the next launch reads back the file that
        // PlayerPrefs saved on quit.
        PlayerPrefs.Reload();
        Player.Launch();
        // A high score of 151 is shown with one decimal.
        Assert.Equal("HIGH SCORE\n151.0", Play.Gui.HiScoreText.text);
        Assert.Equal(1, SettingsMan.GetLastTrack());
        Assert.False(Social.localUser.authenticated);
    }
}
