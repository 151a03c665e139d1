// The engine's part, not Unity: the two scenes built in code, with the inspector fields,
// animation events and GUI bindings that Unity's scene files would hold.
using UnityEngine;

namespace Player
{
    public partial class Game
    {
        // Current scene's objects that the frame loop, the buttons and the screen use
        private MainMenuManager Menu;
        private GameManager Manager;
        private UI_Manager Ui;
        private Help_Manager Help;
        private RageGauge_Controller Rage;
        private PBValueBinder BarL, BarR;
        private MinoManager Minos;
        private Bot_Controller Bot;
        private FPSCounter Fps;
        /// <summary>
        /// Slots 0 to 2 are the queue points under TetroMinoManager and slot 3 is the bot's
        /// OverHeadPoint; Screen's Preview reads them by index.
        /// </summary>
        private Transform[] QueuePoints;

        // Scene 0: the main menu
        private void BuildMainMenu()
        {
            // Clearing first keeps any field set by the old scene from carrying into this one:
            // Screen treats a null Manager as the main menu, and the play, leaderboard and exit
            // commands need Menu.
            ForgetScene();
            GoogleAPIManager Google = new GameObject("GoogleAPIManager").AddComponent<GoogleAPIManager>();
            Menu = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
            Menu.GAPIManager = Google;
        }

        // Scene 1: the game
        private void BuildGameScene()
        {
            ForgetScene();

            // Game manager with its block parents
            GameObject ManagerObj = new GameObject("GameManager");
            Manager = ManagerObj.AddComponent<GameManager>();
            // DrawBoard tells pieces apart by these two parents: minos directly under DeadCubes,
            // and minos whose piece sits under CubeBlocks.
            Manager.CubeBlocks = Make("CubeBlocks", ManagerObj.transform, Vector3.zero).transform;
            Manager.DeadCubes = Make("DeadCubes", ManagerObj.transform, Vector3.zero).transform;
            Manager.LevelSpeed = 1;
            Manager.MaxRageValue = 10;
            Manager.IsSpecialsAvailable = 1;

            // Later-panel background: TetroMinoManager moves QueuePoint_02 by its x
            Make("DLBG_Later", null, new Vector3(0.1f, 0, 0));

            // Tetromino manager right of the board, with its queue points and prefabs
            GameObject TetroObj = Make("TetroMinoManager", null, new Vector3(10, 0, 0));
            TetroMinoManager Tetro = TetroObj.AddComponent<TetroMinoManager>();
            // There are four slots but the loop fills three, at local x 2, 4 and 6 and y 16, at
            // half size; slot 3 is set to OverHead further down.
            QueuePoints = new Transform[4];
            for (int index = 0; index < 3; index++)
            {
                QueuePoints[index] = Make("QueuePoint_0" + index, TetroObj.transform, new Vector3(2 + 2 * index, 16, 0)).transform;
                QueuePoints[index].localScale = new Vector3(0.5f, 0.5f, 0.5f);
            }
            Tetro.TetrominoPrefabs = Prefabs.MakeTetrominoes();
            Tetro.MonoCubePrefab = Prefabs.MakeMonoCube();

            // Bot over the board, its spawner at row 18
            GameObject BotObj = Make("Bot", null, new Vector3(4, 20, 0));
            Bot = BotObj.AddComponent<Bot_Controller>();
            Animator BotAnimator = BotObj.AddComponent<Animator>();
            BotObj.AddComponent<SpawnTrigger_Controller>();
            Make("Spawner", BotObj.transform, new Vector3(0, -2, 0)).AddComponent<TetrominoSpawner>();
            Transform OverHead = Make("OverHeadPoint", BotObj.transform, new Vector3(0, 1.5f, 0)).transform;
            OverHead.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            Bot.BotAnimator = BotAnimator;
            Bot.OverHeadPoint = OverHead;
            // Uses the same local offset as the Spawner, so both end at the same point.
            Bot.FinalQueuePoint = Make("FinalQueuePoint", BotObj.transform, new Vector3(0, -2, 0)).transform;
            // Matches the bot's starting x of 4.
            Bot.StartColumn = 4;
            QueuePoints[3] = OverHead;
            // Both events are on the Release clip, at 0 s and 0.25 s, so the lerp call is placed a
            // quarter second before the spawn call.
            Host.AddClipEvent(BotAnimator, "Release", 0f, "LerpLastInQueueToSpawner");
            Host.AddClipEvent(BotAnimator, "Release", 0.25f, "SpawnLastInQueueToGrid");

            // Orb under the board
            GameObject OrbObj = Make("Orb", null, new Vector3(4.5f, -1.85f, -2));
            OrbObj.AddComponent<Orb_Controller>();
            OrbObj.AddComponent<Animator>();
            Make("Laser_Beam", OrbObj.transform, Vector3.zero).AddComponent<LineRenderer>().material = new Material { name = "Laser" };
            Make("FinalFlash", OrbObj.transform, Vector3.zero);

            // Rage gauge and its two bars
            Rage = new GameObject("RageGauge").AddComponent<RageGauge_Controller>();
            BarL = new GameObject("Bar_L").AddComponent<PBValueBinder>();
            BarR = new GameObject("Bar_R").AddComponent<PBValueBinder>();

            // No field keeps this one.
            new GameObject("PoisonManager").AddComponent<PoisonManager>();

            // Help dialog with its three labels, hidden
            GameObject HelpObj = new GameObject("Help_Manager");
            Help = HelpObj.AddComponent<Help_Manager>();
            // Hidden at start. IsHelpShown reads this panel's IsVisible, so the ok command is
            // refused until the panel is made visible.
            Hide(HelpObj.AddComponent<dfPanel>());
            // The labels start hidden too. Showing names the first visible one of Startup and
            // PowerOrb, or else DevilOrb.
            Help.Startup = MakeLabel("Startup", HelpObj.transform);
            Help.PowerOrb = MakeLabel("PowerOrb", HelpObj.transform);
            Help.DevilOrb = MakeLabel("DevilOrb", HelpObj.transform);

            // Fills Ui, which the resume, menu, continue, restart and skip commands check before
            // clicking.
            BuildUi();

            // Sound
            GameObject AudioObj = new GameObject("AudioManager");
            AudioObj.AddComponent<AudioSource>();
            AudioManager Audio = AudioObj.AddComponent<AudioManager>();
            Audio.Woosh = new AudioClip { name = "Woosh" };
            Audio.BlockUpdated = new AudioClip { name = "BlockUpdated" };
            Audio.BlockSettle = new AudioClip { name = "BlockSettle" };
            Audio.LaserInitiate = new AudioClip { name = "LaserInitiate" };
            Audio.LaserLoop = new AudioClip { name = "LaserLoop" };
            Audio.LaserExplosion = new AudioClip { name = "LaserExplosion" };

            // Mino sprites
            Minos = new GameObject("MinoManager").AddComponent<MinoManager>();
            Minos.GreySprite = new Sprite { name = "Grey" };
            Minos.SoulSprite = new Sprite { name = "Soul" };
            Minos.GlowMaterial = new Material { name = "Glow" };

            // Frame rate
            GameObject FpsObj = new GameObject("FPS");
            Fps = FpsObj.AddComponent<FPSCounter>();
            Fps.TextColor = Color.white;
            FpsObj.AddComponent<GUIText>().material = new Material { name = "Font" };
            // Game.FrameTime uses 1/60 s per frame while Application.targetFrameRate is not
            // positive.
            FpsObj.AddComponent<FPS_Lock>().TargetFPS = 30;

            BuildBackground();
        }

        // In-game overlay: fader, panels, elixir icons, pause menu
        private void BuildUi()
        {
            GameObject UiObj = new GameObject("UI_Manager");
            Ui = UiObj.AddComponent<UI_Manager>();
            Animator UiAnimator = UiObj.AddComponent<Animator>();
            // The Intro clip events run in time order: the enemy bot at 0.5 s, game set-up at 1.0
            // s and the start at 1.5 s.
            Host.AddClipEvent(UiAnimator, "Intro", 0.5f, "Event_SetEnemyBot");
            Host.AddClipEvent(UiAnimator, "Intro", 1.0f, "Event_InitiateGame");
            Host.AddClipEvent(UiAnimator, "Intro", 1.5f, "Event_StartGame");

            Ui.ScreenFader = Make("ScreenFader", UiObj.transform, Vector3.zero).AddComponent<dfTweenFloat>();
            // Every tween made in this method lasts 0.5 s.
            Ui.ScreenFader.Length = 0.5f;
            Ui.Pnl_GameOver = MakePanelTween("Pnl_GameOver", UiObj.transform);
            Ui.Pnl_Continue = MakePanelTween("Pnl_Continue", UiObj.transform);
            Ui.ElixirIcon = MakeIconTween("ElixirIcon", UiObj.transform);
            // Overrides the 64x64 size that MakeIconTween gives, so this icon is 72x72 while the
            // three in Pnl_Elixirs stay 64x64.
            Ui.ElixirIcon.GetComponent<dfSprite>().Size = new Vector2(72, 72);

            GameObject Elixirs = Make("Pnl_Elixirs", UiObj.transform, Vector3.zero);
            Elixirs.AddComponent<dfPanel>();
            // The three icon tweens are kept only as children of Pnl_Elixirs, whose transform is
            // handed to Ui.
            for (int index = 0; index < 3; index++)
            {
                MakeIconTween("Elixir_0" + index, Elixirs.transform);
            }
            Ui.Pnl_Elixirs = Elixirs.transform;

            Ui.Pnl_PauseMenu = Make("Pnl_PauseMenu", UiObj.transform, Vector3.zero).AddComponent<dfPanel>();
            // Hidden at start. IsPauseShown reads its IsVisible, so resume and menu are refused
            // until it shows.
            Hide(Ui.Pnl_PauseMenu);

            // GUI event bindings, as set in the GUI editor
            UI_Manager Bound = Ui;
            Ui.ElixirIcon.TweenCompleted += Sender => Bound.Event_ElixirIconUsed();
            Ui.Pnl_Continue.TweenCompleted += Sender => Bound.Event_ContinuePanelTweenCompleted();
            // Finishing the game-over slide starts the counting coroutine, which the skip command
            // cancels through CancelCountingEffect.
            Ui.Pnl_GameOver.TweenCompleted += Sender => Bound.StartCoroutine(Bound.InitiateCountingEffect());
        }

        // Background quad with its effects
        private void BuildBackground()
        {
            GameObject Quad = Make("Background", null, new Vector3(4.5f, 9.5f, 10));
            // A 512x512 texture. The cutter below takes a strip of it 128 pixels wide and full
            // height, starting at x 256.
            Quad.AddComponent<SpriteRenderer>().material = new Material { name = "Background", mainTexture = new Texture(512, 512) };
            Mesh QuadMesh = new Mesh();
            // UVs for four corners: bottom-left, bottom-right, top-left, top-right.
            QuadMesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
            Quad.AddComponent<MeshFilter>().mesh = QuadMesh;
            Quad.AddComponent<TextureScroller>().Speed = 0.1f;
            Quad.AddComponent<UV_Offset>();
            TextureCutter Cutter = Quad.AddComponent<TextureCutter>();
            Cutter.RecLocation = new Vector2(256, 0);
            Cutter.RecSize = new Vector2(128, 512);

            CubeParticleEmitter Emitter = Quad.AddComponent<CubeParticleEmitter>();
            Emitter.ParticlePrefab = new GameObject[] { Prefabs.MakeParticleCube("Cube_A"), Prefabs.MakeParticleCube("Cube_B") };
            Emitter.MaxParticleCount = 8;
            Emitter.ParticleSpeed = 4;
        }

        // Drops the last scene's references
        private void ForgetScene()
        {
            // Only these fields are cleared; nothing is destroyed here. Game.Frame skips the bar
            // binding while Rage or a bar is null.
            Menu = null;
            Manager = null;
            Ui = null;
            Help = null;
            Rage = null;
            BarL = BarR = null;
            Minos = null;
            Bot = null;
            Fps = null;
            QueuePoints = null;
        }

        /// <summary>
        /// Parent is set before localPosition, so LocalPos is relative to the parent; with a null
        /// parent it is the world position.
        /// </summary>
        private static GameObject Make(string Name, Transform Parent, Vector3 LocalPos)
        {
            GameObject Ret_Obj = new GameObject(Name);
            if (Parent != null)
            {
                Ret_Obj.transform.parent = Parent;
            }
            Ret_Obj.transform.localPosition = LocalPos;
            return Ret_Obj;
        }

        private static void Hide(dfControl Control)
        {
            // Clears both IsEnabled and IsVisible, though the Is...Shown checks read only
            // IsVisible.
            Control.IsEnabled = Control.IsVisible = false;
        }

        private static dfLabel MakeLabel(string Name, Transform Parent)
        {
            dfLabel Ret_Label = Make(Name, Parent, Vector3.zero).AddComponent<dfLabel>();
            Hide(Ret_Label);
            return Ret_Label;
        }

        // A sliding panel; the tween moves the panel's object
        private static dfTweenVector3 MakePanelTween(string Name, Transform Parent)
        {
            GameObject Panel = Make(Name, Parent, Vector3.zero);
            Panel.AddComponent<dfPanel>();
            dfTweenVector3 Ret_Tween = Panel.AddComponent<dfTweenVector3>();
            Ret_Tween.Length = 0.5f;
            // Each value the tween produces is written to the panel's local position.
            Ret_Tween.Target = Value => Panel.transform.localPosition = Value;
            return Ret_Tween;
        }

        // An icon whose tween drives its sprite's Size
        private static dfTweenVector2 MakeIconTween(string Name, Transform Parent)
        {
            dfSprite Icon = Make(Name, Parent, Vector3.zero).AddComponent<dfSprite>();
            Icon.Size = new Vector2(64, 64);
            dfTweenVector2 Ret_Tween = Icon.gameObject.AddComponent<dfTweenVector2>();
            Ret_Tween.Length = 0.5f;
            // The tween drives the sprite's Size, so the icon changes size in place rather than
            // moving.
            Ret_Tween.Target = Value => Icon.Size = Value;
            return Ret_Tween;
        }
    }
}
