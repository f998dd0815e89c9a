/*
 * Runs a shared gold economy for the cold and warm sides. Each side gains one gold about every
 * 1.67 seconds. Spending goes through SpawnWithResource, which asks SpawnController to place a
 * chess and deducts the cost only if that succeeds. A shortage shakes that side's gold text
 * instead. KillForResource pays a bounty that rises from 30% to 60% of a chess's cost over the
 * first 120 seconds. Costs are copied from InfoKeeper one frame after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResourceController : MonoBehaviour
{
    public Text coldGoldText;
    public Text warmGoldText;
    // control the vibration of text
    private bool coldTextVibration;
    private bool warmTextVibration;


    // private control variables
    private readonly float coldGoldPerSecond = 0.6f;
    private readonly float warmGoldPerSecond = 0.6f;
    /// <summary>
    /// Bounty fractions of a chess's cost, moved linearly from initial to max over maxBountyTime
    /// seconds.
    /// </summary>
    private readonly float initialBountyPercent = 0.3f;
    private readonly float maxBountyPercent = 0.6f;
    private readonly float maxBountyTime = 120f;


    // tunning variables
    private int[] chessGoldCost = new int[6];
    /// <summary>
    /// The shake lasts this many seconds, moves the text by speed units per frame and turns back
    /// beyond the given distance.
    /// </summary>
    private float goldTextVibrationTime = 0.5f;
    private float goldTextVibrationSpeed = 1f;
    private float goldTextVibrationDistance = 4f;
    private int coldGold = 15;
    private int warmGold = 15;

    // references
    public static ResourceController instance;
    private float coldCounter;
    private float warmCounter;
    private float timer;
    private float bountyPercent;

    /// <summary>
    /// The gain goes to the side given by isCold; an Archer, cost 8, pays floor(8 * 0.3) = 2 at the
    /// start and 4 after 120 seconds.
    /// </summary>
    public int KillForResource(bool isCold, int order)
    {
        int gain = Mathf.FloorToInt(chessGoldCost[order]*bountyPercent);
        if(isCold)
        {
            coldGold += gain;
        }
        else
        {
            warmGold += gain;
        }
        return gain;
    }

    

    /// <summary>
    /// order is an index into chessGoldCost, 0 to 5; the cost is deducted only when SpawnChess
    /// reports success.
    /// </summary>
    public bool SpawnWithResource(bool isCold, int order, Vector3 pos)
    {
        if(isCold)
        {
            if(coldGold >= chessGoldCost[order])
            {
                bool result = SpawnController.instance.SpawnChess(isCold, order, pos);
                if(result)
                {
                    coldGold -= chessGoldCost[order];
                }
            }
            else
            {
                NotEnoughGold(isCold);
                //Can't build anything
            }
        }
        else
        {
            if(warmGold >= chessGoldCost[order])
            {
                bool result = SpawnController.instance.SpawnChess(isCold, order, pos);
                if(result)
                {
                    warmGold -= chessGoldCost[order];
                }
            }
            else
            {
                NotEnoughGold(isCold);
            }
        }
        return true;
    }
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
        StartCoroutine(InitializeGoldList());
    }

    // Update is called once per frame
    void Update()
    {
        // keep increasing the difficulty of the game
        if(timer < maxBountyTime)
        {
            timer += Time.deltaTime;
            ModifyBountyPercent();
        }
        // Add gold based on time.
        GoldGrow();
    }

    private void GoldGrow()
    {
        coldCounter += Time.deltaTime;
        warmCounter += Time.deltaTime;
        // Subtracting the interval rather than zeroing keeps the leftover time, so gold arrives
        // evenly; at most one gold is added per frame.
        if (coldCounter > 1 / coldGoldPerSecond)
        {
            coldGold += 1;
            coldCounter -= 1 / coldGoldPerSecond;
        }
        if (warmCounter > 1 / warmGoldPerSecond)
        {
            warmGold += 1;
            warmCounter -= 1 / warmGoldPerSecond;
        }

        coldGoldText.text = "Gold: " + coldGold;
        warmGoldText.text = "Gold: " + warmGold;
    }


    private void NotEnoughGold(bool isCold)
    {
        // Each side's flag is checked separately, so both texts can shake at the same time.
        if(isCold && !coldTextVibration)
        {
            StartCoroutine(VibrateGoldText(isCold));
        }
        if(!isCold && !warmTextVibration)
        {
            StartCoroutine(VibrateGoldText(isCold));
        }
    }

    private IEnumerator InitializeGoldList()
    {
        // Waits one frame so InfoKeeper's Start has filled its table before the costs are read.
        yield return 0;
        for(int i = 0; i < chessGoldCost.Length; ++i)
        {
            chessGoldCost[i] = InfoKeeper.instance.GetInfo(i).cost;
        }
        yield return 0;
    }

    /// <summary>
    /// Moves the text one step per frame, reversing once it is past the distance either side, and
    /// puts it back at its starting position after goldTextVibrationTime seconds.
    /// </summary>
    private IEnumerator VibrateGoldText(bool isCold)
    {
        float time = 0;
        float direction = -1.0f;
        if(isCold)
        {
            Vector3 orig = coldGoldText.transform.position;
            coldTextVibration = true;
            while(time < goldTextVibrationTime)
            {
                time += Time.deltaTime;
                coldGoldText.transform.Translate(direction*goldTextVibrationSpeed, 0, 0);
                if(coldGoldText.transform.position.x < orig.x - goldTextVibrationDistance || coldGoldText.transform.position.x > orig.x + goldTextVibrationDistance)
                {
                    direction *= -1;
                }
                yield return 0;
            }
            coldGoldText.transform.position = orig;
            coldTextVibration = false;
        }
        else
        {
            Vector3 orig = warmGoldText.transform.position;
            warmTextVibration = true;
            while(time < goldTextVibrationTime)
            {
                time += Time.deltaTime;
                warmGoldText.transform.Translate(direction*goldTextVibrationSpeed, 0, 0);
                if(warmGoldText.transform.position.x < orig.x - goldTextVibrationDistance || warmGoldText.transform.position.x > orig.x + goldTextVibrationDistance)
                {
                    direction *= -1;
                }
                yield return 0;
            }
            warmGoldText.transform.position = orig;
            warmTextVibration = false;
        }
        yield return 0;

    }

    // Equation representing the increasing of the value of monster
    private void ModifyBountyPercent()
    {
        // linear increasing
        if(timer < maxBountyTime)
        {
            // Linear blend of the two fractions; at timer 60, (0.6 * 60 + 0.3 * 60) / 120 = 0.45.
            bountyPercent = (maxBountyPercent * timer + initialBountyPercent * (maxBountyTime - timer)) / maxBountyTime;
        }
        else
        {
            bountyPercent = maxBountyPercent;
        }
    }
}
