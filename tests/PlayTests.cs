// Moving, dropping, landing, clearing, the laser and the special pieces
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

public class PlayTests
{
    [Fact]
    public void TouchMovesRotatesStopsAtTheWallAndFalls()
    {
        using Session S = Seen();
        S.Start();
        Transform Piece = Falling();
        S.Run("left");
        Assert.Equal(3, Piece.position.x);
        Assert.Contains("sound: BlockUpdated", S.Log.ToString());
        S.Run("tap");
        Assert.Equal(270, Piece.rotation.eulerAngles.z);

        // Into the wall: undone at the last column
        S.Run("right", "right", "right", "right", "right", "right", "right", "right");
        Assert.Equal(9, Cells(Piece).Max(Cell => Cell.x));

        // Untouched it falls once per LevelSpeed
        S.Run("down");
        float Y = Piece.position.y;
        S.Run("wait 0.9");
        Assert.Equal(Y, Piece.position.y);
        S.Run("wait 0.2");
        Assert.Equal(Y - 1, Piece.position.y);

        // Holding after a downward drag keeps it falling
        S.Run("hold 0.3");
        Assert.True(Piece.position.y < Y - 8);
    }

    [Fact]
    public void SwipeDownShowsTheTrailAndDropsToTheFloor()
    {
        using Session S = Seen();
        S.Start();
        Transform Piece = Falling();
        S.Run("drop");
        Assert.Contains("sound: Woosh", S.Log.ToString());
        Assert.True(Piece.GetComponentInChildren<TrailRenderer>().enabled);

        string Screen = S.Run("wait 1");
        Assert.Contains("#", Line(Screen, "|", 19));
        Assert.Equal(4, Count(Screen, '#'));
        Assert.DoesNotContain("sound: BlockSettle", S.Log.ToString());
    }

    [Fact]
    public void LandingSettlesAndTheBotReleasesTheNextPiece()
    {
        using Session S = Seen();
        string[] Before = Queue(S.Start());
        float Column = Find<Bot_Controller>().transform.position.x;

        string Screen = S.Run("drop", "wait 1");
        Transform Dead = Manager.DeadCubes;
        Assert.Equal(4, Dead.childCount);
        Assert.All(Dead.GetComponentsInChildren<SpriteRenderer>(), Sprite => Assert.Equal("Grey", Sprite.sprite.name));

        // The piece that was over the bot's head spawns at its column
        Transform Piece = Falling();
        Assert.Equal("Tetromino_" + Before[3], Piece.name);
        Assert.Equal(Mathf.Clamp(Column, 0, 9), Piece.position.x);

        // The queue shifted and the bot went within the spawn range of the next piece
        string[] After = Queue(Screen);
        Assert.Equal(new[] { Before[0], Before[1], Before[2] }, new[] { After[1], After[2], After[3] });
        TetroMinoManager.TetrominoSpawnRange Range = TetroMinoManager.GetSpawnRange("Tetromino_" + After[3]);
        Assert.InRange(Find<Bot_Controller>().transform.position.x, Range.Min, Range.Max - 1);

        // The new preview sits centred on the first point
        Transform First = Find<TetroMinoManager>().transform.GetChild(0);
        Assert.Equal((Vector2)First.position, Centre(First.GetChild(0)));
    }

    [Fact]
    public void FullRowGoesAsSoulsToTheGlowingOrbAndCounts()
    {
        using Session S = Seen(2);
        // The first piece is a flat I: the clear leaves the board empty
        S.Start();
        FillUnderPiece();
        S.Run("drop");
        for (int Frame = 0; Frame < 60 && Manager.ClearedLines == 0; Frame++)
        {
            S.Run("wait 0.03");
        }
        Assert.Equal(10, Souls().Length);
        Assert.Equal("SouldGlow", Host.LastTrigger(Find<Orb_Controller>().GetComponent<Animator>()));

        string Screen = S.Run("wait 1");
        Assert.Empty(Souls());
        Assert.Contains("lines: 1  4x: 0  perfect: 1", Screen);
        Assert.Equal(0, Count(Screen, '#'));
    }

    [Fact]
    public void FullRageFiresTheLaserAndKillsTheBot()
    {
        using Session S = Seen();
        S.Start();
        for (int Y = 0; Y < 9; Y++)
        {
            FillRow(Y);
        }
        FillUnderPiece();
        string Screen = S.Run("drop", "wait 1");
        Assert.Contains("lines: 10", Screen);
        Assert.Contains("rage: L 1.00  R 1.00", Screen);
        Assert.Contains("sound: LaserInitiate", S.Log.ToString());

        Screen = S.Run("wait 3");
        Assert.Contains("sound: LaserExplosion", S.Log.ToString());
        Assert.Contains("kills: 1", Screen);
        Assert.Contains("rage: L 0.00  R 0.00", Screen);
        Assert.Contains("state: Playing", Screen);
        Assert.NotNull(Falling());
    }

    [Fact]
    public void GodPieceHelpsOnceBlinksAndSettlesInTheLowestGap()
    {
        using Session S = new Session(4);
        // The next draw is special: a god piece for this seed, spawned five landings later
        S.Start();
        ForceSpecial();
        string Screen = S.Drops(5);
        Assert.Contains("shows: help PowerOrb", Screen);
        Assert.Contains("Nfc_PO_PASSED=1", S.PrefsText);
        Assert.Equal(1, Count(S.Run("ok"), 'G'));

        Transform God = Falling<SunTetromino_Controller>();
        SpriteRenderer Glow = God.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
        Assert.Equal(new[] { false, true }, Watch(S, () => Glow.enabled, 0.4f));

        // Its column gets a gap under two filled cells
        int X = (int)God.position.x;
        int Gap = 0;
        while (Grid.GridSlots[X, Gap] != null)
        {
            Gap++;
        }
        Fill(X, Gap + 1);
        Fill(X, Gap + 2);
        Transform Mino = God.GetChild(0);
        S.Run("drop", "wait 1");
        Assert.Same(Mino, Grid.GridSlots[X, Gap]);
        Assert.Equal(Gap, Mino.position.y);
    }

    [Fact]
    public void PoisonPieceHelpsOnceBlinksAndEndsWithItsRow()
    {
        using Session S = new Session(1);
        // The next draw is special: poison for this seed
        S.Start();
        ForceSpecial();
        string Screen = S.Drops(5);
        Assert.Contains("shows: help DevilOrb", Screen);
        Assert.Contains("Nfc_DO_PASSED=1", S.PrefsText);

        Transform Mino = Falling<PoisonTetromino_Controller>().GetChild(0);
        Screen = S.Run("ok", "drop", "wait 1");
        Assert.Equal(1, Count(Screen, 'X'));
        Assert.Equal(1, Find<PoisonManager>().TotalPoisonBlockCount);
        SpriteRenderer Glow = Mino.GetChild(0).GetComponent<SpriteRenderer>();
        Assert.Equal(new[] { 0, 3 }, Watch(S, () => Glow.sortingOrder, 1.2f));

        // Its row full, the next landing clears it and ends the poison
        FillRow((int)Mino.position.y);
        Screen = S.Run("drop", "wait 1");
        Assert.Equal(0, Count(Screen, 'X'));
        Assert.Equal(0, Find<PoisonManager>().TotalPoisonBlockCount);
    }
}
