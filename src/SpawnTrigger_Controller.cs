/*
 * Passes two animation events to TetroMinoManager: one destroys the last queued piece, the other
 * pops the next onto the grid.
 */
using UnityEngine;

public class SpawnTrigger_Controller : MonoBehaviour
{

    // Called by AnimStartLocation.
    void LerpLastInQueueToSpawner()
    {
        FindObjectOfType<TetroMinoManager>().DestroyLastInQueue();
    }

    // Called by AnimEndLocation.
    void SpawnLastInQueueToGrid()
    {
        FindObjectOfType<TetroMinoManager>().PopNextTetroMino();
    }
}
