using UnityEngine;

public static class Grid
{
    // Board size
    public const int Grid_Width = 10;
    public const int Grid_Height = 20;

    // The mino in each cell, null when the cell is free
    public static Transform[,] GridSlots = new Transform[Grid_Width, Grid_Height];

    // Rounds a position to its cell
    public static Vector2 RoundVect2(Vector2 Vec)
    {
        return new Vector2(Mathf.Round(Vec.x), Mathf.Round(Vec.y));
    }

    // Says if a cell is on the board
    public static bool IsInsideBorder(Vector2 Pos)
    {
        return Pos.x >= 0 && Pos.x < Grid_Width && Pos.y >= 0 && Pos.y < Grid_Height;
    }

    // Says if a cell of the row is taken
    public static bool IsTopRowNotEmpty(int Row)
    {
        for (int X = 0; X < Grid_Width; X++)
        {
            if (GridSlots[X, Row] != null)
            {
                return true;
            }
        }

        return false;
    }

    // Deletes the full rows, drops the rows above them and reports the clear
    public static void DeleteFullRows()
    {
        int Rows = 0;
        int Y = 0;

        while (Y < Grid_Height)
        {
            if (IsRowFull(Y))
            {
                DeleteRow(Y);
                DropRowsAbove(Y);
                Rows++;
                // The row that dropped into Y is looked at again
            }
            else
            {
                Y++;
            }
        }

        if (Rows > 0)
        {
            for (int Row = 0; Row < Rows; Row++)
            {
                Object.FindObjectOfType<RageGauge_Controller>().UpdateRageValue();
                Object.FindObjectOfType<PoisonManager>().LevelUpPoison();
            }

            Object.FindObjectOfType<Orb_Controller>().MakeOrbGlow();
            Object.FindObjectOfType<GameManager>().CountClear(Rows);
        }
    }

    // Pushes every row up one and fills row 0 with grey minos, never all ten
    public static void AddRandomRowBelow()
    {
        // From the top down; PoisonManager only calls this while row 18 is free
        for (int Y = Grid_Height - 2; Y >= 0; Y--)
        {
            for (int X = 0; X < Grid_Width; X++)
            {
                if (GridSlots[X, Y] != null)
                {
                    GridSlots[X, Y + 1] = GridSlots[X, Y];
                    GridSlots[X, Y] = null;
                    GridSlots[X, Y + 1].position += new Vector3(0, 1, 0);
                }
            }
        }

        // One column always stays free
        int Gap = Random.Range(0, Grid_Width);

        for (int X = 0; X < Grid_Width; X++)
        {
            if (X != Gap && Random.Range(0, 2) == 0)
            {
                Transform Mino = Object.Instantiate(Object.FindObjectOfType<TetroMinoManager>().MonoCubePrefab, new Vector3(X, 0, 0), Quaternion.identity) as Transform;
                Mino.GetComponent<Mino_Controller>().MakeMinoDead();
                GridSlots[X, 0] = Mino;
            }
        }
    }

    // Says if every cell of the row is taken
    private static bool IsRowFull(int Row)
    {
        for (int X = 0; X < Grid_Width; X++)
        {
            if (GridSlots[X, Row] == null)
            {
                return false;
            }
        }

        return true;
    }

    // Sends the souls of the row's minos to the orb and frees its cells
    private static void DeleteRow(int Row)
    {
        for (int X = 0; X < Grid_Width; X++)
        {
            GridSlots[X, Row].GetComponent<Mino_Controller>().ReleaseSoul();
            GridSlots[X, Row] = null;
        }
    }

    // Drops every row above Row by one
    private static void DropRowsAbove(int Row)
    {
        for (int Y = Row + 1; Y < Grid_Height; Y++)
        {
            for (int X = 0; X < Grid_Width; X++)
            {
                if (GridSlots[X, Y] != null)
                {
                    GridSlots[X, Y - 1] = GridSlots[X, Y];
                    GridSlots[X, Y] = null;
                    GridSlots[X, Y - 1].position += new Vector3(0, -1, 0);
                }
            }
        }
    }
}
