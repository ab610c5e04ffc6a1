/*
 * Handles the on-screen interface: button callbacks that play a click, forward the action to
 * GameManager or the agent and count the press in StatMan, plus display updates for score, high
 * score, crystal bar, freeze countdown, Giotin warning and the in-game leaderboard. Each frame it
 * opens the quit window on Escape, converts the held left or right touch button into a horizontal
 * speed for the agent, and refills the Force button cooldown. The mute flag is static, so after
 * the scene reloads Start restores the matching button sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MelteDex;
using PelsaNia;
using GooglePlayGames;

public class GuiManager : MonoBehaviour
{
    public GameManager GameMan;
    public Text ScoreText;
    public Sprite PlaySprite;
    public Sprite PauseSprite;
    public Button PlayButton;
    public Sprite AudioOnSprite;
    public Sprite AudioOffSprite;
    public Button MuteButton;
    public GameObject CreditsObject;
    public Text HiScoreText;
    public GameObject TitleMenuButtons;
    public GameObject SpikeWarning;
    public Text GiotinDistanceText;
    public GameObject MobileButtons;
    public GameObject QuitGameWindow;
    public Image DiamondBar;
    public GameObject InGame;
    public Text FreezeTimeText;
    public AudioClip FreezeSfx;
    public AudioClip FreezeTimerSfx;
    public AudioClip ButtonSfx;
    public GameObject TapToRestartButton;
    public GameObject GooglePlayPanel;
    public Toggle GooglePlayToggle;
    public GuiColorTween BarAnim;
    public PointerListener LeftButtonPointer;
    public PointerListener RightButtonPointer;
    public ScoreboardWindow ScoreWindow;
    public GameObject SignInGoogleplayReminer;
    public GuiAlphaTween PlayNextTrackWarning;
    public GameObject DiamondReminder;
    public Image ForceImage;
    public Button ForceButton;
    public Sprite GameJoltLeaderboard;
    public Sprite GameJoltAchievement;
    public Sprite GameJoltSignIn;
    public Image LeaderboardImage;
    public Image AchievementImage;
    public Image SignInImage;

    /// <summary>
    /// Compared to the high score truncated to int: 149.9 becomes 149 and still keeps the next
    /// track locked.
    /// </summary>
    const int UnlockMusicLimit = 150;

    AudioSource mAudio;
    MusicMan musicMan;
    bool mPlay = true;
    /// <summary>
    /// Static so the mute state survives RestartGame's scene reload, unlike the instance fields.
    /// </summary>
    static bool mMute = false;
    bool mDiamondReminded;
    /// <summary>
    /// Seconds the Force button stays unavailable after use.
    /// </summary>
    public float ForceTime = 20f;
    float mForceTimer;

    void Awake()
    {
        mAudio = GetComponent<AudioSource>();
        musicMan = GameObject.FindGameObjectWithTag("MusicMan").GetComponent<MusicMan>();
    }

    // Use this for initialization
    void Start ()
    {
        MuteButton.image.sprite = mMute ? AudioOffSprite : AudioOnSprite;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowQuitMessage();
        }

        // Both run every frame, including while paused, since they do not depend on timeScale
        // except for the cooldown's deltaTime.
        ButtonUpdate();
        ForceButtonUpdate();
    }

    public void InformGameStarted()
    {
        TitleMenuButtons.SetActive(false);
        ScoreText.gameObject.SetActive(true);
        InGame.SetActive(true);
        MobileButtons.SetActive(true);
    }

    public void OnPlayPressed()
    {
        mAudio.PlayOneShot(ButtonSfx);

        // Pausing also shows the credits, and resuming hides them.
        mPlay = !mPlay;
        PlayButton.image.sprite = mPlay ? PauseSprite : PlaySprite;
        GameMan.PlayPause(mPlay);

        ShowCredits(!mPlay);

        StatMan.PausePress++;
    }

    public void OnMutePressed()
    {
        mAudio.PlayOneShot(ButtonSfx);

        mMute = !mMute;
        MuteButton.image.sprite = mMute ? AudioOffSprite : AudioOnSprite;
        GameMan.Mute(mMute);

        StatMan.MutePress++;
    }

    public void UpdateScore(float score)
    {
        // Font size grows by 2 for every 10 whole points: score 25 gives 24, and from score 260 on
        // the cap of 72 applies.
        int fontSize = 20 + (int)(score / 10f) * 2;
        fontSize = fontSize > 72 ? 72 : fontSize;
        ScoreText.fontSize = fontSize;
        ScoreText.text = "SCORE\n" + score.ToString("0.0");
    }

    public void UpdateHiScore(float score)
    {
        HiScoreText.text = "HIGH SCORE\n" + score.ToString("0.0");
    }

    public void ShowCredits(bool show)
    {
        CreditsObject.SetActive(show);
    }

    // Leaderboards
    public void ShowHiscore()
    {
        mAudio.PlayOneShot(ButtonSfx);
        AchievementManager.Instance.ShowHiscore();

        StatMan.LeaderboardPress++;
    }

    // Achievements
    public void ShowAchievements()
    {
        mAudio.PlayOneShot(ButtonSfx);
        AchievementManager.Instance.ShowAchievements();

        StatMan.AchievementPress++;
    }

    public void ToggleFullScreen()
    {
        mAudio.PlayOneShot(ButtonSfx);
        Screen.fullScreen = !Screen.fullScreen;
    }

    public void SignIn()
    {
        mAudio.PlayOneShot(ButtonSfx);

        // A signed-in player gets the panel with the sign-out toggle; anyone else starts a
        // sign-in.
        if (Social.localUser.authenticated)
        {
            GooglePlayPanel.SetActive(true);
        }
        else
        {
            AchievementManager.Instance.SignIn();
        }

        StatMan.GoogleSignInPress++;
    }

    public void ToggleGooglePlay(bool check)
    {
        mAudio.PlayOneShot(ButtonSfx);

        // The parameter is replaced by the toggle's current state, so the value passed in from the
        // event is ignored.
        check = GooglePlayToggle.isOn;
        Debug.Log("Is On: " + check);
        if (check)
        {
            AchievementManager.Instance.SignIn();
        }
        else
        {
            // Turning the toggle off records the choice before signing out, so the next Start does
            // not sign in again.
            SettingsMan.SaveGoogleSignIn(false);
            ((PlayGamesPlatform)Social.Active).SignOut();
        }
    }

    public void CloseGooglePlayPanel()
    {
        mAudio.PlayOneShot(ButtonSfx);
        GooglePlayPanel.SetActive(false);
    }

    public void SetEnableSpikeWarning(bool enabled, float distance)
    {
        SpikeWarning.SetActive(enabled);

        if (enabled)
        {
            GiotinDistanceText.enabled = true;
            GiotinDistanceText.text = distance.ToString("0.0");
        }
        else
        {
            GiotinDistanceText.enabled = false;
        }
    }

    public void StartGame()
    {
        mAudio.PlayOneShot(ButtonSfx);
        GameMan.StartGame();
    }

    public void JumpDown()
    {
        GameMan.Agent.JumpPressed();
    }

    public void QuitGame()
    {
        mAudio.PlayOneShot(ButtonSfx);

        AdManager.DestroyAll();
        Application.Quit();
    }

    public void ContinueGame()
    {
        mAudio.PlayOneShot(ButtonSfx);
        QuitGameWindow.SetActive(false);
    }

    public void UpdateDiamond(int diamond, int maxDiamond)
    {
        // The fraction fills the bar: 3 of 10 crystals fills 0.3.
        DiamondBar.fillAmount = (float)diamond / maxDiamond;
    }

    public void ShowFreeze()
    {
        // The bar animation runs for 1.5 seconds, then StopBarAnim resets it to its start.
        BarAnim.enabled = true;
        mAudio.PlayOneShot(FreezeSfx);
        FreezeTimeText.enabled = true;
        Invoke("StopBarAnim", 1.5f);
        StartCoroutine(FreezeTimer(GameManager.FreezeTime));
    }

    public void ShowRestart()
    {
        TapToRestartButton.SetActive(true);
    }

    public void RestartButton()
    {
        mAudio.PlayOneShot(ButtonSfx);
        GameMan.RestartGame();
    }

    public void ShowInGameLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            List<ScoreNameData> hiScores = AchievementManager.Instance.GetHiScores();

            if (hiScores != null && hiScores.Count > 0)
            {
                // FindIndex gives -1 when the player's name is not among the returned scores, and
                // that -1 is passed on to Open.
                int playerIndex = hiScores.FindIndex(x => x.Name == AchievementManager.Instance.GetPlayerName());
                ScoreWindow.Open(hiScores, playerIndex);
            }
        }
    }

    public void SetEnableGoogleSignInReminer(bool enabled)
    {
        SignInGoogleplayReminer.SetActive(enabled);
    }

    public void ChangeMusic()
    {
        mAudio.PlayOneShot(ButtonSfx);

        if ((int)GameMan.HiScore >= UnlockMusicLimit)
        {
            musicMan.PlayNextTrack();
        }
        else
        {
            PlayNextTrackWarning.Play();
        }

        StatMan.ChangeMusic++;
    }

    public void ShowDiamondReminder()
    {
        // Shown once per scene load, for 5 seconds, on the first crystal picked.
        if (!mDiamondReminded)
        {
            DiamondReminder.SetActive(true);
            Invoke("DisableDiamondReminder", 5f);
            mDiamondReminded = true;
        }
    }

    public void UseForce()
    {
        // The button's interactable flag doubles as the cooldown state that ForceButtonUpdate
        // watches.
        if (ForceButton.interactable)
        {
            GameMan.Agent.UseForce();
            ForceButton.interactable = false;
            ForceImage.fillAmount = 0f;
        }
    }

    void DisableDiamondReminder()
    {
        DiamondReminder.SetActive(false);
    }

    void ReplaceGameJoltImages()
    {
        LeaderboardImage.sprite = GameJoltLeaderboard;
        AchievementImage.sprite = GameJoltAchievement;
        SignInImage.sprite = GameJoltSignIn;
    }

    void HideSocialButtons()
    {
        LeaderboardImage.gameObject.SetActive(false);
        AchievementImage.gameObject.SetActive(false);
        SignInImage.gameObject.SetActive(false);
    }

    void ButtonUpdate()
    {
        // The speed is reset to zero every frame, so the agent moves sideways only while a button
        // is held.
        GameMan.Agent.SetHorizontalSpeed(0f);

        // With no touches on screen both pressed flags are cleared.
        if (Input.touchCount == 0)
        {
            LeftButtonPointer.Pressed = false;
            RightButtonPointer.Pressed = false;
        }

        // If both flags are set, the left branch clears the right one first, so left wins and the
        // speed is -1.
        if (LeftButtonPointer.Pressed)
        {
            RightButtonPointer.Pressed = false;
            GameMan.Agent.SetHorizontalSpeed(-1f);
        }

        if (RightButtonPointer.Pressed)
        {
            LeftButtonPointer.Pressed = false;
            GameMan.Agent.SetHorizontalSpeed(1f);
        }
    }

    void ForceButtonUpdate()
    {
        if (!ForceButton.interactable)
        {
            mForceTimer += Time.deltaTime;
            // The image fills from 0 to 1 over ForceTime: with 20 seconds it is half full after
            // 10.
            ForceImage.fillAmount = mForceTimer / ForceTime;

            // Resetting the timer here keeps the next cooldown starting at zero after UseForce.
            if (mForceTimer > ForceTime)
            {
                mForceTimer = 0f;
                ForceButton.interactable = true;
            }
        }
    }

    void StopBarAnim()
    {
        BarAnim.enabled = false;
        BarAnim.SetToStart();
    }

    /// <summary>
    /// With waitTime 5 it shows 5, 4, 3, 2, 1 for a second each and ticks after each second, 5
    /// ticks in all, then hides the text.
    /// </summary>
    IEnumerator FreezeTimer(int waitTime)
    {
        while (waitTime > 0)
        {
            FreezeTimeText.text = waitTime.ToString();
            waitTime--;
            // WaitForSeconds uses scaled time, so pausing the game also pauses the countdown.
            yield return new WaitForSeconds(1f);
            mAudio.PlayOneShot(FreezeTimerSfx);
        }

        FreezeTimeText.enabled = false;
        yield return null;
    }

    void ShowQuitMessage()
    {
        QuitGameWindow.SetActive(true);
    }
}
