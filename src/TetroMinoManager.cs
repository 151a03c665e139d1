using UnityEngine;
using System.Collections;

public class TetroMinoManager : MonoBehaviour
{
    // Public Vars
    public GameObject[] TetrominoPrefabs;
    public Transform MonoCubePrefab;        // For Dedug Only

    // Private Vars
    private GameObject[] Obj_Ref_Queue;             // Reference object to be thrown into game area
    private GameObject[] Obj_Preview_Queue;         // Preview object to be shown to user
    private Transform[] QueuePoints;                // Points are used for intantiating GameObjects
    private QueueData[] QueuePointData;             // Queue poing specific data
    private int Ret_TetrominoIndex;

    // God block control
    public int SpecialCube_Value;                   // Current value of special cubes append value
    public int SpecialCube_Threshold = 9;           // Threshold to append special cube to prefabs array

    // Misc structs
    public struct QueueData
    {
        public Vector3 Position;
        public Vector3 Scale;
    }

    public struct TetrominoSpawnRange
    {
        public int Min;
        public int Max;
    }

    public enum TetroMinoOrientation
    {
        Normal,
        Rotated
    }

    public struct TrailData
    {
        public int TrailWidth;
        public Vector2 LocalTrailPos;
    }

    // Initializes the tetromino manager & next block previews
    public void TetrominoManager_Initialize(Transform BotOverHeadPoint, Transform FinalQueuePoint)
    {
        // Runs before the queue points are read below, so the stored position of QueuePoint_02
        // already holds the runtime-adjusted X.
        AllignQueuPointToLaterUIPosition();

        // (QueuPoint0, QueuPoint1, QueuePoint2)
        QueuePoints = new Transform[5];
        // Slots 0 to 2 are the preview points; slot 3 is where the next piece waits before it is
        // spawned and slot 4 is where that piece lerps out of the queue.
        QueuePoints[0] = transform.FindChild("QueuePoint_00");
        QueuePoints[1] = transform.FindChild("QueuePoint_01");
        QueuePoints[2] = transform.FindChild("QueuePoint_02");
        QueuePoints[3] = BotOverHeadPoint;
        QueuePoints[4] = FinalQueuePoint;

        QueuePointData = new QueueData[5];

        // Four pieces are queued against five points; the fifth point only receives the leaving
        // preview and never gets its own piece.
        Obj_Ref_Queue = new GameObject[4];
        Obj_Preview_Queue = new GameObject[4];

        // Store queue point data
        for (int index = 0; index < QueuePointData.Length; index++)
        {
            // Position and scale are cached once at setup, so moving a queue point afterwards does
            // not change where new previews appear.
            QueuePointData[index].Position = QueuePoints[index].position;
            QueuePointData[index].Scale = QueuePoints[index].localScale;
        }
    }

    // Create's first 4 tetromino-previews at starting of game
    public void CreateFirstSet()
    {
        // 0) Clean up preview queue points just to make sure :D
        CleanUpQueuPoints();

        // 1) Get reference of tetrominoes which needs to be thrown into game area
        for (int index = 0; index < Obj_Ref_Queue.Length; index++)
        {
            // Each draw may advance or reset the special-piece counter in GetRandomPrefabIndex, so
            // filling the first set already counts toward the threshold.
            Obj_Ref_Queue[index] = TetrominoPrefabs[GetRandomPrefabIndex()];
        }

        // 2) Instantiate previews
        for (int index = 0; index < Obj_Preview_Queue.Length; index++)
        {
            // Get tetrominoe-specific offset vector
            Vector3 OffsetVec = GetOffsetVector(Obj_Ref_Queue[index].name, QueuePointData[index].Scale.x);
            // Each preview is offset by its shape so that it sits centred on its queue point at
            // that point's scale.
            Obj_Preview_Queue[index] = Instantiate(Obj_Ref_Queue[index], QueuePointData[index].Position + OffsetVec, Quaternion.identity) as GameObject;
            Obj_Preview_Queue[index].transform.localScale = QueuePointData[index].Scale;
            Obj_Preview_Queue[index].transform.parent = QueuePoints[index];
            Obj_Preview_Queue[index].name = Obj_Ref_Queue[index].name;
            // Only child objects that carry a SpriteRenderer are moved to the layer; the root
            // keeps its own layer.
            PutToLayer(Obj_Preview_Queue[index], "FX");
        }
    }

    // Moves object in last queue point to the final queue point
    public void DestroyLastInQueue()
    {
        // Reparents the waiting preview to the final point before its lerp starts, so the lerp is
        // expected to head toward its new parent.
        Obj_Preview_Queue[3].transform.parent = QueuePoints[4];
        Obj_Preview_Queue[3].GetComponent<TetroLerp_Controller>().InitiateLerp();
    }

    // Shifts preview queue and creates new tetrominoprefabs
    public void PopNextTetroMino()
    {
        // 1) Make tetromino-controller on last queue-point as active
        // Destroy the object on final preview-point
        Destroy(Obj_Preview_Queue[3]);
        // Destroy only takes effect at the end of the frame, so the slot is cleared straight away
        // and the old preview cannot be reused in the shift below.
        Obj_Preview_Queue[3] = null;

        // Create an active tetromino at last queue-point
        FindObjectOfType<TetrominoSpawner>().SpwanNext(Obj_Ref_Queue[3].transform);

        // 2) Make all queues shift places
        // Create copy(Ref) of last queue tetromino and put it to final queue
        Obj_Ref_Queue[3] = Obj_Ref_Queue[2];
        // Slots are shifted from the back to the front so that each slot is read before it gets
        // overwritten.
        Obj_Preview_Queue[3] = Obj_Preview_Queue[2];
        Obj_Preview_Queue[3].transform.parent = QueuePoints[3];

        // Create copy(Ref) of middle queue tetromino and put it to last queue
        Obj_Ref_Queue[2] = Obj_Ref_Queue[1];
        Obj_Preview_Queue[2] = Obj_Preview_Queue[1];
        Obj_Preview_Queue[2].transform.parent = QueuePoints[2];

        // Create copy(Ref) of first queue tetromino and put it to middle queue
        Obj_Ref_Queue[1] = Obj_Ref_Queue[0];
        Obj_Preview_Queue[1] = Obj_Preview_Queue[0];
        Obj_Preview_Queue[1].transform.parent = QueuePoints[1];

        // Clear the first queue points
        Obj_Ref_Queue[0] = null;
        Obj_Preview_Queue[0] = null;

        // 3) Instantiate new tetromino
        Obj_Ref_Queue[0] = TetrominoPrefabs[GetRandomPrefabIndex()];
        Obj_Preview_Queue[0] = Instantiate(Obj_Ref_Queue[0], QueuePointData[0].Position + GetOffsetVector(Obj_Ref_Queue[0].name, QueuePointData[0].Scale.x), Quaternion.identity) as GameObject;
        Obj_Preview_Queue[0].transform.localScale = QueuePointData[0].Scale;
        Obj_Preview_Queue[0].transform.parent = QueuePoints[0];    // Parenting
        Obj_Preview_Queue[0].name = Obj_Ref_Queue[0].name;      // Name
        PutToLayer(Obj_Preview_Queue[0], "FX");                 // Layer

        // 4) Start lerp
        Obj_Preview_Queue[3].GetComponent<TetroLerp_Controller>().InitiateLerp(GetOffsetVector(Obj_Ref_Queue[3].name, QueuePointData[3].Scale.x));
        Obj_Preview_Queue[2].GetComponent<TetroLerp_Controller>().InitiateLerp(GetOffsetVector(Obj_Ref_Queue[2].name, QueuePointData[2].Scale.x));
        Obj_Preview_Queue[1].GetComponent<TetroLerp_Controller>().InitiateLerp(GetOffsetVector(Obj_Ref_Queue[1].name, QueuePointData[1].Scale.x));
        FindObjectOfType<Bot_Controller>().MoveBotToRandomPoint(); 
    }

    // Change the SpriteRenderer Visibility of preview object
    private void ChangeRenderState(GameObject PreviewObject, bool Show)
    {
        SpriteRenderer[] AllRenderers = PreviewObject.GetComponentsInChildren<SpriteRenderer>();

        foreach(SpriteRenderer CurrentRenderer in AllRenderers)
        {
            CurrentRenderer.enabled = Show;
        }
    }

    // Sets layer to PreviewObject
    private void PutToLayer(GameObject Obj, string LayerName)
    {
        SpriteRenderer[] ChildRenderers = Obj.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer ChildRenderer in ChildRenderers)
        {
            // The layer index is looked up again for every child; if the layer name is unknown,
            // NameToLayer returns -1.
            ChildRenderer.gameObject.layer = LayerMask.NameToLayer(LayerName);
        }
    }

    // Show/Hide preview-boat-obects
    public void SetPreviewObjectRenderState(bool Show)
    {
        // Every slot is null-checked, because a help dialog can be opened before the queue is
        // filled or while a slot is being shifted.
        if(Obj_Preview_Queue != null)
        {
            if (Obj_Preview_Queue[0] != null)
            {
                ChangeRenderState(Obj_Preview_Queue[0], Show);
            }

            if (Obj_Preview_Queue[1] != null)
            {
                ChangeRenderState(Obj_Preview_Queue[1], Show);
            }

            if (Obj_Preview_Queue[2] != null)
            {
                ChangeRenderState(Obj_Preview_Queue[2], Show);
            }

            if (Obj_Preview_Queue[3] != null)
            {
                ChangeRenderState(Obj_Preview_Queue[3], Show);
            }
        }
    }

    // Allignes QueuePoint_02 to later DLPanel in runtime to avoid unnecessary editor corrections
    private void AllignQueuPointToLaterUIPosition()
    {
        // NOTE: * sign is for converting Aspect ratio position to world position
        // NOTE: Conversion process may use multiplication/deviation by 20 or use a ready gen't max value as default scale, in this case this value is 20

        // Get QueuePoint_02 X pos as float
        float XPos = Mathf.Abs(GameObject.Find("DLBG_Later").transform.localPosition.x - 0.39375f) * 20f;

        // Set QueuePoint_02 X position
        Vector3 Vec = transform.FindChild("QueuePoint_02").localPosition;
        // Only X is replaced; Y and Z are kept from the existing local position.
        Vec.x = XPos;                    // * 20 needed ** NOTE: save the y and z values
        transform.FindChild("QueuePoint_02").localPosition = Vec;
    }

    // Cleans up Queue Points
    public void CleanUpQueuPoints()
    {
        // Only the first child of each point is destroyed, so a point holding two previews keeps
        // one of them.
        for (int index = 0; index < QueuePoints.Length; index++)
        {
            if (QueuePoints[index].childCount > 0)
            {
                Destroy(QueuePoints[index].GetChild(0).gameObject);
            }
        }
    }

    // Gets random prefab index
    private int GetRandomPrefabIndex()
    {
        // The upper bound is exclusive, so this picks a normal piece from prefab indices 0 to 6.
        Ret_TetrominoIndex = Random.Range(0, 7);
        
        // If is special block avaialable flag is enabled, wait untill appending threshold value is triggured
        if(FindObjectOfType<GameManager>().IsSpecialsAvailable > 0)
        {
            // The counter only advances while specials are allowed; once it reaches the threshold,
            // the draw after that becomes a special piece.
            if (SpecialCube_Value < SpecialCube_Threshold)
            {
                SpecialCube_Value++;
            }
            else
            {
                // The next gap is redrawn between 5 and 19, since the integer Random.Range
                // excludes its upper bound.
                SpecialCube_Threshold = Random.Range(5, 20);
                
                if(FindObjectOfType<PoisonManager>().TotalPoisonBlockCount < 4)
                {
                    // Picks index 7 or 8; while four or more poison blocks are counted, only index
                    // 7 is allowed.
                    Ret_TetrominoIndex = Random.Range(7, 9);
                }
                else
                {
                    Ret_TetrominoIndex = 7;
                }
                SpecialCube_Value = 0;
            }
        }

        return Ret_TetrominoIndex;
    }

    // Gets the offset based on tetromino type
    private Vector3 GetOffsetVector(string TetrominoRefName, float XScale)
    {
        Vector3 Ret_OffsetVec;
        // Drops the first ten characters of the name and switches on the rest; a name shorter than
        // ten characters throws.
        string Ret_RefName = TetrominoRefName.Remove(0, 10); // Strip the name prefix

        switch (Ret_RefName)
        {
            case "J":
                {
                    Ret_OffsetVec = new Vector3(0, -0.5f * XScale, 0);
                } break;

            case "L":
                {
                    Ret_OffsetVec = new Vector3(0, -0.5f * XScale, 0);
                } break;

            case "O":
                {
                    Ret_OffsetVec = new Vector3(-0.5f * XScale, -0.5f * XScale, 0);
                } break;

            case "S":
                {
                    Ret_OffsetVec = new Vector3(0, -0.5f * XScale, 0);
                } break;

            case "T":
                {
                    Ret_OffsetVec = new Vector3(0, -0.5f * XScale, 0);
                } break;

            case "Z":
                {
                    Ret_OffsetVec = new Vector3(0, -0.5f * XScale, 0);
                } break;

            case "I":
                {
                    Ret_OffsetVec = new Vector3(-0.5f * XScale, 0, 0);
                } break;

            // Default
            default:
                {
                    // Special pieces and unknown names get no offset.
                    Ret_OffsetVec = new Vector3(0, 0, 0);
                }
                break;
        }

        return Ret_OffsetVec;
    }

    // Gets spawn range of the tetromino
    public static TetrominoSpawnRange GetSpawnRange(string TetrominoRefName)
    {
        TetrominoSpawnRange Ret_Range;
        string Ret_RefName = TetrominoRefName.Remove(0, 10); // Strip the name prefix

        switch (Ret_RefName)
        {
            case "J":
                {
                    Ret_Range.Min = 1;
                    Ret_Range.Max = 8;
                    
                } break;

            case "L":
                {
                    Ret_Range.Min = 1;
                    Ret_Range.Max = 8;
                } break;

            case "O":
                {
                    Ret_Range.Min = 0;
                    Ret_Range.Max = 8;
                } break;

            case "S":
                {
                    Ret_Range.Min = 1;
                    Ret_Range.Max = 8;
                } break;

            case "T":
                {
                    Ret_Range.Min = 1;
                    Ret_Range.Max = 8;
                } break;

            case "Z":
                {
                    Ret_Range.Min = 1;
                    Ret_Range.Max = 8;
                } break;

            case "I":
                {
                    Ret_Range.Min = 1;
                    Ret_Range.Max = 7;                    
                } break;

            // Default
            default:
                {
                    Ret_Range.Max = 9;
                    Ret_Range.Min = 0;
                } break;
        }

        // Limit the Max value
        Ret_Range.Max++;
        return Ret_Range;
    }

    // Returns tetromino orientation according to it's angle
    public static TetroMinoOrientation GetTetrominoOrientation(int Angle)
    {
        TetroMinoOrientation Ret_Orientation;

        switch (Angle)
        {
            // Only exact right angles are matched; an angle such as 89 that has not been rounded
            // falls to Normal.
            case 0:
            case 180:
            {
                Ret_Orientation = TetroMinoOrientation.Normal;
            } break;

            case 90:
            case 270:
            {
                Ret_Orientation = TetroMinoOrientation.Rotated;
            } break;

            // Default
            default:
            {
                Ret_Orientation = TetroMinoOrientation.Normal;
            } break;
        }

        return Ret_Orientation;
    }

    // Says if the tetro-mino type can be rotated
    public static bool IsTetrominoRotatable(string TetrominoName)
    {
        bool Ret_RotationStatus = true;

        // Detetmine the tetro-mino type
        string Ret_Name = TetrominoName.Remove(0, 10);  // Strip the name prefix

        switch (Ret_Name)
        {
            // Only O is locked from rotating; every other name, special pieces included, can
            // rotate.
            case "O":
            {
                Ret_RotationStatus = false;
            } break;

            // Default
            default:
            {
                Ret_RotationStatus = true;
            } break;
        }

        return Ret_RotationStatus;
    }

    // Gets the trail data of current tetromino
    public static TrailData GetTrailData(string TetrominoName, TetroMinoOrientation Orientation)
    {
        // Create empty struct
        TrailData Ret_TrailData;

        // Apply default values
        Ret_TrailData.TrailWidth = 1;
        Ret_TrailData.LocalTrailPos = Vector2.zero;

        // 1) Get the type form game object name
        string Ret_Name = TetrominoName.Remove(0, 10);  // Strip the name prefix

        switch (Ret_Name)
        {
            // 1) For I-Tetro
            case "I":
            {
                switch(Orientation)
                {
                    case (TetroMinoOrientation.Normal):
                    {
                        Ret_TrailData.TrailWidth = 4;
                        // The trail is as wide as the piece's footprint in that orientation, in
                        // grid cells.
                        Ret_TrailData.LocalTrailPos = new Vector2(0.5f, 0);
                    } break;

                    case (TetroMinoOrientation.Rotated):
                    {
                        Ret_TrailData.TrailWidth = 1;
                        Ret_TrailData.LocalTrailPos = new Vector2(0.5f, 0);
                    } break;
                }         

            } break;

            // 2) For J-Tetro
            case "J":
            {
                switch (Orientation)
                {
                    case (TetroMinoOrientation.Normal):
                    {
                        Ret_TrailData.TrailWidth = 3;
                        Ret_TrailData.LocalTrailPos = new Vector2(0, 0.5f);
                    } break;

                    case (TetroMinoOrientation.Rotated):
                    {
                        Ret_TrailData.TrailWidth = 2;
                        Ret_TrailData.LocalTrailPos = new Vector2(-0.5f, 0.5f);
                    } break;
                }

            } break;

            // 3) For L-Tetro
            case "L":
            {
                switch (Orientation)
                {
                    case (TetroMinoOrientation.Normal):
                    {
                        Ret_TrailData.TrailWidth = 3;
                        Ret_TrailData.LocalTrailPos = new Vector2(0, 0.5f);
                    } break;

                    case (TetroMinoOrientation.Rotated):
                    {
                        Ret_TrailData.TrailWidth = 2;
                        Ret_TrailData.LocalTrailPos = new Vector2(0.5f, 0.5f);
                    } break;
                }

            } break;

            // 4) For O-Tetro
            case "O":
            {
                // O looks the same in every orientation, so its trail data does not depend on
                // Orientation.
                Ret_TrailData.TrailWidth = 2;
                Ret_TrailData.LocalTrailPos = new Vector2(0.5f, 0.5f);

            } break;

            // 5) For S-Tetro
            case "S":
            {
                switch (Orientation)
                {
                    case (TetroMinoOrientation.Normal):
                    {
                        Ret_TrailData.TrailWidth = 3;
                        Ret_TrailData.LocalTrailPos = new Vector2(0, 0.5f);
                    } break;

                    case (TetroMinoOrientation.Rotated):
                    {
                        Ret_TrailData.TrailWidth = 2;
                        Ret_TrailData.LocalTrailPos = new Vector2(0.5f, 0.5f);
                    } break;
                }

            } break;

            // 6) For T-Tetro
            case "T":
            {
                switch (Orientation)
                {
                    case (TetroMinoOrientation.Normal):
                    {
                        Ret_TrailData.TrailWidth = 3;
                        Ret_TrailData.LocalTrailPos = new Vector2(0, 0.5f);
                    } break;

                    case (TetroMinoOrientation.Rotated):
                    {
                        Ret_TrailData.TrailWidth = 2;
                        Ret_TrailData.LocalTrailPos = new Vector2(0.5f, 0.5f);
                    } break;
                }

            } break;

            // 7) For Z-Tetro
            case "Z":
            {
                switch (Orientation)
                {
                    case (TetroMinoOrientation.Normal):
                    {
                        Ret_TrailData.TrailWidth = 3;
                        Ret_TrailData.LocalTrailPos = new Vector2(0, 0.5f);
                    } break;

                    case (TetroMinoOrientation.Rotated):
                    {
                        Ret_TrailData.TrailWidth = 2;
                        Ret_TrailData.LocalTrailPos = new Vector2(0.5f, 0.5f);
                    } break;
                }

            } break;


            // 8) Default
            default:
            {
                Ret_TrailData.TrailWidth = 1;
                Ret_TrailData.LocalTrailPos = Vector2.zero;
            } break;
        }

        return Ret_TrailData;
    }

}
