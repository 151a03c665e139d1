// The rules the jobs rest on: grid, touch, tables, specials, poison, rage, tally, help
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>
/// Each test opens its own Session through Seen, so both special helps count as already passed.
/// Disposing the session deletes its prefs file. The board, lookups and host are shared statics,
/// which is why the assembly turns off parallel test runs.
/// </summary>
public class RuleTests
{
    [Fact]
    public void GridEdgesRoundingAndTwoFullRowsApart()
    {
        // Inside at two corners, outside one past each edge
        Assert.All(new[] { new Vector2(0, 0), new Vector2(9, 19) }, Cell => Assert.True(Grid.IsInsideBorder(Cell)));
        // These checks together fix the board at columns 0 to 9 and rows 0 to 19.
        Assert.All(new[] { new Vector2(-1, 0), new Vector2(10, 0), new Vector2(0, -1), new Vector2(0, 20) }, Cell => Assert.False(Grid.IsInsideBorder(Cell)));
        // Each coordinate is rounded on its own: 3.4 becomes 3 and 7.6 becomes 8.
        Assert.Equal(new Vector2(3, 8), Grid.RoundVect2(new Vector2(3.4f, 7.6f)));

        using Session S = Seen();
        // Rows 0 and 2 full, rows 1 and 3 partial; the S piece lands on row 3
        S.Start();
        FillRow(0);
        Transform Low = Fill(0, 1);
        FillRow(2);
        Transform High = Fill(9, 3);
        // Low on row 1 has one full row below it and falls one row to row 0. High on row 3 has two
        // full rows (0 and 2) below it and falls two rows to row 1.
        Assert.Contains("lines: 2", S.Run("drop", "wait 1"));
        Assert.Same(Low, Grid.GridSlots[0, 0]);
        Assert.Equal(0, Low.position.y);
        Assert.Same(High, Grid.GridSlots[9, 1]);
        Assert.Equal(1, High.position.y);
        // The old cell is emptied, so the clear shifts the slot array as well as the positions.
        Assert.Null(Grid.GridSlots[9, 3]);
    }

    [Fact]
    public void RandomRowBelowPushesEveryMinoUpAndNeverFillsRowZero()
    {
        using Session S = Seen();
        // Before the first piece the board is empty
        S.Run("play", "ok");
        Transform A = Fill(0, 0);
        Transform B = Fill(5, 1);
        for (int Rise = 1; Rise <= 12; Rise++)
        {
            // After Rise calls, A is on row Rise and B on row Rise + 1, both in the slot array and
            // in position.
            Grid.AddRandomRowBelow();
            Assert.Same(A, Grid.GridSlots[0, Rise]);
            Assert.Equal(Rise, A.position.y);
            Assert.Same(B, Grid.GridSlots[5, Rise + 1]);
            Assert.Equal(Rise + 1, B.position.y);
            // The new bottom row holds at most Grid_Width - 1 minos, so it can never already be a
            // full row.
            int Filled = Enumerable.Range(0, Grid.Grid_Width).Count(X => Grid.GridSlots[X, 0] != null);
            Assert.InRange(Filled, 0, Grid.Grid_Width - 1);
        }
    }

    [Fact]
    public void DragNeeds48PixelsAndSlowOrSlantedSwipesDoNotDrop()
    {
        using Session S = Seen();
        S.Start();
        Transform Piece = Falling();
        float X = Piece.position.x;
        // A 47 px drag leaves the piece in place, while 48 px moves it exactly one column right.
        Touches(new Vector2(47, 0), 1);
        Assert.Equal(X, Piece.position.x);
        Touches(new Vector2(48, 0), 1);
        Assert.Equal(X + 1, Piece.position.x);

        // 150 px down taking 0.27 s, then 150 px down and 100 px sideways
        Touches(new Vector2(0, -150), 7);
        Touches(new Vector2(-100, -150), 1);
        // Neither swipe plays the Woosh sound or turns on the trail, so neither one hard-dropped
        // the piece.
        Assert.DoesNotContain("sound: Woosh", S.Log.ToString());
        Assert.False(Piece.GetComponentInChildren<TrailRenderer>().enabled);
    }

    // A touch moved by Drag, held for Frames frames in all, then lifted
    private static void Touches(Vector2 Drag, int Frames)
    {
        Vector2 Start = new Vector2(540, 960);
        Step(Start, TouchPhase.Began);
        Step(Start + Drag, TouchPhase.Moved);
        // Frames counts the Moved frame plus Frames - 1 Stationary frames. Frames 1 lifts right
        // after the move, 2/30 s after touch-down.
        for (int Frame = 1; Frame < Frames; Frame++)
        {
            Step(Start + Drag, TouchPhase.Stationary);
        }
        Step(Start + Drag, TouchPhase.Ended);
    }

    private static void Step(Vector2 At, TouchPhase Phase)
    {
        // Each step replaces the touch list with this single touch and advances the host by one
        // frame.
        Host.SetTouches(new Touch { position = At, phase = Phase });
        Host.Step(1 / 30f);
    }

    [Fact]
    public void TablesMatchEachPieceShape()
    {
        using Session S = Seen();
        S.Run("play");
        foreach (GameObject Prefab in Find<TetroMinoManager>().TetrominoPrefabs)
        {
            string Name = Prefab.name;
            // Local positions are offsets from the piece's pivot, which is the point the spawn
            // column and trail are measured from.
            Vector3[] Cells = Prefab.GetComponentsInChildren<Mino_Controller>().Select(Mino => Mino.transform.localPosition).ToArray();
            bool Rotatable = TetroMinoManager.IsTetrominoRotatable(Name);
            Assert.Equal(Name != "Tetromino_O", Rotatable);

            // Spawn range: every column where the piece fits, Max one past the last
            TetroMinoManager.TetrominoSpawnRange Range = TetroMinoManager.GetSpawnRange(Name);
            // Example: local x from -1 to 2 gives Min 1 and Max 8. The pivot can then stand in
            // columns 1 to 7, since column 8 would put a mino at x 10.
            Assert.Equal(-Cells.Min(Cell => Cell.x), Range.Min);
            Assert.Equal(Grid.Grid_Width - Cells.Max(Cell => Cell.x), Range.Max);

            // Trail: as wide as the piece and centred on it at each quarter turn
            Quaternion Turn = Quaternion.identity;
            for (int Quarter = 0; Quarter < (Rotatable ? 4 : 1); Quarter++)
            {
                // The turn goes clockwise, so eulerAngles.z, kept in 0 to 360, reads 0, 270, 180
                // and 90 across the quarters.
                TetroMinoManager.TrailData Trail = TetroMinoManager.GetTrailData(Name, TetroMinoManager.GetTetrominoOrientation((int)Turn.eulerAngles.z));
                float[] Xs = Cells.Select(Cell => (Turn * Cell).x).ToArray();
                // The width is the rotated x span plus one cell; for example, xs from -1 to 2 give
                // 4. Both sides are compared to three decimals.
                Assert.Equal(Xs.Max() - Xs.Min() + 1, Trail.TrailWidth, 3);
                // The rotated trail position sits at the mid-x of the minos; -1 and 2 give 0.5.
                Assert.Equal((Xs.Max() + Xs.Min()) / 2, (Turn * (Vector3)Trail.LocalTrailPos).x, 3);
                Turn = Turn * Quaternion.Euler(0, 0, -90);
            }
        }
    }

    [Fact]
    public void SpecialComesAtTheThresholdAndNeverAFifthPoison()
    {
        using Session S = Seen();
        S.Start();
        TetroMinoManager Tetro = Find<TetroMinoManager>();
        string[] Specials = { "God", "Poison" };
        // The first drop raises the counter to the threshold without a special piece. The next
        // drop draws one, and the counter goes back to 0.
        Tetro.SpecialCube_Value = Tetro.SpecialCube_Threshold - 1;
        Assert.DoesNotContain(Queue(S.Drops(1))[0], Specials);
        Assert.Contains(Queue(S.Drops(1))[0], Specials);
        Assert.Equal(0, Tetro.SpecialCube_Value);
        Assert.InRange(Tetro.SpecialCube_Threshold, 5, 19);

        // With four poison cubes counted it is the god piece
        for (int Draw = 0; Draw < 3; Draw++)
        {
            // Three separate draws must each give God, so a single random pick cannot pass by
            // chance.
            ForceSpecial();
            Find<PoisonManager>().TotalPoisonBlockCount = 4;
            Assert.Equal("God", Queue(S.Drops(1))[0]);
        }
    }

    [Fact]
    public void PoisonRowRisesOnTheNinthCountTighteningAfterTenLevelUps()
    {
        using Session S = Seen();
        // Before the first piece: only the marker is on the board
        S.Run("play", "ok");
        // The marker is the only mino on the board, and it moves up only when a row is pushed in
        // below it.
        Transform Marker = Fill(0, 0);
        PoisonManager Poison = Find<PoisonManager>();
        Poison.AddPoisonBlock();
        int[] Counts = new int[4];
        // Level-ups add up across rounds: 0, 10, 11 and 31 in total before each count.
        int[] LevelUps = { 0, 10, 1, 20 };
        for (int Round = 0; Round < 4; Round++)
        {
            for (int Each = 0; Each < LevelUps[Round]; Each++)
            {
                Poison.LevelUpPoison();
            }
            float Y = Marker.position.y;
            // The loop counts calls until the marker moves, capped at 20 so a row that never rises
            // cannot loop forever.
            while (Marker.position.y == Y && Counts[Round] < 20)
            {
                Poison.UpdateCubeBlockCount();
                Counts[Round]++;
            }
        }
        // The count stays at 9 after ten level-ups, then drops to 8 after eleven and to 5 after
        // thirty-one.
        Assert.Equal(new[] { 9, 9, 8, 5 }, Counts);
    }

    [Fact]
    public void RageHalvesFillTheTwoBars()
    {
        using Session S = Seen();
        S.Start();
        RageGauge_Controller Rage = Find<RageGauge_Controller>();
        for (int Line = 1; Line <= 7; Line++)
        {
            Rage.UpdateRageValue();
            if (Line == 3)
            {
                // With three of seven calls the left bar is at 0.60, so each call fills 0.2 of a
                // half. The default maximum is therefore 10, with 5 per half.
                Assert.Contains("rage: L 0.60  R 0.00", S.Run("wait 0.03"));
            }
        }
        // Seven calls are 5 units in the left half and 2 in the right. The short wait lets the
        // bars redraw.
        Assert.Contains("rage: L 1.00  R 0.40", S.Run("wait 0.03"));

        // The halves follow the maximum
        Rage.PrepGauges(20);
        // A maximum of 20 makes each half 10, so the same seven calls read 0.70 on the left.
        Assert.Contains("rage: L 0.70  R 0.00", S.Run("wait 0.03"));
    }

    [Fact]
    public void TallyCountsUpToTheScoreAndSkipJumpsThere()
    {
        using Session S = Seen();
        S.Start();
        UI_Manager Ui = Find<UI_Manager>();
        string Screen = GameOverWith(S);
        Assert.Contains("shows: game over  lines 40  4x 3  perfect 2  kills 2  score 0", Screen);
        // 200 + 30 + 40 + 100 gives a score of 370, while the screen above still shows the tally
        // at 0.
        Assert.Equal(40 * 5 + 3 * 10 + 2 * 20 + 2 * 50, Manager.Score);

        List<int> Tally = new List<int>();
        // Buffer_Score is sampled once per frame until it reaches the score or 300 frames pass.
        while (Tally.Count < 300 && (Tally.Count == 0 || Tally.Last() < Manager.Score))
        {
            S.Run("wait 0.03");
            Tally.Add(Ui.Buffer_Score);
        }
        List<int> Counting = Tally.Where(Value => Value > 0).ToList();
        Assert.True(Counting.Count > 20);
        // The list must equal its sorted, distinct self, so it strictly rises. More than 20 values
        // means it counts up rather than jumping.
        Assert.Equal(Counting.OrderBy(Value => Value).Distinct(), Counting);
        Assert.Equal(Manager.Score, Counting.Last());

        // A new game over, skipped once the tally has begun
        S.Run("restart", "wait 2");
        GameOverWith(S);
        // The loop waits for the first non-zero tally so that the skip lands mid-count.
        while (Ui.Buffer_Score == 0)
        {
            S.Run("wait 0.03");
        }
        Assert.Contains("score 370  [restart]", S.Run("skip"));
    }

    // Sets this game's counts, no elixir, and lets the next spawn fail
    private static string GameOverWith(Session S)
    {
        GameManager Game = Manager;
        Game.ClearedLines = 40;
        Game.FourXClears = 3;
        Game.PerfectClears = 2;
        Game.Kills = 2;
        Game.ElixirRemaining = 0;
        // With no elixir left, the next spawn runs into the blocked top-row cell and the game
        // ends.
        BlockTopRow();
        return S.Run("drop", "wait 2");
    }

    [Fact]
    public void HelpOverPlayReturnsToPlayAndOnlyStartupRestarts()
    {
        using Session S = Seen();
        S.Start();
        S.Drops(1);
        Help_Manager Help = Find<Help_Manager>();
        Transform Piece = Falling();
        Vector3 At = Piece.position;
        Help.ShowHelpMenu(Help_Manager.HelpItem.PowerOrb);
        string Screen = S.Run("wait 2");
        Assert.Contains("shows: help PowerOrb", Screen);
        // The help stays open for two seconds of waiting and the piece does not fall, so play is
        // held.
        Assert.Equal(At, Piece.position);

        Screen = S.Run("ok");
        Assert.Contains("state: Playing", Screen);
        // The same falling piece and four # marks show that play resumed rather than restarted.
        Assert.Equal(4, Count(Screen, '#'));
        Assert.Same(Piece, Falling());

        Help.ShowHelpMenu(Help_Manager.HelpItem.Startup);
        // After the Startup help's OK, the board shows no # marks at all.
        Assert.Equal(0, Count(S.Run("ok", "wait 0.1"), '#'));
    }
}
