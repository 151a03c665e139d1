// The engine's part, not Unity: the prefab assets that the game scene's inspector fields point at.
// All art is blank placeholders (sprites and materials that only carry a name).
using UnityEngine;

namespace Player
{
    public static class Prefabs
    {
        // Piece names in the order TetroMinoManager expects (0 to 6)
        private static readonly string[] PieceNames = { "I", "J", "L", "O", "S", "T", "Z" };

        // Mino cells of each piece, the pivot on a mino at (0, 0)
        private static readonly int[][] PieceCells =
        {
            new int[] { -1, 0, 0, 0, 1, 0, 2, 0 },      // I
            new int[] { -1, 1, -1, 0, 0, 0, 1, 0 },     // J
            new int[] { 1, 1, -1, 0, 0, 0, 1, 0 },      // L
            new int[] { 0, 0, 1, 0, 0, 1, 1, 1 },       // O
            new int[] { -1, 0, 0, 0, 0, 1, 1, 1 },      // S
            new int[] { 0, 1, -1, 0, 0, 0, 1, 0 },      // T
            new int[] { -1, 1, 0, 1, 0, 0, 1, 0 }       // Z
        };

        private static readonly Color[] TrailColors =
        {
            new Color(0, 1, 1, 1), new Color(0, 0, 1, 1), new Color(1, 0.5f, 0, 1), new Color(1, 1, 0, 1),
            new Color(0, 1, 0, 1), new Color(0.6f, 0, 1, 1), new Color(1, 0, 0, 1)
        };

        // Builds the nine tetromino prefabs: 0-6 normal, 7 god, 8 poison
        public static GameObject[] MakeTetrominoes()
        {
            GameObject[] Ret_Prefabs = new GameObject[9];

            for (int index = 0; index < 7; index++)
            {
                GameObject Root = new GameObject("Tetromino_" + PieceNames[index]);
                Root.AddComponent<TetroMinoTypes>().Type = TetroMinoTypes.TetroMinoType.Normal;

                // Minos first, so that each one keeps its Glow as child 0
                int[] Cells = PieceCells[index];
                for (int mino = 0; mino < 4; mino++)
                {
                    MakeMino(PieceNames[index], Root.transform, new Vector3(Cells[mino * 2], Cells[mino * 2 + 1], 0));
                }

                Tetromino_Controller Controller = Root.AddComponent<Tetromino_Controller>();
                Controller.TrailColor = TrailColors[index];
                Controller.MotionBlurTrail = MakeTrail(Root.transform);
                Root.AddComponent<TetroLerp_Controller>();

                Host.MakePrefab(Root);
                Ret_Prefabs[index] = Root;
            }

            // God and poison pieces: the single mino MUST be child 0
            GameObject God = MakeSpecial("God", TetroMinoTypes.TetroMinoType.God);
            SunTetromino_Controller Sun = God.AddComponent<SunTetromino_Controller>();
            Sun.TrailColor = new Color(1, 1, 0.5f, 1);
            Sun.MotionBlurTrail = God.transform.FindChild("MotionBlurTrail");
            Ret_Prefabs[7] = God;

            GameObject Poison = MakeSpecial("Poison", TetroMinoTypes.TetroMinoType.Poison);
            PoisonTetromino_Controller Devil = Poison.AddComponent<PoisonTetromino_Controller>();
            Devil.TrailColor = new Color(0.5f, 0, 0.5f, 1);
            Devil.MotionBlurTrail = Poison.transform.FindChild("MotionBlurTrail");
            Ret_Prefabs[8] = Poison;

            return Ret_Prefabs;
        }

        // A one-mino special piece with its trail, its controller added by the caller
        private static GameObject MakeSpecial(string Name, TetroMinoTypes.TetroMinoType Type)
        {
            GameObject Ret_Root = new GameObject("Tetromino_" + Name);
            Ret_Root.AddComponent<TetroMinoTypes>().Type = Type;
            MakeMino(Name, Ret_Root.transform, Vector3.zero);
            MakeTrail(Ret_Root.transform);
            Ret_Root.AddComponent<TetroLerp_Controller>();
            Host.MakePrefab(Ret_Root);
            return Ret_Root;
        }

        // The debug mono cube: a single mino with its Glow
        public static Transform MakeMonoCube()
        {
            Transform Ret_Mino = MakeMino("Mono", null, Vector3.zero);
            Ret_Mino.name = "MonoCube";
            Host.MakePrefab(Ret_Mino.gameObject);
            return Ret_Mino;
        }

        // Placeholder cubes for the background particles
        public static GameObject MakeParticleCube(string Name)
        {
            GameObject Ret_Cube = new GameObject(Name);
            Ret_Cube.AddComponent<SpriteRenderer>().sprite = new Sprite { name = Name };
            Host.MakePrefab(Ret_Cube);
            return Ret_Cube;
        }

        // One mino: sprite, Mino_Controller and a "Glow" child (its child 0)
        private static Transform MakeMino(string SpriteName, Transform Parent, Vector3 LocalPos)
        {
            GameObject Mino = new GameObject("Mino");
            if (Parent != null)
            {
                Mino.transform.parent = Parent;
            }
            Mino.transform.localPosition = LocalPos;
            Mino.AddComponent<SpriteRenderer>().sprite = new Sprite { name = SpriteName };
            Mino.AddComponent<Mino_Controller>();

            GameObject Glow = new GameObject("Glow");
            Glow.transform.parent = Mino.transform;
            Glow.transform.localPosition = Vector3.zero;
            Glow.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Glow" };
            return Mino.transform;
        }

        // The hidden trail shown on a hard drop
        private static Transform MakeTrail(Transform Parent)
        {
            GameObject Trail = new GameObject("MotionBlurTrail");
            Trail.transform.parent = Parent;
            Trail.transform.localPosition = Vector3.zero;
            TrailRenderer Renderer = Trail.AddComponent<TrailRenderer>();
            Renderer.material = new Material { name = "Trail" };
            Renderer.enabled = false;
            return Trail.transform;
        }
    }
}
