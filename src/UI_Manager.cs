/*
 * Runs the in-game UI: pausing on Escape, the continue and game-over panels, the screen fade, the
 * HUD elixir icons and an animated score tally. UIStates records which panel is showing and gates
 * the continue countdown and the elixir-icon event. ShowContinuePanel is followed by
 * Event_ContinuePanelTweenCompleted, which starts a five-second countdown that ends in a continue
 * or the game-over panel. The tally needs CalculateFinalScore first, then InitiateCountingEffect
 * run as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class UI_Manager : MonoBehaviour {
    public enum UIMenuStates {
        Empty,
        PNL_Continue,
        PNL_GameOver
    }

    /// <summary>
    /// Set by the Show and Hide methods; the countdown and Event_ElixirIconUsed act only while it
    /// is PNL_Continue.
    /// </summary>
    public UIMenuStates UIStates;

    private GameManager Game_Manager;
    public dfTweenFloat ScreenFader;
    public dfTweenVector3 Pnl_GameOver;
    public dfTweenVector3 Pnl_Continue;
    public dfTweenVector2 ElixirIcon;
    public float ContinueTimerValue;

    public Transform Pnl_Elixirs;

    public dfPanel Pnl_PauseMenu;

    /// <summary>
    /// Once set, the countdown loop ends and its timeout cannot fire.
    /// </summary>
    [HideInInspector]
    public bool IsGoingToContinue;

    //Counter Variables
    [HideInInspector]
    public int Buffer_ClearedLines;
    [HideInInspector]
    public int Buffer_FourXClears;
    [HideInInspector]
    public int Buffer_PerfectClears;
    [HideInInspector]
    public int Buffer_Kills;
    [HideInInspector]
    public int Buffer_Score;

    /// <summary>
    /// Totals summed over CalculateFinalScore calls since the last ResetCounterBuffer; the Buffer_
    /// counts start from them and drain toward zero.
    /// </summary>
    private int ClearedLines;
    private int FourXClears;
    private int PerfectClears;
    private int Kills;

    //Counter Effect
    private float EachCounterLength = 1.0f;
    private bool InitiatedScoreCounter = false;
    /// <summary>
    /// Makes the next tally frame jump to the final values; it is also set when the tally finishes,
    /// then cleared together with InitiatedScoreCounter.
    /// </summary>
    private bool CountInterupted = false;

    //Score Counter Multipliers
    private int SCM_ClearedLines = 5;
    private int SCM_FourXClears = 10;
    private int SCM_PerfectClears = 20;
    private int SCM_Kills = 50;

    private void Awake() {
        Game_Manager = FindObjectOfType<GameManager>();
    }

    private void Update() {
        if (InitiatedScoreCounter) {
            UpdateGameOverScore();
        }

        // Escape pauses while Playing, resumes while Paused and dismisses the help notice in
        // Notification; in other states it does nothing.
        if (Input.GetKeyUp(KeyCode.Escape)) { 
            if (Game_Manager.State == GameManager.GameStates.Playing) {
                FindObjectOfType<TetroMinoManager>().SetPreviewObjectRenderState(false);
                Pnl_PauseMenu.IsEnabled = true;
                Pnl_PauseMenu.IsVisible = true;
                Game_Manager.Freeze(true);
                Game_Manager.State = GameManager.GameStates.Paused;
            } else if (Game_Manager.State == GameManager.GameStates.Paused) {
                OnButtonClick_Resume();
            } else if (Game_Manager.State == GameManager.GameStates.Notification) {
                FindObjectOfType<Help_Manager>().OnButtonClick_OK();
            }
        }
    }

    /// <summary>
    /// The counters, game-over panel and fade are reset immediately, before the game itself
    /// restarts.
    /// </summary>
    public void OnButtonClick_Restart() {
        ResetCounterBuffer();
        HideGameOverPanel(0.0f);
        RestoreScreen(0.0f);
        Game_Manager.RestartGame();
    }

    public void OnButtonClick_Continue() {
        IsGoingToContinue = true;
        StopCoroutine(InitiateCountinueDownTimer());

        ElixirIcon.Reset();
        ElixirIcon.StartValue = new Vector2(72.0f, 72.0f);
        ElixirIcon.EndValue = new Vector2(0.0f, 0.0f);
        ElixirIcon.Play();

        // Shrinks the HUD icon of the elixir being spent; with 3 remaining, child index 2 is used.
        UseOneElixerFromScreen(Game_Manager.ElixirRemaining - 1);
    }

    public void OnButtonClick_Resume() {
        FindObjectOfType<TetroMinoManager>().SetPreviewObjectRenderState(true);
        Pnl_PauseMenu.IsEnabled = false;
        Pnl_PauseMenu.IsVisible = false;
        Game_Manager.Freeze(false);
        Game_Manager.State = GameManager.GameStates.Playing;
    }

    public void OnButtonClick_MainMenu() {
        // Time.timeScale persists across scene loads, so it goes back to 1 before scene 0 loads.
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }

    //-------------------------------------------------------------------------------//

    public void Event_SetEnemyBot() {
        FindObjectOfType<GameManager>().State = GameManager.GameStates.Preping;
        Game_Manager.InitializeBot();
    }

    public void Event_InitiateGame() {
        Game_Manager.InitiateGame();
    }

    public void Event_StartGame() {
        FindObjectOfType<GameManager>().State = GameManager.GameStates.Playing;
        Game_Manager.StartGame();
    }

    //-------------------------------------------------------------------------------//

    public void FadeScreen(float Delay) {
        // Fades the overlay from 0 to 0.75 after Delay; RestoreScreen plays the reverse.
        ScreenFader.Reset();
        ScreenFader.StartDelay = Delay;
        ScreenFader.StartValue = 0.0f;
        ScreenFader.EndValue = 0.75f;
        ScreenFader.Play();
    }

    public void RestoreScreen(float Delay) {
        ScreenFader.Reset();
        ScreenFader.StartDelay = Delay;
        ScreenFader.StartValue = 0.75f;
        ScreenFader.EndValue = 0.0f;
        ScreenFader.Play();
    }

    //-------------------------------------------------------------------------------//

    public void ShowContinuePanel(float ShowDelay) {
        // Setting the state first lets Event_ContinuePanelTweenCompleted start the countdown once
        // this slide-in ends.
        UIStates = UIMenuStates.PNL_Continue;

        Pnl_Continue.Reset();
        Pnl_Continue.StartDelay = ShowDelay;
        Pnl_Continue.StartValue = new Vector3(90.0f, -896.0f, 0.0f);
        Pnl_Continue.EndValue = new Vector3(90.0f, 384.0f, 0.0f);
        Pnl_Continue.Play();
    }

    public void HideContinuePanel(float HideDelay) {
        UIStates = UIMenuStates.Empty;

        Pnl_Continue.Reset();
        Pnl_Continue.StartDelay = HideDelay;
        Pnl_Continue.StartValue = new Vector3(90.0f, 384.0f, 0.0f);
        Pnl_Continue.EndValue = new Vector3(90.0f, -896.0f, 0.0f);
        Pnl_Continue.Play();

        // The icon returns to 72 by 72 so the next continue panel shows it whole.
        ElixirIcon.Stop();
        ElixirIcon.Reset();
        ElixirIcon.GetComponent<dfSprite>().Size = new Vector2(72.0f, 72.0f);
    }

    public void Event_ElixirIconUsed() {
        // Outside the continue panel, the icon tween finishing does nothing.
        if (UIStates == UIMenuStates.PNL_Continue) {
            RestoreScreen(0.0f);
            HideContinuePanel(0.0f);
            Game_Manager.ContinueGame();
        }
    }

    private void Event_ContinueTimedOut() {
        HideContinuePanel(0.0f);
        ShowGameOverPanel(0.0f);
    }

    public void Event_ContinuePanelTweenCompleted() {
        if (UIStates == UIMenuStates.PNL_Continue) {
            StartCoroutine(InitiateCountinueDownTimer());
        }
    }

    private IEnumerator InitiateCountinueDownTimer() {
        ContinueTimerValue = 0.0f;

        float TimerDuration = 5.0f;
        float ElapsedTime = 0.0f;
       
        // ContinueTimerValue climbs from 0 toward 1, reaching 0.5 at 2.5 s; the loop stops early
        // if the panel closes or the player continues.
        while (ElapsedTime < TimerDuration && UIStates == UIMenuStates.PNL_Continue && !IsGoingToContinue) {
            ContinueTimerValue = Mathf.Lerp(0.0f, 1.0f, ElapsedTime / TimerDuration);
            ElapsedTime += Time.deltaTime;
            yield return null;
        }

        // Times out only if the full five seconds passed, not after a state change or a continue
        // choice.
        if (UIStates == UIMenuStates.PNL_Continue && !IsGoingToContinue) {
            Event_ContinueTimedOut();
        }
    }

    //Manage Elixir Icons on the HUD
    private void UseOneElixerFromScreen(int Index) {
        Pnl_Elixirs.GetChild(Index).GetComponent<dfTweenVector2>().Reset();
        Pnl_Elixirs.GetChild(Index).GetComponent<dfTweenVector2>().StartValue = new Vector2(64.0f, 64.0f);
        Pnl_Elixirs.GetChild(Index).GetComponent<dfTweenVector2>().EndValue = new Vector2(0.0f, 0.0f);
        Pnl_Elixirs.GetChild(Index).GetComponent<dfTweenVector2>().Play();
    }

    public void ResetElixersOnScreen() {
        for (int i = 0; i < Pnl_Elixirs.childCount; i++ ) {
            Pnl_Elixirs.GetChild(i).GetComponent<dfTweenVector2>().Reset();
            Pnl_Elixirs.GetChild(i).GetComponent<dfTweenVector2>().StartValue = new Vector2(0.0f, 0.0f);
            Pnl_Elixirs.GetChild(i).GetComponent<dfTweenVector2>().EndValue = new Vector2(64.0f, 64.0f);
            Pnl_Elixirs.GetChild(i).GetComponent<dfTweenVector2>().Play();
        }
    }

    //-------------------------------------------------------------------------------//

    public void ShowGameOverPanel(float ShowDelay) {
        UIStates = UIMenuStates.PNL_GameOver;

        Pnl_GameOver.Reset();
        Pnl_GameOver.StartDelay = ShowDelay;
        Pnl_GameOver.StartValue = new Vector3(90.0f, 1470.0f, 0.0f);
        Pnl_GameOver.EndValue = new Vector3(90.0f, 190.0f, 0.0f);
        Pnl_GameOver.Play();
    }

    public void HideGameOverPanel(float HideDelay) {
        UIStates = UIMenuStates.Empty;

        Pnl_GameOver.Reset();
        Pnl_GameOver.StartDelay = HideDelay;
        Pnl_GameOver.StartValue = new Vector3(90.0f, 190.0f, 0.0f);
        Pnl_GameOver.EndValue = new Vector3(90.0f, 1470.0f, 0.0f);
        Pnl_GameOver.Play();
    }

    //-------------------------------------------------------------------------------//

    public int CalculateFinalScore(int ClrLines, int X4Clr, int PerfectClr, int KillCount, int LastScore) {
        // Totals keep growing until ResetCounterBuffer, but the returned score counts only this
        // call's values.
        ClearedLines += ClrLines;
        FourXClears += X4Clr;
        PerfectClears += PerfectClr;
        Kills += KillCount;

        // For 4 lines, 1 four-times clear, 0 perfect clears and 2 kills this gives 20 + 10 + 0 +
        // 100 = 130.
        int Score = (ClrLines * SCM_ClearedLines) + 
                    (X4Clr * SCM_FourXClears) +
                    (PerfectClr * SCM_PerfectClears) + 
                    (KillCount * SCM_Kills);

        Buffer_ClearedLines = ClearedLines;
        Buffer_FourXClears = FourXClears;
        Buffer_PerfectClears = PerfectClears;
        Buffer_Kills = Kills;
        // The buffers restart from the full totals with the shown score at 0, ready to count up.
        Buffer_Score = 0;

        return Score;
    }

    /// <summary>
    /// Must be run with StartCoroutine; Update starts counting two seconds later.
    /// </summary>
    public IEnumerator InitiateCountingEffect() {
        yield return new WaitForSeconds(2.0f);
        InitiatedScoreCounter = true;
    }

    /// <summary>
    /// If the tally has not started yet, it finishes on its first frame.
    /// </summary>
    public void CancelCountingEffect() {
        CountInterupted = true;
    }

    /// <summary>
    /// Drains FinalValue in about EffectDuration seconds, rounding up: 30 over 1 s with a 0.016 s
    /// frame gives ceil(0.48) = 1.
    /// </summary>
    private int GetAddUpValue(int FinalValue, float EffectDuration) {
        float TimeRatio = Time.deltaTime / EffectDuration;
        float AddValue = FinalValue * TimeRatio;
        return (int)Mathf.Ceil(AddValue);
    }

    private void UpdateGameOverScore() {
        // Drains one category per stage, in the order lines, four-times clears, perfect clears,
        // kills, and turns each unit into points.
        if (!CountInterupted) {
            if (Buffer_ClearedLines > 0) {
                int AddValue = GetAddUpValue(ClearedLines, EachCounterLength);
                Buffer_ClearedLines -= AddValue;
                Buffer_Score += AddValue * SCM_ClearedLines;
            }
            else if (Buffer_FourXClears > 0) {
                // A stage can overshoot below zero, so the following stage zeroes the previous
                // buffer.
                Buffer_ClearedLines = 0;
                int AddValue = GetAddUpValue(FourXClears, EachCounterLength);
                Buffer_FourXClears -= AddValue;
                Buffer_Score += AddValue * SCM_FourXClears;
            }
            else if (Buffer_PerfectClears > 0) {
                Buffer_FourXClears = 0;
                int AddValue = GetAddUpValue(PerfectClears, EachCounterLength);
                Buffer_PerfectClears -= AddValue;
                Buffer_Score += AddValue * SCM_PerfectClears;
            }
            else if (Buffer_Kills > 0) {
                Buffer_PerfectClears = 0;
                int AddValue = GetAddUpValue(Kills, EachCounterLength);
                Buffer_Kills -= AddValue;
                Buffer_Score += AddValue * SCM_Kills;
            }
            else {
                // All stages are done; snap to GameManager's score and flag completion, so the
                // next frame takes the reset branch.
                Buffer_Kills = 0;
                Buffer_Score = FindObjectOfType<GameManager>().Score;
                CountInterupted = true;
            }
        }
        else {
            // Reached after a cancel or a finished tally: shows the final values and stops
            // counting.
            Buffer_ClearedLines = 0;
            Buffer_FourXClears = 0;
            Buffer_PerfectClears = 0;
            Buffer_Kills = 0;
            Buffer_Score = FindObjectOfType<GameManager>().Score;
            CountInterupted = false;
            InitiatedScoreCounter = false;
        }
    }

    /// <summary>
    /// Clears both the totals and the buffers, so the next game's tally starts from zero.
    /// </summary>
    public void ResetCounterBuffer() {
        Buffer_ClearedLines = ClearedLines = 0;
        Buffer_FourXClears = FourXClears = 0;
        Buffer_PerfectClears = PerfectClears = 0;
        Buffer_Kills = Kills = 0;
        Buffer_Score = 0;
    }
}
