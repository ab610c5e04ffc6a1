/*
 * Builds a tower of floors going downward, each a row of 38 tiles split by a hole into a left and
 * a right piece. Awake maps piece length to prefab, and Start builds the first floors. After that,
 * each frame adds floors while the agent is near the next floor slot and turns obstacles on or off
 * by their height relative to the agent.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerGen : MonoBehaviour
{
    const int HalfBackFloorSize = 19;
    const int FloorSize = 38;
    const int MinHoleSize = 2;
    const int MaxFloorIndex = 36;

    public GameObject[] FloorList;
    public GameObject SideWall;
    public GameObject[] FloorBack;
    public GameObject[] Obstacles;
    public Transform StartPos;
    public int InitialTowerSize;
    public int TowerGrowSize;
    /// <summary>
    /// Gives an inspector slider from 4 to 31.
    /// </summary>
    [Range(MinHoleSize + 2, MaxFloorIndex - 5)]
    public int InitialGapSize;
    public Transform Agent;

    private bool mFirstFloor = true;
    Dictionary<int, GameObject> mFloorMap;

    float mTileWidth;
    float mHalfTileWidth;
    int mBackIndex;

    /// <summary>
    /// Position where the next floor will be placed, one step below the last floor built.
    /// </summary>
    Vector3 mCurrentFloor;    

    /// <summary>
    /// Every obstacle ever spawned; the list only grows.
    /// </summary>
    List<GameObject> mCreatedObstacles;

    int mCurrentGapSize;

    int mTotalGenerated;

    void Awake()
    {
        mFloorMap = new Dictionary<int, GameObject>();
        mCreatedObstacles = new List<GameObject>();

        foreach (GameObject floor in FloorList)
        {
            // A prefab named like "Floor_12" maps to length 12. Each name needs an integer after
            // its first '_', and a repeated length makes Add throw. Every length a split can yield
            // needs an entry, or the lookups in GenerateTower throw.
            int pieceSize = System.Convert.ToInt32(floor.name.Split('_')[1]);
            mFloorMap.Add(pieceSize, floor);
        }

        // With 0.128 units per tile, a 38-tile floor spans 4.864 units.
        mTileWidth = 0.128f;
        mHalfTileWidth = mTileWidth / 2f;
    }

    // Use this for initialization
    void Start() 
    {
        mCurrentFloor = StartPos.position;
        mBackIndex = 0;
        mCurrentGapSize = InitialGapSize;
        mTotalGenerated = 0;

        GenerateTower(InitialTowerSize, InitialGapSize);
    }

    // Update is called once per frame
    void Update() 
    {
        TowerGeneratorUpdate();
        BoxActivatorUpdate();
    }


    void TowerGeneratorUpdate()
    {
        float agentY = Agent.position.y;
        float floorY = mCurrentFloor.y;
        float heightDiff = Mathf.Abs(agentY - floorY);

        if (heightDiff < TowerGrowSize)
        {
            // The gap shrinks before building, so the first extension uses InitialGapSize minus 1,
            // with a floor of 4.
            mCurrentGapSize--;
            if (mCurrentGapSize < 4)
                mCurrentGapSize = 4;

            // The same value sets both the number of floors and the hole width: a gap of 5 adds 5
            // floors, each with a 5-tile hole.
            GenerateTower(mCurrentGapSize, mCurrentGapSize);
        }
    }

    void BoxActivatorUpdate()
    {
        foreach (GameObject box in mCreatedObstacles)
        {
            float deltaY = Agent.position.y - box.transform.position.y;

            if (box.activeSelf)
            {
                // The agent is below the box, and the box is hidden once it is more than 20 units
                // above the agent.
                if (deltaY < 0f)
                {
                    if (deltaY < -20f)
                    {
                        box.SetActive(false);
                    }
                }
            }
            else
            {
                // A hidden box comes back once it is less than 5 units below the agent.
                if (deltaY > 0)
                {
                    if (deltaY < 5f)
                        box.SetActive(true);
                }
            }
        }
    }

    void GenerateTower ( int towerSize, int holeSize )
    {
        Vector3 rightPiecePos = mCurrentFloor;
        int originalHoleSize = holeSize;

        for (int i = 0; i < towerSize; i++)
        {
            // Only the very first floor of the game uses a 4-tile hole. Every other floor uses the
            // hole size passed in.
            if (mFirstFloor && i == 0)
            {
                holeSize = 4;
                mFirstFloor = false;
            }
            else
            {
                holeSize = originalHoleSize;
            }

            //random hole and hole positition 
            int hole_position = UnityEngine.Random.Range(0, FloorSize - holeSize + 1);
            int rand_trap = UnityEngine.Random.Range(0, Obstacles.Length);
            // The trap x is taken from StartPos, between +1.1 and +3.9, not from the floor's own
            // x.
            float rand_trap_pos = UnityEngine.Random.Range(StartPos.position.x + 1.1f, StartPos.position.x + 5f - 1.1f);

            //make the two separate floors
            int leftSize = hole_position;
            // The int Random.Range excludes its upper bound. For a hole of 6, hole_position is
            // 0..32, so the left piece is 0..32 tiles and the right piece is never negative.
            int rightSize = FloorSize - (hole_position + holeSize);

            //choose one background floor every 25 times
            if (mTotalGenerated % 25 == 0 && mTotalGenerated > 0)
            {
                // Steps to the next background every 25 floors and stays on the last one.
                mBackIndex = mBackIndex < FloorBack.Length - 1 ? mBackIndex + 1 : mBackIndex;
            }

            //create back wall
            Instantiate(FloorBack[mBackIndex], mCurrentFloor + new Vector3(HalfBackFloorSize * mTileWidth, 3.5f * mTileWidth, 0), Quaternion.identity);

            //create both side walls
            Instantiate(SideWall, mCurrentFloor + new Vector3(-mHalfTileWidth, 3.5f * mTileWidth, 0), Quaternion.identity);
            Instantiate(SideWall, mCurrentFloor + new Vector3(FloorSize * mTileWidth + mHalfTileWidth, 3.5f * mTileWidth, 0), Quaternion.identity);

            //create first half floor
            if (leftSize > 0)
            {
                // Pieces are placed at half their length from the row start, so a 10-tile left
                // piece sits 0.64 units in.
                Instantiate(mFloorMap[leftSize], mCurrentFloor + new Vector3(mHalfTileWidth * leftSize, 0, 0), Quaternion.identity);
            }

            // Skips past the left piece and the hole to reach where the right piece starts.
            rightPiecePos += new Vector3(mTileWidth * (leftSize + holeSize), 0, 0);

            //create second half floor
            if (rightSize > 0)
            {
                Instantiate(mFloorMap[rightSize], rightPiecePos + new Vector3(mHalfTileWidth * rightSize, 0, 0), Quaternion.identity);
            }

            //create and set trap position
            Vector3 trapPos = new Vector3(rand_trap_pos, mCurrentFloor.y, 0);
            mCreatedObstacles.Add(Instantiate(Obstacles[rand_trap], trapPos, Quaternion.identity));

            // Floors are spaced 1.02 units apart vertically.
            mCurrentFloor += (Vector3.down * 1.02f);

            rightPiecePos = mCurrentFloor;

            mTotalGenerated++;
        }
    }
}
