// The engine's part, not Unity: the frame loop on a simulated clock and the typed commands,
// each turned into the button calls, keys and touch phases a phone would give.
using UnityEngine;

namespace Player
{
    public partial class Game
    {
        // Where every touch gesture starts, in screen pixels
        private static readonly Vector2 TouchStart = new Vector2(540, 960);

        // True once Application.Quit was called or "quit" was typed
        public bool Ended
        {
            get { return QuitTyped || Host.QuitRequested; }
        }

        private bool QuitTyped;

        // Starts the program: fresh engine, the scenes registered, the main menu loaded
        public Game(int Seed, string PrefsPath)
        {
            Host.Reset();
            Host.Seed(Seed);
            Host.PrefsPath = PrefsPath;
            Host.AddLayer("FX");
            Host.RegisterScene(0, BuildMainMenu);
            Host.RegisterScene(1, BuildGameScene);
            Host.LoadScene(0);
        }

        // Runs one typed command and returns the screen after it
        public string Run(string Command)
        {
            string[] Words = Command.Trim().Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (Words.Length == 0)
            {
                return Screen();
            }

            // Only hold and wait take a number of seconds
            string Note = null;
            bool Timed = Words[0] == "hold" || Words[0] == "wait";
            float Seconds = Timed && Words.Length > 1 ? ParseSeconds(Words[1]) : (Words[0] == "wait" ? 1 : 0.5f);
            if (Seconds < 0)
            {
                return "bad number: " + Words[1] + "\n";
            }

            switch (Words[0])
            {
                case "play": Note = Button(Menu != null, "play", () => Menu.OnButtonClick_Play()); break;
                case "leaderboard": Note = Button(Menu != null, "leaderboard", () => Menu.OnButtonClick_LeaderBoard()); break;
                case "exit": Note = Button(Menu != null, "exit", () => Menu.OnButtonClick_Exit()); break;
                case "ok": Note = Button(IsHelpShown(), "ok", () => Help.OnButtonClick_OK()); break;
                case "resume": Note = Button(IsPauseShown(), "resume", () => Ui.OnButtonClick_Resume()); break;
                case "menu": Note = Button(IsPauseShown(), "menu", () => Ui.OnButtonClick_MainMenu()); break;
                case "continue": Note = Button(IsUiState(UI_Manager.UIMenuStates.PNL_Continue), "continue", () => Ui.OnButtonClick_Continue()); break;
                case "restart": Note = Button(IsUiState(UI_Manager.UIMenuStates.PNL_GameOver), "restart", () => Ui.OnButtonClick_Restart()); break;
                case "skip": Note = Button(IsUiState(UI_Manager.UIMenuStates.PNL_GameOver), "skip", () => Ui.CancelCountingEffect()); break;
                case "esc": Frame(null, KeyCode.Escape); break;
                case "left": Swipe(-48, 0); break;
                case "right": Swipe(48, 0); break;
                case "down": Swipe(0, -48); break;
                case "drop": Swipe(0, -150); break;
                case "tap":
                    Frame(Touch(TouchStart, TouchPhase.Began));
                    Frame(Touch(TouchStart, TouchPhase.Ended));
                    break;
                case "hold":
                    Vector2 Below = TouchStart + new Vector2(0, -48);
                    Frame(Touch(TouchStart, TouchPhase.Began));
                    Frame(Touch(Below, TouchPhase.Moved));
                    Frames(Seconds, Touch(Below, TouchPhase.Stationary));
                    Frame(Touch(Below, TouchPhase.Ended));
                    break;
                case "wait": Frames(Seconds, null); break;
                case "quit": QuitTyped = true; return "bye\n";
                default:
                    return "unknown command: " + Words[0] + "\ncommands: play leaderboard exit ok resume menu continue restart skip esc left right down tap drop hold [N] wait N quit\n";
            }

            return (Note == null ? "" : Note + "\n") + Screen();
        }

        // A button press: the click, then its frame (and the new scene's first frame after a load)
        private string Button(bool OnScreen, string Name, System.Action Click)
        {
            if (!OnScreen)
            {
                return "there is no " + Name + " button on the screen";
            }

            int Level = Host.LoadedLevel;
            Click();
            Frame(null);
            if (Host.LoadedLevel != Level)
            {
                Frame(null);
            }
            return null;
        }

        // A drag: Began, Moved by (dx, dy), Ended, one frame each
        private void Swipe(float DX, float DY)
        {
            Vector2 End = TouchStart + new Vector2(DX, DY);
            Frame(Touch(TouchStart, TouchPhase.Began));
            Frame(Touch(End, TouchPhase.Moved));
            Frame(Touch(End, TouchPhase.Ended));
        }

        // Frames for the given seconds of simulated time, each with the same touch (or none)
        private void Frames(float Seconds, Touch[] Touches)
        {
            float Elapsed = 0;
            while (Elapsed < Seconds - 0.0001f && !Ended)
            {
                Elapsed += FrameTime();
                Frame(Touches);
            }
        }

        // One frame: input for it, Host.Step, then the property bindings
        private void Frame(Touch[] Touches, params KeyCode[] Keys)
        {
            if (Ended)
            {
                return;
            }
            if (Touches != null)
            {
                Host.SetTouches(Touches);
            }
            if (Keys.Length > 0)
            {
                Host.SetKeysUp(Keys);
            }

            Host.Step(FrameTime());

            // Property bindings: the rage values drive the bars
            if (Rage != null && BarL != null && BarR != null)
            {
                BarL.Scaling = Rage.Val_Left_Gauge;
                BarR.Scaling = Rage.Val_Right_Gauge;
            }
        }

        // One frame lasts 1 / targetFrameRate, 1/60 while it is unset
        private static float FrameTime()
        {
            return Application.targetFrameRate > 0 ? 1.0f / Application.targetFrameRate : 1.0f / 60;
        }

        private static Touch[] Touch(Vector2 Position, TouchPhase Phase)
        {
            return new Touch[] { new Touch { position = Position, phase = Phase } };
        }

        // Seconds as typed; -1 when it is not a number
        private static float ParseSeconds(string Text)
        {
            float Ret_Value;
            if (float.TryParse(Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Ret_Value) && Ret_Value >= 0)
            {
                return Ret_Value;
            }
            return -1;
        }
    }
}
