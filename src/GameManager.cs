using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GameStates
    {
        Preping,
        Playing,
        Paused,
        Notification
    }

    public GameStates State;

    // Help dialogs of the special pieces, shown once ever
    public static int Nfc_PO_PASSED;
    public static int Nfc_DO_PASSED;

    // Public Vars
    public Transform CubeBlocks;            // Falling pieces
    public Transform DeadCubes;             // Settled minos
    public float LevelSpeed = 1;            // Seconds per automatic fall
    public float MaxRageValue = 10;
    public int IsSpecialsAvailable = 1;
    public int Score;
    public int ElixirRemaining;

    // This game's counts, since the last game over
    public int ClearedLines;
    public int FourXClears;
    public int PerfectClears;
    public int Kills;

    // Private Vars
    private bool IsLaserOn;                 // The laser fires once per full gauge

    private void Start()
    {
        Nfc_PO_PASSED = PlayerPrefs.GetInt("Nfc_PO_PASSED");
        Nfc_DO_PASSED = PlayerPrefs.GetInt("Nfc_DO_PASSED");

        Bot_Controller Bot = FindObjectOfType<Bot_Controller>();
        FindObjectOfType<TetroMinoManager>().TetrominoManager_Initialize(Bot.OverHeadPoint, Bot.FinalQueuePoint);

        // Its OK restarts the game
        FindObjectOfType<Help_Manager>().ShowHelpMenu(Help_Manager.HelpItem.Startup);
    }

    // Stops or restarts game time
    public void Freeze(bool Frozen)
    {
        Time.timeScale = Frozen ? 0 : 1;
    }

    // Starts a new game
    public void RestartGame()
    {
        ClearBoard();

        Score = 0;
        ClearedLines = FourXClears = PerfectClears = Kills = 0;

        // One elixir per HUD icon
        ElixirRemaining = 3;
        FindObjectOfType<UI_Manager>().ResetElixersOnScreen();

        FindObjectOfType<RageGauge_Controller>().ResetRageGauge();
        FindObjectOfType<PoisonManager>().ResetPoisonManager();
        FindObjectOfType<TetroMinoManager>().SpecialCube_Value = 0;
        IsLaserOn = false;

        // The intro's events set up the bot, fill the queue and start play
        FindObjectOfType<UI_Manager>().GetComponent<Animator>().SetTrigger("Intro");
    }

    // Puts the bot in play at its start column
    public void InitializeBot()
    {
        Bot_Controller Bot = FindObjectOfType<Bot_Controller>();
        Vector3 Pos = Bot.transform.position;
        Pos.x = Bot.StartColumn;
        Bot.transform.position = Pos;
        Bot.BotAnimator.SetTrigger("Enter");
    }

    // Fills the preview queue
    public void InitiateGame()
    {
        FindObjectOfType<TetroMinoManager>().CreateFirstSet();
    }

    // Releases the first piece
    public void StartGame()
    {
        FindObjectOfType<Bot_Controller>().Event_ReleaseTetromino();
    }

    // Called when a new piece cannot spawn
    public void GameOver()
    {
        // No touch or Escape acts behind the panels
        State = GameStates.Preping;

        UI_Manager UI = FindObjectOfType<UI_Manager>();
        Score += UI.CalculateFinalScore(ClearedLines, FourXClears, PerfectClears, Kills, Score);
        ClearedLines = FourXClears = PerfectClears = Kills = 0;

        UI.FadeScreen(0);

        if (ElixirRemaining > 0)
        {
            UI.IsGoingToContinue = false;
            UI.ShowContinuePanel(0.5f);
        }
        else
        {
            UI.ShowGameOverPanel(0.5f);
        }
    }

    // Spends an elixir and goes on with a free board
    public void ContinueGame()
    {
        ElixirRemaining--;

        ClearBoard();
        FindObjectOfType<PoisonManager>().DeactivatePoisonState();

        State = GameStates.Playing;
        FindObjectOfType<Bot_Controller>().Event_ReleaseTetromino();
    }

    // Fires the orb's laser at the bot, once per full gauge
    public void FullRageReached()
    {
        if (!IsLaserOn)
        {
            IsLaserOn = true;
            FindObjectOfType<Orb_Controller>().InitiateLaser(FindObjectOfType<Bot_Controller>().transform.position);
        }
    }

    // Counts a clear of Rows rows
    public void CountClear(int Rows)
    {
        ClearedLines += Rows;

        if (Rows == 4)
        {
            FourXClears++;
        }

        // A perfect clear leaves the board empty
        bool IsBoardEmpty = true;

        foreach (Transform Slot in Grid.GridSlots)
        {
            if (Slot != null)
            {
                IsBoardEmpty = false;
            }
        }

        if (IsBoardEmpty)
        {
            PerfectClears++;
        }
    }

    // Counts a destroyed bot; the next full gauge fires again
    public void CountKill()
    {
        Kills++;
        IsLaserOn = false;
    }

    // Clears the board
    private void ClearBoard()
    {
        for (int Index = 0; Index < CubeBlocks.childCount; Index++)
        {
            Destroy(CubeBlocks.GetChild(Index).gameObject);
        }

        for (int Index = 0; Index < DeadCubes.childCount; Index++)
        {
            Destroy(DeadCubes.GetChild(Index).gameObject);
        }

        Grid.GridSlots = new Transform[Grid.Grid_Width, Grid.Grid_Height];
    }
}
