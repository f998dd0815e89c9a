/*
 * Acts as a shared builder of the tile map. GenerateMap places one prefab per cell, chosen by the
 * cell's value, at world position (column, row). It then adds a centre splitter, centres the
 * camera and rings the grid with gridPrefab[1] walls. It keeps three per-cell arrays: the fixed
 * terrain, a copy that ChangeMap updates, and the object in each cell. Other code reads these
 * through the getters.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapController : MonoBehaviour
{
    /// <summary>
    /// col and row must not exceed 16 and 9, the size of every map array here.
    /// </summary>
    public int col = 16;
    public int row = 9;
    public GameObject[] gridPrefab;
    /// <summary>
    /// All zeros, so the default map uses gridPrefab[0] for every cell.
    /// </summary>
    private readonly int[,] defaultMap = new int[16,9];


    public GameObject mapSplitter;
    private List<GameObject> mapHolder = new List<GameObject>();
    /// <summary>
    /// Starts as a copy of the terrain; ChangeMap overwrites cells as things are placed, while
    /// terrianMap keeps the original.
    /// </summary>
    private int[,] verboseMap = new int[16,9];
    private int[,] terrianMap = new int[16,9];
    private GameObject[,] objectMap = new GameObject[16,9];
    
    public static MapController instance;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        GenerateMap(defaultMap);
    }

    private void GenerateMap(int[,] map)
    {
        //if we have a map already, destroy it.
        foreach (GameObject g in mapHolder)
        {
            // Clears any earlier map so calling GenerateMap again does not stack tiles.
            Destroy(g);
        }
        mapHolder.Clear();
        //Instantiate a map.
        Vector3 mapCenter = new Vector3((col - 1) / 2f, (row - 1) / 2f, 0);
        for(int i = 0; i < col; ++i)
        {
            for(int j = 0; j < row; ++j)
            {
                // The cell value is the prefab index, so every value in the map must be below
                // gridPrefab.Length.
                GameObject newGrid = Instantiate(gridPrefab[map[i,j]], new Vector3(i, j, 0), Quaternion.identity);
                newGrid.transform.parent = this.transform;
                mapHolder.Add(newGrid);
            }
        }

        //Add split lines in the mid of the map
        GameObject newSplitter = Instantiate(mapSplitter, mapCenter, Quaternion.identity);
        newSplitter.transform.parent = this.transform;
        mapHolder.Add(newSplitter);

        //Adjust camera position
        Camera.main.transform.position = mapCenter + new Vector3(0, 0, -10);


        //Add edge walls around the map
        for (int i = -1; i < col+1; ++i)
        {
            GameObject newGrid = Instantiate(gridPrefab[1], new Vector3(i, -1, 0), Quaternion.identity);
            newGrid.transform.parent = this.transform;
            mapHolder.Add(newGrid);
            newGrid = Instantiate(gridPrefab[1], new Vector3(i, row, 0), Quaternion.identity);
            newGrid.transform.parent = this.transform;
            mapHolder.Add(newGrid);
        }
        for (int i = -1; i < row+1; ++i)
        {
            GameObject newGrid = Instantiate(gridPrefab[1], new Vector3(-1, i, 0), Quaternion.identity);
            newGrid.transform.parent = this.transform;
            mapHolder.Add(newGrid);
            newGrid = Instantiate(gridPrefab[1], new Vector3(col, i, 0), Quaternion.identity);
            newGrid.transform.parent = this.transform;
            mapHolder.Add(newGrid);
        }


        //Copy the terrian map for reference
        for(int i = 0; i < col; ++i)
        {
            for(int j = 0; j < row; ++j)
            {
                terrianMap[i,j] = map[i,j];
                verboseMap[i,j] = map[i,j];
                objectMap[i,j] = null;
            }
        }
        
        
    }
    /// <summary>
    /// Returns the array itself, not a copy, so writes by callers change the stored map.
    /// </summary>
    public int[,] TerrianMap()
    {
        return terrianMap;
    }
    public int[,] VerboseMap()
    {
        return verboseMap;
    }
    public GameObject[,] ObjectMap()
    {
        return objectMap;
    }
    /// <summary>
    /// x and y must lie inside the grid; terrianMap is left as it is.
    /// </summary>
    public void ChangeMap(int x, int y, int num, GameObject obj)
    {
        verboseMap[x,y] = num;
        objectMap[x,y] = obj;
    }
}
