/*
 * Places the two bases and both sides' pieces on the grid held by MapController, and keeps a list
 * of live pieces for each side. SpawnChess picks the side. The side's spawn method rounds the
 * position to a cell and accepts it only when that cell's map value is 0 and the cell lies on that
 * side's half. It then instantiates the prefab, writes the piece's code into the map and
 * initializes its ChessController. SpawnBuildings runs once from Start to place the bases, and in
 * the main game it also adds four starting pieces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    public static SpawnController instance;
    public GameObject[] coldPrefab;
    public GameObject[] warmPrefab;
    public GameObject coldHomePrefab;
    public GameObject warmHomePrefab;
    List<GameObject> coldList = new List<GameObject>();
    List<GameObject> warmList = new List<GameObject>();
    GameObject coldHome;
    GameObject warmHome;

    /// <summary>
    /// Side codes for map cells: a base cell holds the bare offset, and a piece holds offset plus
    /// order, so cold order 5 gives 105 and warm order 5 gives 205.
    /// </summary>
    readonly int coldOffset = 100;
    readonly int warmOffset = 200;

    private void Awake()
    {
        // The first instance to wake becomes instance; any later copy destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(SpawnBuildings());
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public bool SpawnChess(bool isCold, int order, Vector3 pos)
    {
        if (isCold)
        {
            return SpawnCold(order, pos);
        }
        else
        {
            return SpawnWarm(order, pos);
        }
    }

    private bool SpawnCold(int order, Vector3 pos)
    {
        int x = Mathf.RoundToInt(pos.x);
        int y = Mathf.RoundToInt(pos.y);

        // Cold pieces may only go in columns 0 to 7 and warm pieces only in columns 8 and up, and
        // only on cells whose map value is 0; pos (3.4, 0.6) rounds to cell (3, 1).
        if(MapController.instance.VerboseMap()[x, y] == 0 && x <= 7)
        {
            // order is 1-based, so order 5 takes coldPrefab[4].
            GameObject newSoldier = Instantiate(coldPrefab[order - 1], new Vector3(x, y), Quaternion.identity);
            MapController.instance.ChangeMap(x, y, order + coldOffset, newSoldier);
            newSoldier.GetComponent<ChessController>().Initialize(true, x, y, order + coldOffset);
            coldList.Add(newSoldier);
            return true;
        }
        else
        {
            Fail();
        }
        return false;
    }

    private bool SpawnWarm(int order, Vector3 pos)
    {
        int x = Mathf.RoundToInt(pos.x);
        int y = Mathf.RoundToInt(pos.y);

        if (MapController.instance.VerboseMap()[x, y] == 0 && x >= 8)
        {
            GameObject newSoldier = Instantiate(warmPrefab[order - 1], new Vector3(x, y), Quaternion.identity);
            MapController.instance.ChangeMap(x, y, order + warmOffset, newSoldier);
            newSoldier.GetComponent<ChessController>().Initialize(false, x, y, order + warmOffset);
            warmList.Add(newSoldier);
            return true;
        }
        else
        {
            Fail();
        }
        return false;
    }

    public void RemoveChess(bool isCold, GameObject obj)
    {
        if (isCold)
        {
            coldList.Remove(obj);
        }
        else
        {
            warmList.Remove(obj);
        }
    }

    /// <summary>
    /// Returns the live list itself, so callers see later spawns and removals.
    /// </summary>
    public List<GameObject> GetChessList(bool isCold)
    {
        if (isCold)
        {
            return coldList;
        }
        else
        {
            return warmList;
        }
    }

    public void DestroyAll()
    {
        // Walks array copies, so any change the Death calls make to the lists cannot break the
        // loop; entries already destroyed compare equal to null and are skipped.
        foreach (GameObject soldier in coldList.ToArray())
        {
            if(soldier != null)
            {
                soldier.GetComponent<ChessController>().Death(false);
            }
        }
        foreach (GameObject soldier in warmList.ToArray())
        {
            if (soldier != null)
            {
                soldier.GetComponent<ChessController>().Death(false);
            }
        }
    }

    private void Fail()
    {
    }

    private IEnumerator SpawnBuildings()
    {
        // Resumes on the next frame, after the Start methods of the objects loaded with the scene
        // have run.
        yield return 0;

        // Each base spans a 2 by 3 block, columns 0-1 or 14-15 and rows 3-5, so it is centred at x
        // 0.5 or 14.5 and y 4.
        coldHome = Instantiate(coldHomePrefab, new Vector3(0.5f, 4), Quaternion.identity);
        for (int y = 3; y < 6; y++)
        {
            for (int x = 0; x < 2; x++)
            {
                MapController.instance.ChangeMap(x, y, coldOffset, coldHome);
            }
        }
        coldHome.GetComponent<BaseController>().Initialize(true, coldOffset);

        warmHome = Instantiate(warmHomePrefab, new Vector3(14.5f, 4), Quaternion.identity);
        for (int y = 3; y < 6; y++)
        {
            for (int x = 14; x < 16; x++)
            {
                MapController.instance.ChangeMap(x, y, warmOffset, warmHome);
            }
        }
        warmHome.GetComponent<BaseController>().Initialize(false, warmOffset);

        // Only the main game gets the four starting pieces of order 5, two per side.
        if (GameController.instance.IsMainGame())
        {
            SpawnChess(true, 5, new Vector3(3, 1));
            SpawnChess(true, 5, new Vector3(3, 7));
            SpawnChess(false, 5, new Vector3(12, 1));
            SpawnChess(false, 5, new Vector3(12, 7));
        }

        yield return 0;
    }
}
