// Test helpers: a fresh game with its own prefs file, the screen's parts, board arranging
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    public readonly Player.Game Game;
    public readonly StringWriter Log = new StringWriter();
    private readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    // The program on its main menu; Prefs lines are saved first
    public Session(int Seed = 1, params string[] Prefs)
    {
        File.WriteAllLines(PrefsPath, Prefs);
        Host.Output = Log;
        Game = new Player.Game(Seed, PrefsPath);
    }

    // Both special helps seen before
    public static Session Seen(int Seed = 1)
    {
        return new Session(Seed, "Nfc_PO_PASSED=1", "Nfc_DO_PASSED=1");
    }

    public string PrefsText
    {
        get { return File.ReadAllText(PrefsPath); }
    }

    public void Dispose()
    {
        File.Delete(PrefsPath);
    }

    // Runs the commands, returns the last screen
    public string Run(params string[] Commands)
    {
        string Screen = null;
        foreach (string Command in Commands)
        {
            Screen = Game.Run(Command);
        }
        return Screen;
    }

    // Play, the startup help's OK, then the first piece in play
    public string Start()
    {
        return Run("play", "ok", "wait 2");
    }

    // Hard drops, each until the next piece is in
    public string Drops(int Count)
    {
        return Run(Enumerable.Repeat(new[] { "drop", "wait 1" }, Count).SelectMany(Pair => Pair).ToArray());
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static GameManager Manager
    {
        get { return Find<GameManager>(); }
    }

    // The falling piece whose controller is T
    public static Transform Falling<T>() where T : Behaviour
    {
        Transform Blocks = Manager.CubeBlocks;
        return Enumerable.Range(0, Blocks.childCount).Select(Blocks.GetChild).FirstOrDefault(Piece => Piece.GetComponent<T>() != null && Piece.GetComponent<T>().enabled);
    }

    public static Transform Falling()
    {
        return Falling<Tetromino_Controller>();
    }

    // Rounded cells of the piece's minos
    public static Vector2[] Cells(Transform Piece)
    {
        return Piece.GetComponentsInChildren<Mino_Controller>().Select(Mino => Grid.RoundVect2(Mino.transform.position)).ToArray();
    }

    // Middle of the box round the piece's minos
    public static Vector2 Centre(Transform Piece)
    {
        Vector3[] At = Piece.GetComponentsInChildren<Mino_Controller>().Select(Mino => Mino.transform.position).ToArray();
        return new Vector2((At.Min(P => P.x) + At.Max(P => P.x)) / 2, (At.Min(P => P.y) + At.Max(P => P.y)) / 2);
    }

    // A settled grey mino in the cell, made as Grid.AddRandomRowBelow makes them
    public static Transform Fill(int X, int Y)
    {
        Transform Mino = UnityEngine.Object.Instantiate(Find<TetroMinoManager>().MonoCubePrefab, new Vector3(X, Y, 0), Quaternion.identity) as Transform;
        Mino.GetComponent<Mino_Controller>().MakeMinoDead();
        return Grid.GridSlots[X, Y] = Mino;
    }

    // Fills the free cells of the row but the columns left
    public static void FillRow(int Y, params int[] Leave)
    {
        foreach (int X in Enumerable.Range(0, Grid.Grid_Width).Where(X => Grid.GridSlots[X, Y] == null && !Leave.Contains(X)))
        {
            Fill(X, Y);
        }
    }

    // Fills the row where the falling piece's lowest minos land, but their columns
    public static void FillUnderPiece()
    {
        Transform Piece = Falling();
        Vector2[] At = Cells(Piece);
        float Lowest = At.Min(Cell => Cell.y);
        int Drop = At.Min(Cell => Enumerable.Range(0, (int)Cell.y).Reverse().TakeWhile(Y => Grid.GridSlots[(int)Cell.x, Y] == null || Grid.GridSlots[(int)Cell.x, Y].parent == Piece).Count());
        FillRow((int)Lowest - Drop, At.Where(Cell => Cell.y == Lowest).Select(Cell => (int)Cell.x).ToArray());
    }

    // A mino on the top row away from the falling piece: the next spawn fails
    public static void BlockTopRow()
    {
        Fill(Falling().position.x <= 4 ? 9 : 0, 19);
    }

    // The special-piece counter at its threshold: the next drawn preview is special
    public static void ForceSpecial()
    {
        TetroMinoManager Tetro = Find<TetroMinoManager>();
        Tetro.SpecialCube_Value = Tetro.SpecialCube_Threshold;
    }

    // Minos of cleared rows on their way to the orb
    public static Mino_Controller[] Souls()
    {
        return Host.FindAll<Mino_Controller>().Where(Mino => Mino.GetComponent<SpriteRenderer>().sprite.name == "Soul").ToArray();
    }

    // The values read frame by frame over the seconds, each once, sorted
    public static T[] Watch<T>(Session S, Func<T> Read, float Seconds)
    {
        HashSet<T> Seen = new HashSet<T>();
        for (float Time = 0; Time < Seconds; Time += 1 / 30f)
        {
            S.Run("wait 0.03");
            Seen.Add(Read());
        }
        return Seen.OrderBy(Each => Each).ToArray();
    }

    // The screen line that starts with Head (the Skip-th such line)
    public static string Line(string Screen, string Head, int Skip = 0)
    {
        return Screen.Split('\n').Where(Each => Each.StartsWith(Head)).ElementAt(Skip);
    }

    // The queue line's names: the three previews, then the one over the bot's head
    public static string[] Queue(string Screen)
    {
        string[] Words = Line(Screen, "queue:").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        return new[] { Words[1], Words[2], Words[3], Words[6] };
    }

    // How many of the mark the board shows
    public static int Count(string Screen, char Mark)
    {
        return Screen.Split('\n').Where(Each => Each.StartsWith("|")).Sum(Each => Each.Count(Char => Char == Mark));
    }
}
