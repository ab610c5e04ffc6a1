/*
 * Coordinates a run: the title state, the start of the game, scoring by how far the agent has
 * fallen, the crystal count that freezes the Giotin, the distance warning, and the timed sequence
 * after game over. Start loads and shows the saved high score, picks a social sign-in path,
 * requests an ad and polls every second for the top players until that call succeeds. After
 * InformGameOver, the leaderboard appears at 1.5 s, the ad at 3 s and the restart prompt at 6 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using MelteDex;

public class GameManager : MonoBehaviour
{
    public Transform AgentTrans;
    public GuiManager GuiMan;
    public AgentController Agent;
    public GameObject Giotin;
    public int MaxDiamond;

    float mScore;
    bool mGameStarted;
    int mDiamond;
    /// <summary>
    /// Static and shared: Giotin.Freeze uses it as the freeze length and GuiManager.ShowFreeze as
    /// the countdown start, so both stay in step.
    /// </summary>
    public static int FreezeTime = 5;

    public float HiScore { get; private set; }

    void Awake()
    {
        Application.targetFrameRate = 45;
    }

    // Use this for initialization
    void Start()
    {
        HiScore = SettingsMan.GetHiScore();
        GuiMan.UpdateHiScore(HiScore);
        GuiMan.UpdateDiamond(mDiamond, MaxDiamond);

        // Exactly one of three paths runs: already signed in fetches top players, a remembered
        // sign-in choice signs in again, and otherwise a player with earlier runs sees a sign-in
        // reminder.
        if (Social.localUser.authenticated)
        {
            AchievementManager.Instance.CacheTopPlayersInGame();
        }
        else if (SettingsMan.GetGoogleSignIn())
        {
            AchievementManager.Instance.SignIn();
        }
        else if (StatMan.PlayCount > 0)
        {
            GuiMan.SetEnableGoogleSignInReminer(true);
        }

        AdManager.Request();
        StartInvokingTopPlayers();
    }

    // Update is called once per frame
    void Update()
    {
        if (mGameStarted)
        {
            // The score stops changing once the agent is dead, but the Giotin warning keeps
            // updating.
            if (!Agent.IsDead)
            {
                UpdateScore();
            }
            UpdateGiotinWarning();
        }
    }

    public void InformGameOver()
    {
        UpdateHiScore();
        AchievementManager.Instance.ReportScore(mScore);
        AchievementManager.Instance.ReportDeath();
        SettingsMan.WriteAll();
        StatMan.ReportStats();
        // Invoke times use scaled time, so a paused game (timeScale 0) also holds back these
        // steps.
        Invoke("ProceedToShowLeaderboard", 1.5f);
        Invoke("ProceedToRestart", 3f);
    }

    public void PlayPause(bool play)
    {
        // Pausing works by stopping scaled time, which freezes every Time.deltaTime-based movement
        // and Invoke delay.
        Time.timeScale = play ? 1f : 0f;
    }

    public void Mute(bool mute)
    {
        AudioListener.volume = mute ? 0f : 1f;
    }

    public void InformCrystalPicked()
    {
        // With MaxDiamond 10, the 10th crystal triggers the freeze and resets the count to 0, so
        // the bar is drawn empty afterwards.
        mDiamond++;

        if (mDiamond >= MaxDiamond)
        {
            GuiMan.ShowFreeze();
            Giotin.GetComponent<Giotin>().Freeze();
            mDiamond = 0;
        }

        GuiMan.UpdateDiamond(mDiamond, MaxDiamond);
        GuiMan.ShowDiamondReminder();
    }

    public void StartGame()
    {
        GuiMan.InformGameStarted();
        Giotin.SetActive(true);
        Agent.gameObject.SetActive(true);
        mGameStarted = true;

        StatMan.PlayCount++;
    }

    public void RestartGame()
    {
        // Reloading scene 0 rebuilds every scene object, while static values such as FreezeTime
        // and GuiManager's mute flag persist.
        SceneManager.LoadScene(0);
    }

    void ProceedToShowLeaderboard()
    {
        GuiMan.ShowInGameLeaderBoard();
    }

    void StartInvokingTopPlayers()
    {
        CancelInvoke("ShowTopPlayersInGame");
        // Cancelling first prevents a second repeating call being stacked if this runs again.
        InvokeRepeating("ShowTopPlayersInGame", 0f, 1f);
    }

    void ShowTopPlayersInGame()
    {
        bool success = AchievementManager.Instance.ShowTopPlayersInGame();

        if (success)
        {
            CancelInvoke("ShowTopPlayersInGame");
        }
    }

    void ProceedToRestart()
    {
        AdManager.ShowAd();
        Invoke("ShowRestartText", 3f);
    }

    void ShowRestartText()
    {
        GuiMan.ShowRestart();
    }

    void UpdateScore()
    {
        float agentY = AgentTrans.position.y;
        // The score is the agent's current depth, not its deepest: at y = -12.3 it is 12.3, and
        // above -0.5 it is not updated at all.
        if (agentY < -0.5f)
        {
            mScore = -agentY;
            GuiMan.UpdateScore(mScore);
        }
    }

    void UpdateGiotinWarning()
    {
        float giotinY = Giotin.transform.position.y;
        float agentY = AgentTrans.position.y;

        // The warning shows only while the Giotin is above the agent, with the gap as the
        // distance: Giotin at -3 and agent at -8 shows 5.0.
        if (giotinY > agentY)
        {
            float distance = giotinY - agentY;
            GuiMan.SetEnableSpikeWarning(true, distance);
        }
        else
        {
            GuiMan.SetEnableSpikeWarning(false, 0f);
        }
    }

    void UpdateHiScore()
    {
        // The high score is saved and shown only when this run beat it.
        if (mScore > HiScore)
        {
            HiScore = mScore;
            GuiMan.UpdateHiScore(HiScore);
            SettingsMan.SaveHiScore(HiScore);
        }
    }
}
