/*
 * Tags a tetromino Normal, God or Poison to choose its controller.
 */
using UnityEngine;

public class TetroMinoTypes : MonoBehaviour
{
    // Public Vars
    public TetroMinoType Type;

    // Unit Types
    public enum TetroMinoType
    {
        Normal,
        God,
        Poison
    }
}
