// The engine's part, not Unity: draws the screen as text, the board from the minos' positions
// and the HUD from the game's fields.
using System.Text;
using UnityEngine;

namespace Player
{
    public partial class Game
    {
        // The current screen as text
        public string Screen()
        {
            StringBuilder Text = new StringBuilder();
            // Only BuildGameScene sets Manager, so a null Manager means the main menu, whose
            // buttons are listed as fixed text.
            if (Manager == null)
            {
                Text.AppendLine("scene " + Host.LoadedLevel + ": main menu");
                Text.AppendLine("buttons: [play] [leaderboard] [exit]");
                return Text.ToString();
            }

            Text.AppendLine("scene " + Host.LoadedLevel + ": game");
            char[,] Board = DrawBoard();
            // Rows are printed from Grid_Height - 1 down to 0, so row 0 is the bottom line; each
            // row is framed by '|'.
            for (int Row = Grid.Grid_Height - 1; Row >= 0; Row--)
            {
                Text.Append('|');
                for (int Column = 0; Column < Grid.Grid_Width; Column++)
                {
                    Text.Append(Board[Column, Row]);
                }
                Text.AppendLine("|");
            }

            Text.AppendLine("state: " + Manager.State + "  score: " + Manager.Score);
            Text.AppendLine("lines: " + Manager.ClearedLines + "  4x: " + Manager.FourXClears + "  perfect: " + Manager.PerfectClears + "  kills: " + Manager.Kills);
            // Number prints two decimals, so a bar at scale 0.5 shows 0.50.
            Text.AppendLine("rage: L " + Number(BarL.transform.localScale.x) + "  R " + Number(BarR.transform.localScale.x));
            // The bot column is the bot's world x rounded to a whole number.
            Text.AppendLine("elixirs: " + Manager.ElixirRemaining + "  bot column: " + Mathf.Round(Bot.transform.position.x));
            // Slot 3 is the bot's OverHeadPoint.
            Text.AppendLine("queue: " + Preview(0) + " " + Preview(1) + " " + Preview(2) + "  over head: " + Preview(3));
            Text.AppendLine("shows: " + Showing());
            Text.AppendLine("fps: " + Fps.FPS_String);
            return Text.ToString();
        }

        // '@' falling, 'G' god, 'X' poison, '#' settled, '.' empty
        private char[,] DrawBoard()
        {
            char[,] Ret_Board = new char[Grid.Grid_Width, Grid.Grid_Height];
            for (int Column = 0; Column < Grid.Grid_Width; Column++)
            {
                for (int Row = 0; Row < Grid.Grid_Height; Row++)
                {
                    Ret_Board[Column, Row] = '.';
                }
            }

            // Minos are checked one at a time. When two land on the same cell, the one found later
            // overwrites the earlier mark.
            foreach (Mino_Controller Mino in Host.FindAll<Mino_Controller>())
            {
                SpriteRenderer Sprite = Mino.GetComponent<SpriteRenderer>();
                Transform Parent = Mino.transform.parent;
                // A mino with no parent, such as the mono cube prefab, is not drawn, and neither
                // is any mino showing the soul sprite.
                if (Parent == null || Sprite.sprite == Minos.SoulSprite)
                {
                    continue;
                }

                char Mark;
                // For settled minos under DeadCubes, the grey sprite marks '#' and any other
                // sprite marks 'X'.
                if (Parent == Manager.DeadCubes)
                {
                    Mark = Sprite.sprite == Minos.GreySprite ? '#' : 'X';
                }
                else if (Parent.parent != Manager.CubeBlocks)
                {
                    continue;   // a preview in the queue
                }
                else if (IsOn(Parent.GetComponent<Tetromino_Controller>()))
                {
                    Mark = '@';
                }
                else if (IsOn(Parent.GetComponent<SunTetromino_Controller>()))
                {
                    Mark = 'G';
                }
                else if (Parent.GetComponent<PoisonTetromino_Controller>() != null)
                {
                    // A poison piece is marked 'X' whether or not its controller is enabled.
                    Mark = 'X';
                }
                else
                {
                    // A piece under CubeBlocks whose controllers are disabled, and that has no
                    // poison controller, is drawn as settled.
                    Mark = '#';
                }

                // World positions are rounded to cells, so x 3.4 gives column 3. Minos that land
                // outside the grid are dropped.
                int Column = (int)Mathf.Round(Mino.transform.position.x);
                int Row = (int)Mathf.Round(Mino.transform.position.y);
                if (Column >= 0 && Column < Grid.Grid_Width && Row >= 0 && Row < Grid.Grid_Height)
                {
                    Ret_Board[Column, Row] = Mark;
                }
            }
            return Ret_Board;
        }

        private static bool IsOn(Behaviour Controller)
        {
            return Controller != null && Controller.enabled;
        }

        // Names of the previews on a queue point, "-" when empty
        private string Preview(int Point)
        {
            Transform Holder = QueuePoints[Point];
            if (Holder == null || Holder.childCount == 0)
            {
                return "-";
            }

            string Ret_Names = "";
            for (int index = 0; index < Holder.childCount; index++)
            {
                string Name = Holder.GetChild(index).name;
                // Several previews are joined with '+' and the 10-character "Tetromino_" prefix is
                // cut, so Tetromino_T and Tetromino_God give "T+God".
                Ret_Names += (index > 0 ? "+" : "") + (Name.StartsWith("Tetromino_") ? Name.Substring(10) : Name);
            }
            return Ret_Names;
        }

        // Which help, panel or menu shows
        private string Showing()
        {
            if (IsHelpShown())
            {
                // Falls back to DevilOrb when neither Startup nor PowerOrb is visible.
                string Item = Help.Startup.IsVisible ? "Startup" : Help.PowerOrb.IsVisible ? "PowerOrb" : "DevilOrb";
                return "help " + Item + "  [ok]";
            }
            if (IsPauseShown())
            {
                return "pause menu  [resume] [menu]";
            }
            if (IsUiState(UI_Manager.UIMenuStates.PNL_Continue))
            {
                // Counts down from 5: a timer value of 0.4 gives 5 - 0.4 * 5 = 3.00 s.
                return "continue " + Number(5 - Ui.ContinueTimerValue * 5) + " s  [continue]";
            }
            if (IsUiState(UI_Manager.UIMenuStates.PNL_GameOver))
            {
                return "game over  lines " + Ui.Buffer_ClearedLines + "  4x " + Ui.Buffer_FourXClears + "  perfect " + Ui.Buffer_PerfectClears
                    + "  kills " + Ui.Buffer_Kills + "  score " + Ui.Buffer_Score + "  [restart] [skip]";
            }
            return "-";
        }

        private bool IsHelpShown()
        {
            // Each of these checks is false while its manager is null, as on the main menu, so Run
            // reports the button as missing there.
            return Help != null && Help.GetComponent<dfPanel>().IsVisible;
        }

        private bool IsPauseShown()
        {
            return Ui != null && Ui.Pnl_PauseMenu.IsVisible;
        }

        private bool IsUiState(UI_Manager.UIMenuStates State)
        {
            return Ui != null && Ui.UIStates == State;
        }

        private static string Number(float Value)
        {
            // Invariant culture keeps the dot as the decimal separator whatever the machine's
            // locale.
            return Value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
