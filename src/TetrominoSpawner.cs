/*
 * Creates the active tetromino from a queued prefab at this spawner's x position, clamped to 0..9,
 * parents it under the game manager's block container and enables the controller that matches its
 * type. The first God and the first Poison spawn also open a one-time help panel, which freezes
 * play, and record that flag in PlayerPrefs.
 */
using UnityEngine;

public class TetrominoSpawner : MonoBehaviour
{
    // Spawns tetromino prefab
    public void SpwanNext(Transform Tetromino)
    {
        // 1) Instantiate the tetromino prefab
        Vector3 ActualPos = transform.position;

        // Clamp position
        if(ActualPos.x > 9)
        {
            // Example: a spawner at x=11.3 spawns at x=9, keeping y and z.
            ActualPos.x = 9;
        }
        else if(ActualPos.x < 0)
        {
            ActualPos.x = 0;
        }

        Transform NewTetromino = Instantiate(Tetromino, ActualPos, Quaternion.identity) as Transform;
        // Keeps the prefab's name, because the static name lookups strip a ten-character prefix
        // from it.
        NewTetromino.name = Tetromino.name;
        NewTetromino.parent = FindObjectOfType<GameManager>().CubeBlocks;
        
        // B) Enable controling those blocks
        if (NewTetromino.GetComponent<TetroMinoTypes>().Type == TetroMinoTypes.TetroMinoType.Normal)
        {
            NewTetromino.GetComponent<Tetromino_Controller>().EnableBlock();
        }
        else if (NewTetromino.GetComponent<TetroMinoTypes>().Type == TetroMinoTypes.TetroMinoType.God)
        {
            if(GameManager.Nfc_PO_PASSED < 1)
            {
                FindObjectOfType<Help_Manager>().ShowHelpMenu(Help_Manager.HelpItem.PowerOrb);
                GameManager.Nfc_PO_PASSED = 1;
                PlayerPrefs.SetInt("Nfc_PO_PASSED", GameManager.Nfc_PO_PASSED);
            }

            NewTetromino.GetComponent<SunTetromino_Controller>().EnableBlock();
        }
        else
        {
            // Any type other than Normal or God, so Poison, lands here.
            if (GameManager.Nfc_DO_PASSED < 1)
            {
                FindObjectOfType<Help_Manager>().ShowHelpMenu(Help_Manager.HelpItem.DevilOrb);
                GameManager.Nfc_DO_PASSED = 1;
                PlayerPrefs.SetInt("Nfc_DO_PASSED", GameManager.Nfc_DO_PASSED);
            }

            NewTetromino.GetComponent<PoisonTetromino_Controller>().EnableBlock();
        }

        // 3) Update Block count
        FindObjectOfType<PoisonManager>().UpdateCubeBlockCount();
    }
}
