using UnityEngine;
using System.Collections;

public class Tetromino_Controller : MonoBehaviour
{
    // Private Vars
    private float LastFallTime;
    private bool IsRotatable = true;
    private bool UserControllable = false;       // Tracks if the shape can controlled through user input
    /// <summary>
    /// Compared with drag amounts that are whole numbers, so in practice at least 2 steps of 24 px
    /// are needed.
    /// </summary>
    private float DragThresholdValue = 1.5f;

    // Public Vars
    public Color TrailColor;
    public Transform MotionBlurTrail;

    // Swipe variables
    private Vector2 DragStartPos;
    private bool IsDragged;

    private Vector2 SwipeStartPos;
    private float SwipeStartTime;

    private bool Lock_Horrizontal = false;
    private bool Lock_Vertical = false;

    // Enables the Unit
    public void EnableBlock()
    {
        // Start this block will be spawned after top row if it's not valid
        if(Grid.IsTopRowNotEmpty(19) || !IsValidGridPosition())
        {
            FindObjectOfType<GameManager>().GameOver();
            Destroy(this.gameObject);
            return;
        }

        // Set glow quad and layer-mask data
        Mino_Controller[] AllMinos = GetComponentsInChildren<Mino_Controller>();

        foreach(Mino_Controller MinoController in AllMinos)
        {
            MinoController.SetGlowQuads(TrailColor, 1, 12);
        }

        // Start user interaction
        UserControllable = true;

        // Get tetro rotation status
        IsRotatable = TetroMinoManager.IsTetrominoRotatable(gameObject.name);
    }

    // Function to detect if the tetromino has valid position
    private bool IsValidGridPosition()
    {
        Mino_Controller[] AllMinos = transform.GetComponentsInChildren<Mino_Controller>();

        foreach(Mino_Controller MinoController in AllMinos)
        {
            Vector2 CurrentTetromino_Pos = Grid.RoundVect2(MinoController.transform.position);

            if(!Grid.IsInsideBorder(CurrentTetromino_Pos))
            {
                return false;
            }

            // Cells that this same tetromino already holds do not count as blocked, so it can move
            // into them.
            if(Grid.GridSlots[(int)CurrentTetromino_Pos.x, (int)CurrentTetromino_Pos.y] != null && Grid.GridSlots[(int)CurrentTetromino_Pos.x, (int)CurrentTetromino_Pos.y].parent != transform)
            {
                return false;
            }
        }

        return true;
    }

    // Erase old grid system data & update the new
    private void UpdateGridSystem()
    {
        // Erase the old data
        for(int Column = 0; Column < Grid.Grid_Height; Column++)
        {
            for(int Row = 0; Row < Grid.Grid_Width; Row++)
            {
                if(Grid.GridSlots[Row, Column] != null)
                {
                    if (Grid.GridSlots[Row, Column].parent == transform)
                    {
                        Grid.GridSlots[Row, Column] = null;
                    }
                }
            }
        }

        // Update with the new changes
        Mino_Controller[] AllMinos = transform.GetComponentsInChildren<Mino_Controller>();

        foreach(Mino_Controller MinoController in AllMinos)
        {
            Vector2 CurrentTetromino_Pos = Grid.RoundVect2(MinoController.transform.position);
            Grid.GridSlots[(int)CurrentTetromino_Pos.x, (int)CurrentTetromino_Pos.y] = MinoController.transform;
        }
    }

    // Updates the state of tetromino
    private void Update()
    {
        // Update shape if it's controlable & game is in playing state
        if(UserControllable && FindObjectOfType<GameManager>().State == GameManager.GameStates.Playing)
        {
            UpdateInputs();
        }
    }

    // Reset rotation of each mino to 0
    // THis will make mino rotate perpendicular over their own axis
    public void ResetMinoRotation()
    {
        Mino_Controller[] AllMinos = transform.GetComponentsInChildren<Mino_Controller>();

        foreach(Mino_Controller MinoController in AllMinos)
        {
            MinoController.transform.rotation = Quaternion.identity;
        }
    }

    // Sets the tetromino to idle mode
    private void KillTetrominos()
    {
        Mino_Controller[] AllMinos = transform.GetComponentsInChildren<Mino_Controller>();

        foreach(Mino_Controller MinoController in AllMinos)
        {
            MinoController.MakeMinoDead();

        }
    }

    // Brings tetromino to bottom of the grid
    private IEnumerator BringTetrominoDown()
    {
        FindObjectOfType<AudioManager>().Play_Woosh();

        // Drops one row per frame until MoveBlock_Down lands the piece and sets enabled to false.
        while (enabled)
        {
            MoveBlock_Down();
            yield return null;
        }
    }

    // Set the trail of the tetromino
    private void SetTetrominoTrail()
    {
        // 1) Get current Tetro_Mino type & it's orientation
        TetroMinoManager.TrailData Ret_TrailData = TetroMinoManager.GetTrailData(gameObject.name, TetroMinoManager.GetTetrominoOrientation((int)transform.rotation.eulerAngles.z));

        // 2) Apply the trail properties
        Vector3 TrailPos = new Vector3(Ret_TrailData.LocalTrailPos.x, Ret_TrailData.LocalTrailPos.y, 0.5f);
        MotionBlurTrail.localPosition = TrailPos;

        // Set size
        MotionBlurTrail.GetComponent<TrailRenderer>().startWidth = Ret_TrailData.TrailWidth;
        MotionBlurTrail.GetComponent<TrailRenderer>().endWidth = Ret_TrailData.TrailWidth;
        MotionBlurTrail.GetComponent<TrailRenderer>().material.SetColor("_TintColor", TrailColor);

        // Show trail
        MotionBlurTrail.GetComponent<TrailRenderer>().enabled = true;
    }

    // Function updates all inputs of the user
    private void UpdateInputs()
    {
       // Input Configuration
       TouchInput_ANDROID();
    }

    // For Windows inputs
    private void Input_WINDOWS()
    {
        // Check for inputs
        if(Input.GetKeyUp(KeyCode.A))
        {
            MoveBlock_Left();
        }
        else if(Input.GetKeyUp(KeyCode.D))
        {
            MoveBlock_Right();
        }
        else if(Input.GetMouseButtonUp(1))
        {
            if(IsRotatable)
            {
                RotateBlock_Clockwise();
            }
        }
        else if(Input.GetKey(KeyCode.S) || Time.time - LastFallTime >= FindObjectOfType<GameManager>().LevelSpeed) // Fast fall
        {
            MoveBlock_Down();
        }
        else if(Input.GetKeyUp(KeyCode.W))
        {
            // Set the trail
            SetTetrominoTrail();

            // Move to bottom
            StartCoroutine(BringTetrominoDown());
            // Stop answering user input
            UserControllable = false;
        }
    }

    // For Android inputs
    private void TouchInput_ANDROID()
    {
        if(Input.touchCount > 0)
        {
            // Get the first touch
            Touch ScreenTouch = Input.GetTouch(0);

            // Started swiping
            if (ScreenTouch.phase == TouchPhase.Began)
            {
                DragStartPos = ScreenTouch.position;
                SwipeStartPos = ScreenTouch.position;
                SwipeStartTime = Time.time;
            }
            // Swiping
            else if (ScreenTouch.phase == TouchPhase.Moved)
            {
                // Integer division by 24 px turns the drag into step counts, which round toward
                // zero.
                int DragAmountHorrizontal = (int)(ScreenTouch.position.x - DragStartPos.x) / 24;
                int DragAmountVertical = (int)(ScreenTouch.position.y - DragStartPos.y) / 24;

                // The first axis that moves locks out the other one for the rest of the touch.
                if(!Lock_Horrizontal)
                {
                    if (DragAmountHorrizontal > DragThresholdValue)
                    {
                        MoveBlock_Right();
                        DragStartPos = ScreenTouch.position;

                        Lock_Vertical = true;
                        IsDragged = true;
                    }
                    else if(DragAmountHorrizontal < -DragThresholdValue)
                    {
                        MoveBlock_Left();
                        DragStartPos = ScreenTouch.position;

                        Lock_Vertical = true;
                        IsDragged = true;
                    }  
                }
                                              
                if(DragAmountVertical < -DragThresholdValue && !Lock_Vertical)
                {
                    MoveBlock_Down();
                    DragStartPos = ScreenTouch.position;

                    Lock_Horrizontal = true;
                    IsDragged = true;
                }
            }
            // Keeps touching the screen
            else if (ScreenTouch.phase == TouchPhase.Stationary)
            {
                // Holding still after a horizontal drag lets the piece fall faster.
                if(IsDragged && !Lock_Vertical)
                {
                    MoveBlock_Down();
                }
                else if (Time.time - LastFallTime >= FindObjectOfType<GameManager>().LevelSpeed)
                {
                    MoveBlock_Down();       // Continuous fast fall
                }
            }
            // Finished swiping
            else if (ScreenTouch.phase == TouchPhase.Ended)
            {
                // A touch that never passed the drag threshold counts as a tap and rotates the
                // piece.
                if(!IsDragged)
                {                    
                    // TAPPED
                    if(IsRotatable)
                    {
                        RotateBlock_Clockwise();
                    }

                    // Reset locsk
                    Lock_Horrizontal = false;
                    Lock_Vertical = false;
                    IsDragged = false;
                                        
                    return;
                }

                // Determine the direction of swipe
                Vector2 Distance = ScreenTouch.position - SwipeStartPos;
                float VertDistance = Mathf.Abs(Distance.y);
                float SwipeDuration = Time.time - SwipeStartTime;
                Distance.Normalize();

                // Check if swipe is downward & with valid time & Y-Axis distance
                if(VertDistance > 100 && SwipeDuration < 0.2 && Distance.y < 0 && Distance.x < 0.5f && Distance.x > -0.5f)
                {
                    // Set the trail
                    SetTetrominoTrail();

                    // Stop respoding for user input
                    UserControllable = false;

                    // Move to bottom
                    StartCoroutine(BringTetrominoDown());
                }

                // Reset locsk
                Lock_Horrizontal = false;
                Lock_Vertical = false;
                IsDragged = false;
            }
        }
        else if (Time.time - LastFallTime >= FindObjectOfType<GameManager>().LevelSpeed) // Fast fall
        {
            MoveBlock_Down();
        }
    }

    // Moves tetromino to right
    private void MoveBlock_Right()
    {
        transform.position += new Vector3(1, 0, 0);

        if (IsValidGridPosition())
        {
            FindObjectOfType<AudioManager>().Play_BlockUpdated();
            UpdateGridSystem();
        }
        else
        {
            transform.position += new Vector3(-1, 0, 0);
        }
    }

    // Moves tetromino to left
    private void MoveBlock_Left()
    {
        transform.position += new Vector3(-1, 0, 0);

        if (IsValidGridPosition())
        {
            FindObjectOfType<AudioManager>().Play_BlockUpdated();
            UpdateGridSystem();
        }
        else
        {
            transform.position += new Vector3(1, 0, 0);
        }
    }

    // Rotates block to right
    private void RotateBlock_Clockwise()
    {
        transform.Rotate(0, 0, -90);

        if (IsValidGridPosition())
        {
            FindObjectOfType<AudioManager>().Play_BlockUpdated();
            UpdateGridSystem();
        }
        else
        {
            // Reverts a rotation that would be invalid; the rotation of each mino is reset in
            // either case.
            transform.Rotate(0, 0, 90);
        }

        // Reset mino rotation after every rotation of Tetromino
        ResetMinoRotation();
    }

    // Moves tetromino one block down
    private void MoveBlock_Down()
    {
        transform.position += new Vector3(0, -1, 0);

        if(IsValidGridPosition())
        {
            UpdateGridSystem();
        }
        else
        {
            // Move back from invalid valid grid checked position
            transform.position += new Vector3(0, 1, 0);

            // Set tetrominos to idle state
            KillTetrominos();

            // Look for full rows
            Grid.DeleteFullRows();

            // Calculate bot target point
            FindObjectOfType<Bot_Controller>().Event_ReleaseTetromino();

            // After a hard drop UserControllable is already false, so the settle sound is skipped.
            if (UserControllable)
            {
                FindObjectOfType<AudioManager>().Play_BlockSettle();
            }

            // Disable it's execution
            enabled = false;

            // Destroy it's trail
            Destroy(MotionBlurTrail.gameObject);
        }

        // Every downward move restarts the gravity timer, including moves made by a drag.
        LastFallTime = Time.time;
    }
}
