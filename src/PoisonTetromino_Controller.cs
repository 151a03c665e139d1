using System.Collections;
using UnityEngine;

/// <summary>
/// This script is responsible for the updating
/// the poison mino's position in the grid.
/// </summary>
public class PoisonTetromino_Controller : MonoBehaviour
{

    #region Private Variables

    /// <summary>
    /// Time of the last downward step; the automatic fall waits until LevelSpeed seconds have
    /// passed since this.
    /// </summary>
    private float LastFallTime;
    /// <summary>
    /// Gates input handling and the blink loop; set in EnableBlock and cleared when the piece
    /// settles or a swipe drop starts.
    /// </summary>
    private bool UserControllable;

    private Vector2 DragStartPos;

    // Track whether a drag movement has occured.
    private bool IsDragged = false;

    /// <summary>
    /// The amount of pixel delta from the starting position 
    /// to consider as a drag. Increasing this value will
    /// require more movement length to register as a drag.
    /// </summary>
    private float DragThresholdValue = 1.5f;

    /// <summary>
    /// Screen position where the current touch began, used to measure a swipe when the touch ends.
    /// </summary>
    private Vector2 SwipeStartPos;

    private float SwipeStartTime;

    /// <summary>
    /// Set after a downward drag so the piece can't also slide sideways until the touch ends.
    /// </summary>
    private bool Lock_Horrizontal = false;

    /// <summary>
    /// Set after a sideways drag so a downward drag is ignored until the touch ends.
    /// </summary>
    private bool Lock_Vertical = false;

    #endregion

    #region Inspector Assigned
    public Color TrailColor;

    /// <summary>
    /// Trail object placed and tinted by SetTetrominoTrail when a swipe drop starts.
    /// </summary>
    public Transform MotionBlurTrail;
    #endregion

    #region MonoBehaviours Methods
    private void Start()
    {
        // Only the first child mino gets its glow set, since this piece is treated as a single
        // mino.
        Mino_Controller SingleMino = GetComponentInChildren<Mino_Controller>();
        SingleMino.SetGlowQuads(TrailColor, 1, 16);
    }
    #endregion

    public void EnableBlock()
    {
        // A blocked row 19 or an invalid spawn spot ends the game, and the piece is never enabled.
        if (Grid.IsTopRowNotEmpty(19) || !IsValidGridPosition())
        {
            FindObjectOfType<GameManager>().GameOver();
            Destroy(this.gameObject);
            return;
        }

        UserControllable = true;
        StartCoroutine(MakePoisonMinoBlinking(0.15f));
    }

    /// <summary>
    /// Check if the tetrominos in the scene are all inside the
    /// borders of the game world.
    /// </summary>
    /// <returns>False if a tetromino dissatisfy the requirements.</returns>
    bool IsValidGridPosition()
    {
        // Every child mino must pass both checks; a single failure rejects the whole position.
        Mino_Controller[] childMinos = transform.GetComponentsInChildren<Mino_Controller>();

        foreach (Mino_Controller childMino in childMinos)
        {
            Vector2 roundedVect2 = Grid.RoundVect2(childMino.transform.position);

            if (!Grid.IsInsideBorder(roundedVect2))
            {
                return false;
            }

            if (!EmptySlotsAvailable((int)roundedVect2.x, (int)roundedVect2.y))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True if any slot from row 0 up to and including PoisonRow in this column is empty, so the
    /// piece may stand over a gap; for PoisonRow 3 rows 0 to 3 are checked.
    /// </summary>
    bool EmptySlotsAvailable(int Coloumn, int PoisonRow)
    {
        for (int y = 0; y < PoisonRow + 1; y++)
        {
            if (Grid.GridSlots[Coloumn, y] == null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Updates the grid array with the rounded positions
    /// of the blocks.
    /// </summary>
    void PlaceMinoToGrid()
    {
        // Only the first child is written into the grid, so this assumes a one-mino piece.
        Transform ChildMino = transform.GetChild(0);
        Vector2 roundedVect2 = Grid.RoundVect2(ChildMino.position);

        Grid.GridSlots[(int)roundedVect2.x, (int)roundedVect2.y] = ChildMino;
    }

    void Update()
    {
        if (UserControllable)
        {
            // Input is skipped while the game isn't in the Playing state, which also holds back
            // the automatic fall.
            if (FindObjectOfType<GameManager>().State == GameManager.GameStates.Playing)
            {
                UpdateInputs();
            }
        }
    }

    /// <summary>
    /// Prevents the traditional rotation behaviour.
    /// </summary>
    public void ResetMinoRotation()
    {
        Mino_Controller[] childMinos = transform.GetComponentsInChildren<Mino_Controller>();

        foreach (Mino_Controller currentMino in childMinos)
        {
            // Reset the rotation to unity's default Quaternion coordinates
            currentMino.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// The poison manager is told before the mino itself is switched to its poison state.
    /// </summary>
    void ActivatePoisonCube()
    {
        FindObjectOfType<PoisonManager>().AddPoisonBlock();

        Mino_Controller SingleMino = transform.GetComponentInChildren<Mino_Controller>();
        SingleMino.ActivatePoisonCube();
    }

    /// <summary>
    /// Alternates hidden and shown every BlinkInterval seconds; with 0.15 a full blink takes 0.3 s.
    /// Stops once UserControllable turns false, possibly leaving the mino hidden.
    /// </summary>
    IEnumerator MakePoisonMinoBlinking(float BlinkInterval)
    {
        while (UserControllable)
        {
            ShowHidePoisonMino(false);
            yield return new WaitForSeconds(BlinkInterval);

            ShowHidePoisonMino(true);
            yield return new WaitForSeconds(BlinkInterval);
        }
    }

    void ShowHidePoisonMino(bool Show)
    {
        // The renderer sits on the grandchild; without one there is nothing to toggle.
        if (transform.GetChild(0).childCount > 0)
        {
            transform.GetChild(0).GetChild(0).GetComponent<Renderer>().enabled = Show;
        }
    }

    IEnumerator BringTetrominoDown()
    {
        FindObjectOfType<AudioManager>().Play_Woosh();

        // Steps down one cell per frame until MoveBlock_Down settles the piece and disables this
        // component.
        while (this.enabled)
        {
            MoveBlock_Down();
            yield return null;
        }
    }

    void SetTetrominoTrail()
    {
        // Trail offset and width depend on the piece name and its current z rotation.
        TetroMinoManager.TrailData TetrominoTrailData = TetroMinoManager.GetTrailData(gameObject.name, TetroMinoManager.GetTetrominoOrientation((int)transform.rotation.eulerAngles.z));

        // Z is forced to 0.5 so the trail sits behind the piece.
        Vector3 LocalTrailPos = new Vector3(TetrominoTrailData.LocalTrailPos.x, TetrominoTrailData.LocalTrailPos.y, 0.5f);
        MotionBlurTrail.localPosition = LocalTrailPos;

        MotionBlurTrail.GetComponent<TrailRenderer>().startWidth = TetrominoTrailData.TrailWidth;
        MotionBlurTrail.GetComponent<TrailRenderer>().endWidth = TetrominoTrailData.TrailWidth;
        MotionBlurTrail.GetComponent<TrailRenderer>().material.SetColor("_TintColor", TrailColor);

        MotionBlurTrail.GetComponent<TrailRenderer>().enabled = true;
    }

    #region Input Handling Methods
    // Updates the moving controls of the block.
    void UpdateInputs()
    {
        // Only touch input is routed here; the keyboard handler is left out of the update path.
        TouchInput_ANDROID();
    }

    void Input_WINDOWS()
    {
        if (Input.GetKeyUp(KeyCode.A))
        {
            MoveBlock_Left();
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            MoveBlock_Right();
        }
        else if (Input.GetKey(KeyCode.S) || Time.time - LastFallTime >= FindObjectOfType<GameManager>().LevelSpeed)
        {
            MoveBlock_Down();
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            SetTetrominoTrail();

            StartCoroutine(BringTetrominoDown());

            // Control is dropped after the fall coroutine starts, which also ends the blink loop.
            UserControllable = false;
        }
    }

    void TouchInput_ANDROID()
    {
        // Track a single touch as a direction control.
        if (Input.touchCount > 0)
        {
            // Get the first touch
            Touch ScreenTouch = Input.GetTouch(0);

            if (ScreenTouch.phase == TouchPhase.Began)
            {
                DragStartPos = ScreenTouch.position;

                SwipeStartPos = ScreenTouch.position;
                SwipeStartTime = Time.time;
            }
            else if (ScreenTouch.phase == TouchPhase.Moved)
            {
                // Get the delta pixel distances
                int DistanceX = (int)(ScreenTouch.position.x - DragStartPos.x) / 24;
                int DistanceY = (int)(ScreenTouch.position.y - DragStartPos.y) / 24;

                if (!Lock_Horrizontal)
                {
                    // Check if we dragged to the right?
                    if (DistanceX > DragThresholdValue)
                    {
                        MoveBlock_Right();
                        // Reset the anchor so each further 48 px of drag makes one more move.
                        DragStartPos = ScreenTouch.position;

                        // Activate vertical lock so that a left/right drag will not be 
                        // true is the block is currently under control downwards.
                        Lock_Vertical = true;
                        IsDragged = true;
                    }
                    // Check if we dragged drag to the left?
                    else if (DistanceX < (-DragThresholdValue))
                    {
                        MoveBlock_Left();
                        DragStartPos = ScreenTouch.position;

                        // Activate vertical lock so that a left/right drag will not be 
                        // true is the block is currently under control downwards.
                        Lock_Vertical = true;
                        IsDragged = true;
                    }
                }
                // Check if we dragged down?
                if (DistanceY < (-DragThresholdValue))
                {
                    if (!Lock_Vertical)
                    {
                        MoveBlock_Down();
                        DragStartPos = ScreenTouch.position;

                        // Let our block follow the drag path only. 
                        // We dont want our block to start sliding 
                        // side ways while going down.
                        Lock_Horrizontal = true;
                        IsDragged = true;
                    }
                }
            }
            else if (ScreenTouch.phase == TouchPhase.Stationary)
            {
                // Holding still after a downward drag keeps the piece moving down every frame.
                if (IsDragged && !Lock_Vertical)
                {
                    MoveBlock_Down();
                }
                // Let block slide if no move was detected
                else if ((Time.time - LastFallTime) >= FindObjectOfType<GameManager>().LevelSpeed)
                {
                    MoveBlock_Down();
                }
            }
            else if (ScreenTouch.phase == TouchPhase.Ended)
            {
                // The swipe is measured from the touch start, not from the drag anchor that moves.
                Vector2 Distance = ScreenTouch.position - SwipeStartPos;
                float VertDistance = Mathf.Abs(Distance.y);

                float Time_Difference = (Time.time - SwipeStartTime);

                Distance.Normalize();

                // A fast drop needs over 100 px of vertical travel in under 0.2 s.
                if (VertDistance > 100.0f && Time_Difference < 0.2)
                {
                    // After normalising, |x| under 0.5 means the swipe is within about 30 degrees
                    // of straight down.
                    if (Distance.y < 0.0f && Distance.x < 0.5f && Distance.x > (-0.5f))
                    {
                        SetTetrominoTrail();

                        UserControllable = false;
                        StartCoroutine(BringTetrominoDown());
                    }
                }

                // Unlock the block so that it gets to accept draging both 
                // left/right and down.
                Lock_Horrizontal = false;
                Lock_Vertical = false;
                IsDragged = false;
            }
        }
        // Let block slide if no touches were detected
        else if ((Time.time - LastFallTime) >= FindObjectOfType<GameManager>().LevelSpeed)
        {
            MoveBlock_Down();
        }
    }
    #endregion

    /// <summary>
    /// Move the current mino to the right.
    /// </summary>
    void MoveBlock_Right()
    {
        // Move first, then test, and undo if the new spot is invalid.
        transform.position += new Vector3(1f, 0f, 0f);

        if (IsValidGridPosition())
        {
            // We made a valid move so play the feedback sound.
            FindObjectOfType<AudioManager>().Play_BlockUpdated();
        }
        else
        {
            // Undo our changes in coordinates.
            transform.position += new Vector3(-1f, 0f, 0f);
        }
    }

    /// <summary>
    /// Move the current mino to the left.
    /// </summary>
    void MoveBlock_Left()
    {
        transform.position += new Vector3(-1f, 0f, 0f);

        if (IsValidGridPosition())
        {
            // We made a valid move so play the feedback sound.
            FindObjectOfType<AudioManager>().Play_BlockUpdated();
        }
        else
        {
            // Undo our changes in coordinates.
            transform.position += new Vector3(1f, 0f, 0f);
        }
    }

    /// <summary>
    /// Move the current mino down.
    /// </summary>
    void MoveBlock_Down()
    {
        transform.position += new Vector3(0f, -1f, 0f);

        // A failed downward step means the piece has landed: undo the step, then lock it into the
        // grid.
        if (!IsValidGridPosition())
        {
            transform.position += new Vector3(0f, 1f, 0f);

            // Must be in the grid before full rows are cleared so this cell counts.
            PlaceMinoToGrid();
            ActivatePoisonCube();

            Grid.DeleteFullRows();

            // Release this tetromino here.
            FindObjectOfType<Bot_Controller>().Event_ReleaseTetromino();

            // The settle sound plays only for pieces still under player control, not after a swipe
            // drop.
            if (UserControllable)
                FindObjectOfType<AudioManager>().Play_BlockSettle();

            // Disabling ends the BringTetrominoDown loop and stops further Update calls.
            this.enabled = false;
            UserControllable = false;
        }

        // Any downward step, landed or not, restarts the fall timer.
        LastFallTime = Time.time;
    }
}
