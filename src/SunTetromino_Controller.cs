using System.Collections;
using UnityEngine;

/// <summary>
/// This script is responsible for the updating
/// the god mino's position in the grid.
/// </summary>
public class SunTetromino_Controller : MonoBehaviour
{

    #region Private Variables

    /// <summary>
    /// Time of the last downward step; the automatic fall waits until LevelSpeed seconds have
    /// passed since this.
    /// </summary>
    private float LastFallTime;
    /// <summary>
    /// Gates input handling and the blink loop; cleared when the piece settles or a swipe drop
    /// starts.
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
    public Transform MotionBlurTrail;
    #endregion

    #region MonoBehaviours Methods
    void Start()
    {
        Mino_Controller[] ChildMinos = GetComponentsInChildren<Mino_Controller>();

        // Unlike the poison piece, every child mino gets the glow.
        foreach (Mino_Controller SingleMino in ChildMinos)
        {
            SingleMino.SetGlowQuads(TrailColor, 1, 16);
        }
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
        StartCoroutine(MakeGodMinoBlinking(0.15f));
    }

    /// <summary>
    /// Check if the tetrominos in the scene are all inside the
    /// borders of the game world.
    /// </summary>
    /// <returns>False if a tetromino dissatisfy the requirements.</returns>
    bool IsValidGridPosition()
    {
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
    /// True if any slot from row 0 up to and including GodsRow in this column is empty, so the
    /// piece may stand over a gap.
    /// </summary>
    bool EmptySlotsAvailable(int Coloumn, int GodsRow)
    {
        for (int y = 0; y < GodsRow + 1; y++)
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
        // Only the first child is written into the grid.
        Transform ChildMino = transform.GetChild(0);
        Vector2 roundedVect2 = Grid.RoundVect2(ChildMino.position);

        Grid.GridSlots[(int)roundedVect2.x, (int)roundedVect2.y] = ChildMino;
    }

    void Update()
    {
        if (UserControllable)
        {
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

    void KillTetrominos()
    {
        // Only the first child mino is marked dead.
        Mino_Controller SingleMino = transform.GetComponentInChildren<Mino_Controller>();

        SingleMino.MakeMinoDead();
    }

    IEnumerator MakeGodMinoBlinking(float BlinkInterval)
    {
        // Stops once UserControllable turns false, possibly leaving the mino hidden.
        while (UserControllable)
        {
            ShowHideGodMino(false);
            yield return new WaitForSeconds(BlinkInterval);

            ShowHideGodMino(true);
            yield return new WaitForSeconds(BlinkInterval);
        }
    }

    void ShowHideGodMino(bool Show)
    {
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

    #region Movement Related Methods

    /// <summary>
    /// Move the current mino to the right.
    /// </summary>
    void MoveBlock_Right()
    {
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

        // A failed downward step means the piece has landed: undo the step, lock it into the grid,
        // then mark it dead.
        if (!IsValidGridPosition())
        {
            transform.position += new Vector3(0f, 1f, 0f);

            PlaceMinoToGrid();
            KillTetrominos();

            // Runs after the mino is placed so its cell counts toward full rows.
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

        LastFallTime = Time.time;
    }

    void SetTetrominoTrail()
    {
        // Unlike the poison piece, the trail keeps its position and width and only gets tint and
        // sorting order.
        MotionBlurTrail.GetComponent<TrailRenderer>().material.SetColor("_TintColor", TrailColor);

        MotionBlurTrail.GetComponent<TrailRenderer>().enabled = true;

        MotionBlurTrail.GetComponent<TrailRenderer>().sortingOrder = 1;


    }

    #endregion

    void UpdateInputs()
    {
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
                // Integer division by 24 turns pixels into coarse steps, so a move needs at least
                // 48 px from the drag anchor.
                int DistanceY = (int)(ScreenTouch.position.y - DragStartPos.y) / 24;

                if (!Lock_Horrizontal)
                {
                    // Check if we dragged to the right?
                    if (DistanceX > DragThresholdValue)
                    {
                        MoveBlock_Right();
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
                Vector2 Distance = ScreenTouch.position - SwipeStartPos;
                float VertDistance = Mathf.Abs(Distance.y);

                float Time_Difference = (Time.time - SwipeStartTime);

                Distance.Normalize();

                // A fast drop needs over 100 px of vertical travel in under 0.2 s, within about 30
                // degrees of straight down.
                if (VertDistance > 100.0f && Time_Difference < 0.2)
                {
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
}
