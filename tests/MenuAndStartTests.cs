// The menu, the start, pause, game over, frame rate and background
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>
/// Drives whole game sessions through text commands and checks what comes back. Each test creates a
/// Session, whose using declaration disposes it when the test ends, and passes commands such as
/// "play", "esc" or "wait 2" to Run, whose returned screen text the asserts search by substring.
/// The log in S.Log and engine statics such as Time.timeScale, QualitySettings.vSyncCount and
/// Application.targetFrameRate are read directly, along with objects reached through helpers from
/// the static import of Session. The waits are sized to the timings each check depends on.
/// </summary>
public class MenuAndStartTests
{
    /// <summary>
    /// Play is checked twice: the screen names scene 1, and the whole log, not just this screen,
    /// holds the request to dispose the interstitial ad.
    /// </summary>
    [Fact]
    public void PlayDisposesTheAdAndOpensTheGame()
    {
        using Session S = new Session();
        Assert.Contains("scene 1: game", S.Run("play"));
        Assert.Contains("ads: asked to dispose the interstitial ad", S.Log.ToString());
    }

    /// <summary>
    /// The leaderboard button keeps the player on scene 0, and the log shows the request is still
    /// made when no one is signed in.
    /// </summary>
    [Fact]
    public void LeaderboardAsksToSyncAndShow()
    {
        using Session S = new Session();
        Assert.Contains("scene 0: main menu", S.Run("leaderboard"));
        Assert.Contains("sign-in: asked to sync and show the leaderboard; the player is not signed in", S.Log.ToString());
    }

    /// <summary>
    /// The result of exit is read from Game.Ended and the log rather than from the screen.
    /// </summary>
    [Fact]
    public void ExitDisposesTheAdAndQuits()
    {
        using Session S = new Session();
        S.Run("exit");
        Assert.True(S.Game.Ended);
        Assert.Contains("ads: asked to dispose the interstitial ad", S.Log.ToString());
    }

    [Fact]
    public void StartupHelpFreezesThenOkStartsPlayAtTheBotColumn()
    {
        using Session S = new Session();
        Assert.Contains("shows: help Startup", S.Run("play"));
        string Screen = S.Run("wait 3");
        // A timeScale of 0 is what freezes play behind the startup help, and the queue shows three
        // empty slots until it is closed.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("state: Notification", Screen);
        Assert.Contains("queue: - - -", Screen);

        Screen = S.Run("ok", "wait 2");
        Assert.Contains("state: Playing", Screen);
        Assert.Contains("elixirs: 3", Screen);
        // Only the queue line is searched, so a dash elsewhere on the screen cannot fail this
        // check.
        Assert.DoesNotContain("-", Line(Screen, "queue:"));
        Assert.Equal(4, Falling().position.x);
        Assert.Equal(4, Count(Screen, '@'));
    }

    [Fact]
    public void EscapePausesResumesAndLeavesToTheMenu()
    {
        using Session S = new Session();
        // Escape on the startup help acts as its OK
        Assert.Contains("state: Playing", S.Run("play", "esc", "wait 2"));
        Transform Piece = Falling();
        Vector3 Before = Piece.position;
        // The preview sprite under the first queue point is kept to check that the queue hides
        // while paused and shows again on resume.
        SpriteRenderer Preview = Find<TetroMinoManager>().transform.FindChild("QueuePoint_00").GetComponentInChildren<SpriteRenderer>();

        string Screen = S.Run("esc", "wait 2");
        Assert.Contains("shows: pause menu", Screen);
        Assert.Contains("state: Paused", Screen);
        Assert.False(Preview.enabled);
        // The same position after two seconds of pause means the piece did not fall.
        Assert.Equal(Before, Piece.position);

        Screen = S.Run("esc");
        Assert.Contains("state: Playing", Screen);
        Assert.True(Preview.enabled);
        // The resume command leaves the pause just as a second escape does.
        Assert.Contains("state: Playing", S.Run("esc", "resume"));

        Assert.Contains("scene 0: main menu", S.Run("esc", "menu"));
        // Going to the menu from the pause must set timeScale back to 1, or scaled time would stay
        // stopped in the menu.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GameOverContinuesWithAnElixirThenTimesOutAndRestarts()
    {
        using Session S = Seen();
        S.Start();
        BlockTopRow();
        string Screen = S.Run("drop", "wait 2.5");
        Assert.Contains("shows: continue", Screen);
        // Blocking the top row makes the drop end the game, and the fader then stays at 0.75
        // behind the continue offer.
        Assert.Equal(0.75f, Find<UI_Manager>().ScreenFader.Value);

        Screen = S.Run("continue", "wait 1");
        Assert.Contains("elixirs: 2", Screen);
        Assert.Contains("state: Playing", Screen);
        // Spending one of three elixirs empties the icon at index 2, the third, whose size becomes
        // zero.
        Assert.Equal(Vector2.zero, Find<UI_Manager>().Pnl_Elixirs.GetChild(2).GetComponent<dfSprite>().Size);
        Assert.NotNull(Falling());

        // No answer: the countdown runs out into the game-over panel
        BlockTopRow();
        Assert.Contains("shows: game over", S.Run("drop", "wait 8"));
        // After the game-over panel, restart must bring back all 3 elixirs and a score of 0.
        Screen = S.Run("restart", "wait 2");
        Assert.Contains("state: Playing", Screen);
        Assert.Contains("elixirs: 3", Screen);
        Assert.Contains("score: 0", Screen);
    }

    [Fact]
    public void FrameRateIsLockedAndShownInColour()
    {
        using Session S = new Session();
        string Screen = S.Start();
        // Unity ignores targetFrameRate unless vSyncCount is 0, so the lock must clear it for the
        // 30 fps shown.
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Contains("fps: FPS - 30.00", Screen);
        GUIText Text = Find<FPSCounter>().GetComponent<GUIText>();
        Assert.Equal(Color.white, Text.material.color);

        // Another rate set elsewhere is put back
        Application.targetFrameRate = 60;
        S.Run("wait 0.1");
        // Within a tenth of a second the lock has put its own rate back over the 60 set here.
        Assert.Equal(30, Application.targetFrameRate);

        Find<FPS_Lock>().TargetFPS = 20;
        Assert.Contains("fps: FPS - 20.00", S.Run("wait 2"));
        // The text turns green at 20 and red at 5, with white at the 30 target, so its colour
        // follows the rate shown.
        Assert.Equal(Color.green, Text.material.color);
        Find<FPS_Lock>().TargetFPS = 5;
        Assert.Contains("fps: FPS - 5.00", S.Run("wait 2"));
        Assert.Equal(Color.red, Text.material.color);
    }

    [Fact]
    public void BackgroundScrollsCutsAndEmitsPooledCubes()
    {
        using Session S = new Session();
        S.Start();
        GameObject Back = GameObject.Find("Background");
        Material Look = Back.GetComponent<SpriteRenderer>().material;
        // The four UVs cover u 0.5 to 0.75 over v 0 to 1, a quarter of the texture's width at full
        // height.
        Assert.Equal(new[] { new Vector2(0.5f, 0), new Vector2(0.75f, 0), new Vector2(0.5f, 1), new Vector2(0.75f, 1) }, Back.GetComponent<MeshFilter>().mesh.uv);

        // The first cube rose at 1.5 s, 4 units a second
        CubeParticle[] Cubes = Host.FindAll<CubeParticle>();
        Assert.Single(Cubes);
        // The range 1.8 to 2.2 is about 0.5 s of rising at 4 units a second, so about 2 s have
        // passed when Start returns.
        Assert.InRange(Cubes[0].transform.localPosition.y, 1.8f, 2.2f);

        float Scroll = Look.mainTextureOffset.y;
        Assert.InRange(Look.GetFloat("_OffsetX"), 0, 0.82f);
        Back.GetComponent<UV_Offset>().OffsetSpeed = 1;
        float[] Offsets = Watch(S, () => Look.GetFloat("_OffsetX"), 1);
        // Over the one-second watch, mainTextureOffset.y moves by 0.1, checked to 3 decimal
        // places.
        Assert.Equal(0.1f, Look.mainTextureOffset.y - Scroll, 3);
        // With OffsetSpeed 1, a maximum near 0.9 and a minimum near 0 within one second show
        // _OffsetX wrapping back to 0 rather than climbing steadily.
        Assert.InRange(Offsets.Max(), 0.872f, 0.91f);
        Assert.InRange(Offsets.Min(), 0, 0.04f);

        // One cube starts every 1.5 s; after 40 units it goes back to the pool and rises again
        Assert.Equal(1, Watch(S, () => Host.FindAll<CubeParticle>().Count(Cube => Cube.transform.localPosition.y < 5.8f), 12.5f).Max());
        Assert.True(Cubes[0].gameObject.activeSelf);
        // By now the first cube has run over 40 units, about 14 s at 4 units a second, yet it is
        // active and back within 0 to 20, reused from the pool.
        Assert.InRange(Cubes[0].transform.localPosition.y, 0, 20);
    }
}
