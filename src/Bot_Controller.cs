using UnityEngine;
using System.Collections;

public class Bot_Controller : MonoBehaviour
{
    // Public Vars
    public Animator BotAnimator;
    public Transform OverHeadPoint;         // Preview of the next piece
    public Transform FinalQueuePoint;       // Where that preview lerps before it spawns
    public int StartColumn = 4;

    // Releases the piece over the bot's head
    public void Event_ReleaseTetromino()
    {
        // The clip's events lerp the preview to the spawner and spawn it
        BotAnimator.SetTrigger("Release");
    }

    // Moves the bot to a random column within the spawn range of the piece over its head
    public void MoveBotToRandomPoint()
    {
        TetroMinoManager.TetrominoSpawnRange Range = TetroMinoManager.GetSpawnRange(OverHeadPoint.GetChild(0).name);

        // Max is already one past the last column
        Vector3 Pos = transform.position;
        Pos.x = Random.Range(Range.Min, Range.Max);
        transform.position = Pos;
    }

    // Explodes the bot, counts the kill and brings it back into play
    public IEnumerator DestroyBot()
    {
        BotAnimator.SetTrigger("Explode");
        FindObjectOfType<GameManager>().CountKill();

        yield return new WaitForSeconds(1.0f);

        FindObjectOfType<GameManager>().InitializeBot();
    }
}
