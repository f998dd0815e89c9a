/*
 * Drives one unit on the battle grid, acting once per clock tick rather than once per frame. Each
 * TikTok call counts down the attack cooldown and may perform a one-time blink next to the
 * farthest enemy on the unit's row. It then either attacks a target within attackRange or steps
 * one cell through Move. Placement lives in MapController's shared grids: verboseMap holds 0 for a
 * free cell or the occupant's chessCode, and objectMap holds the occupant; each move or death
 * restores the vacated cell from the terrain map and updates posX and posY in the same step. Grid
 * state changes at once, MoveToward and RotateToward animate the sprite afterward, and stats come
 * from InfoKeeper by tag in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChessController : MonoBehaviour
{
    Rigidbody2D rb;
    /// <summary>
    /// World units per second used by MoveToward; a one-cell step covers one world unit, so it
    /// takes about 1/3.5 seconds.
    /// </summary>
    private float movementSpeed = 3.5f;
    private float angularSpeed = 240;
    private int damage = 1;
    /// <summary>
    /// Ranges are Manhattan distances in grid cells; these initial values only remain if MountInfo
    /// fails.
    /// </summary>
    private int searchRange = 3;
    private int attackRange = 1;
    /// <summary>
    /// Counted in clock ticks, not seconds.
    /// </summary>
    private int attackInterval = 1;

    //variable fromInfoKeeper
    public AudioClip attackSound;
    public bool isTower;
    
    /// <summary>
    /// Set from blinkOnBirth and cleared after the first successful blink, so a unit blinks at most
    /// once.
    /// </summary>
    private bool holdBlink = false;
    private bool AOE = false;
    public GameObject deathBlastPrefab;
    public GameObject bountyPrefab;
    /// <summary>
    /// Shared by all units: GameController sets it before each TikTok call and TikTok clears it at
    /// the end, so a unit is only skipped while another unit's TikTok is still running.
    /// </summary>
    public static bool tikToking = false;

    //private variables
    private HPManager hPManager;
    /// <summary>
    /// Stays false until Start has fetched components and stats, so TikTok does nothing on a tick
    /// that arrives first.
    /// </summary>
    private bool ready;
    /// <summary>
    /// Side flag from Initialize: cold units advance toward +x and target cells coded 200 or more,
    /// while warm units advance toward -x and target cells coded 100 to 199.
    /// </summary>
    private bool isCold;
    private GameObject target;
    private bool attacking;
    private int attackCounter;
    private bool blinking;
    private bool rotating;
    /// <summary>
    /// Grid cell of this unit; it must match where chessCode sits in verboseMap, because other
    /// units read these fields to path toward it.
    /// </summary>
    private int posX;
    private int posY;
    /// <summary>
    /// Value written into verboseMap for this unit's cell. A value below 200 selects the base at
    /// (14, 4) as this unit's base target, and the value modulo 100 is passed to ResourceController
    /// on death.
    /// </summary>
    private int chessCode;

    SaberController saberController;
    ArcherController archerController;
    MageAttack mageAttack;
    AssasinAttack assasinAttack;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        hPManager = GetComponent<HPManager>();

        saberController = GetComponent<SaberController>();
        archerController = GetComponent<ArcherController>();
        mageAttack = GetComponent<MageAttack>();
        assasinAttack = GetComponent<AssasinAttack>();


        // MountInfo calls hPManager, so it must run after the GetComponent calls.
        MountInfo();

        ready = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame rather than per tick, so a unit dies in the same frame its HP drops
        // to zero or below.
        if (hPManager.CurrentHP() <= 0)
        {
            Death(true);
        }
    }

    public int ChessCode()
    {
        return chessCode;
    }

    /// <summary>
    /// Called by GameController once per clock tick. Cooldown example with attackInterval 2: an
    /// attack on tick 1 sets attacking; on tick 2 attackCounter becomes 1 and the unit idles; on
    /// tick 3 it reaches 2, the flag clears and the same call can attack again. The unit therefore
    /// attacks every second tick.
    /// </summary>
    public void TikTok()
    {
        if (attacking)
        {
            attackCounter++;
            if (attackCounter >= attackInterval)
            {
                attacking = false;
                attackCounter = 0;
            }
        }
        // The blink is tried before the normal step. A successful blink sets the target and
        // blinking, which skips attacking and moving for this tick.
        if (ready && !attacking && !blinking && holdBlink)
        {
            GameObject blinkTarget = SearchForFarthestTarget();
            if (blinkTarget != null && BlinkToward(blinkTarget))
            {
                target = blinkTarget;
                StartCoroutine(BlinkCounter());
                // Cleared only after success, so a blink that finds no target, or no free cell
                // next to it, is tried again on the next tick.
                holdBlink = false;
            }
        }
        if (ready && !attacking && !blinking) {
            // A kept target is attacked while it is in range. Otherwise any enemy already inside
            // attackRange is taken in preference to chasing the old target.
            if (target != null)
            {
                //checkDistance
                if (ChessDistance(target) <= attackRange)
                {
                    StartCoroutine(Attack());
                }
                else
                {
                    GameObject newTarget = SearchForTarget(attackRange);
                    if (newTarget != null)
                    {
                        target = newTarget;
                        StartCoroutine(Attack());
                    }
                    else
                    {
                        Move();
                    }
                }
            }
            else
            {
                GameObject newTarget = SearchForTarget(searchRange);
                if (newTarget != null)
                {
                    target = newTarget;
                    // Re-enters TikTok with the new target, so the unit attacks or steps toward it
                    // on this same tick; the inner call also clears tikToking.
                    TikTok();
                }
                else
                {
                    Move();
                }
            }
        }
        // Releases the shared guard so that GameController will tick the next unit.
        tikToking = false;
    }

    /// <summary>
    /// Turns to face the target, plays the type's sound, hands the direction to whichever
    /// attack-effect components are attached, then applies damage. Towers skip the rotation. Cold
    /// sprites face +x and warm sprites -x at zero rotation, so FromToRotation maps that facing
    /// onto the line to the target.
    /// </summary>
    IEnumerator Attack()
    {
        //rotate itself
        if (!isTower)
        {
            if (isCold)
            {
                StartCoroutine(RotateToward(Quaternion.FromToRotation(Vector3.right, target.transform.position - rb.transform.position)));
            }
            else
            {
                StartCoroutine(RotateToward(Quaternion.FromToRotation(Vector3.left, target.transform.position - rb.transform.position)));
            }
            // Waits until the rotation coroutine finishes before striking.
            while (rotating)
            {
                yield return 0;
            }
        }
        //attack

        if (target != null) {
            // The target may have been destroyed during the rotation wait, hence the null check.
            // The clip name selects position and volume, and saber and mage sounds are played 10
            // units further along -z.
            if (attackSound != null && attackSound.name == "archer_attack"){
                AudioSource.PlayClipAtPoint(attackSound, transform.position, 0.3f);
            }
            else if (attackSound != null && attackSound.name == "saber_attack"){
                AudioSource.PlayClipAtPoint(attackSound, transform.position - new Vector3(0, 0, 10), 2f);
            }
            else if (attackSound != null && attackSound.name == "assasin_attack"){
                AudioSource.PlayClipAtPoint(attackSound, transform.position, 0.3f);
            }
            else if (attackSound != null && attackSound.name == "mage_attack"){
                AudioSource.PlayClipAtPoint(attackSound, transform.position - new Vector3(0, 0, 10), 0.3f);
            }

            // Starts the cooldown that TikTok counts down over attackInterval ticks.
            attacking = true;

            // Effect components are optional and independent of each other; a unit with several of
            // them attached triggers all of them.
            if(saberController){
                saberController.SaberAttack(target.transform.position - transform.position);
            }
            
            if(archerController){
                archerController.ArcherAttack(target.transform.position - transform.position);
            }

            if(mageAttack){
                mageAttack.Attack();
            }

            if(assasinAttack){
                assasinAttack.target = new Vector2(target.transform.position.x, target.transform.position.y);
                assasinAttack.Attack();
            }
            
            // Damage is applied immediately here, not by the effect components.
            if (!AOE)
            {
                target.GetComponent<HPManager>().Hurt(damage);
            }
            else
            {
                AOEAttack();
            }
        }
    }

    /// <summary>
    /// Moves one cell per call and updates verboseMap, objectMap and posX/posY at once, so units
    /// ticked later in the same tick see the new occupancy; the sprite catches up through
    /// MoveToward. Towers never move.
    /// </summary>
    void Move(){
        if(isTower){
            return;
        }

        int[,] verboseMap = MapController.instance.VerboseMap();
        GameObject[,] objectMap = MapController.instance.ObjectMap();
        int[,] terrianMap = MapController.instance.TerrianMap();

        // Without a target, the unit advances one cell toward the enemy side. Only if that cell is
        // blocked does it sidestep up or down.
        if(target == null){
            //default move
            bool decided = false;
            if(isCold){
                if(posX + 1 < MapController.instance.col && verboseMap[posX + 1, posY] == 0)
                {
                    decided = true;
                    StartCoroutine(MoveToward(new Vector2(1, 0)));
                    // The vacated cell gets its terrain value back, so only cells whose terrain
                    // value is 0 ever read as free.
                    verboseMap[posX, posY] = terrianMap[posX, posY];
                    verboseMap[posX + 1, posY] = chessCode;
                    objectMap[posX, posY] = null;
                    objectMap[posX + 1, posY] = gameObject;
                    posX += 1;
                }
            }
            else{
                if(posX - 1 >= 0 && verboseMap[posX - 1, posY] == 0)
                {
                    decided = true;
                    StartCoroutine(MoveToward(new Vector2(-1, 0)));
                    verboseMap[posX, posY] = terrianMap[posX, posY];
                    verboseMap[posX - 1, posY] = chessCode;
                    objectMap[posX, posY] = null;
                    objectMap[posX - 1, posY] = gameObject;
                    posX -= 1;
                }
            }

            if (!decided)
            {
                // Picks a random free neighbour in the column when both are open. With neither
                // free, the unit stays put this tick.
                int decision = -1;
                bool yDec = posY - 1 >= 0 && verboseMap[posX, posY - 1] == 0;
                bool yInc = posY + 1 < MapController.instance.row && verboseMap[posX, posY + 1] == 0;

                if (yDec && yInc)
                {
                    // Random.Range with int arguments excludes the maximum, so this yields 0 or 1.
                    decision = Mathf.FloorToInt(Random.Range(0, 2));//0 is dec, 1 is inc
                }
                else if (yDec)
                {
                    decision = 0;
                }
                else if (yInc)
                {
                    decision = 1;
                }

                if (decision == 0){
                    StartCoroutine(MoveToward(new Vector2(0, -1)));
                    verboseMap[posX, posY] = terrianMap[posX, posY];
                    verboseMap[posX, posY - 1] = chessCode;
                    objectMap[posX, posY] = null;
                    objectMap[posX, posY - 1] = gameObject;
                    posY -= 1;
                    return;
                }
                else if (decision == 1){
                    StartCoroutine(MoveToward(new Vector2(0, 1)));
                    verboseMap[posX, posY] = terrianMap[posX, posY];
                    verboseMap[posX, posY + 1] = chessCode;
                    objectMap[posX, posY] = null;
                    objectMap[posX, posY + 1] = gameObject;
                    posY += 1;
                    return;
                }
            }

        }
        else{

            int xDelta;
            int yDelta;
            // A base has no ChessController, so its position is fixed: (14, 4) for codes below 200
            // and (1, 4) otherwise.
            if (target.CompareTag("Base"))
            {
                //calculate range
                if (chessCode < 200)
                {
                    xDelta = 14 - posX;
                    yDelta = 4 - posY;
                } 
                else
                {
                    xDelta = 1 - posX;
                    yDelta = 4 - posY;
                }
            }
            else
            {
                xDelta = target.GetComponent<ChessController>().posX - posX;
                yDelta = target.GetComponent<ChessController>().posY - posY;
            }
            
            int decision = -1;
            // A step is possible only along an axis where the unit is not yet aligned with the
            // target and the next cell that way is free. Example: at (5, 2) chasing (8, 2), xDelta
            // is 3 and yDelta is 0, so only xStep can be true and the unit tries (6, 2).
            bool xStep = xDelta != 0 && verboseMap[posX + (int)Mathf.Sign(xDelta), posY] == 0;
            bool yStep = yDelta != 0 && verboseMap[posX, posY + (int)Mathf.Sign(yDelta)] == 0;

            if (xStep && yStep)
            {
                decision = Mathf.FloorToInt(Random.Range(0, 2));//0 is X, 1 is Y
            }
            else if (xStep)
            {
                decision = 0;
            }
            else if (yStep)
            {
                decision = 1;
            }

            // When the direct step is blocked and the unit shares a row or column with the target,
            // it sidesteps along the aligned axis to get around the blocker, overwriting that
            // delta with the chosen sign. In the example above, with (6, 2) occupied, yDelta is 0,
            // so the unit tries (5, 1) or (5, 3).
            if (decision == -1 && xDelta == 0)
            {
                bool xDec = posX - 1 >= 0 && verboseMap[posX - 1, posY] == 0;
                bool xInc = posX + 1 < MapController.instance.col && verboseMap[posX + 1, posY] == 0;
                if (xDec && xInc)
                {
                    decision = 0;
                    // Maps 0 or 1 to -1 or +1.
                    xDelta = Mathf.FloorToInt(Random.Range(0, 2)) * 2 - 1;
                }
                else if (xDec)
                {
                    decision = 0;
                    xDelta = -1;
                }
                else if (xInc)
                {
                    decision = 0;
                    xDelta = 1;
                }
            }else if (decision == -1 && yDelta == 0)
            {
                bool yDec = posY - 1 >= 0 && verboseMap[posX, posY - 1] == 0;
                bool yInc = posY + 1 < MapController.instance.row && verboseMap[posX, posY + 1] == 0;
                if (yDec && yInc)
                {
                    decision = 1;
                    yDelta = Mathf.FloorToInt(Random.Range(0, 2)) * 2 - 1;
                }
                else if (yDec)
                {
                    decision = 1;
                    yDelta = -1;
                }
                else if (yInc)
                {
                    decision = 1;
                    yDelta = 1;
                }
            }

            // If decision is still -1, neither branch runs and the unit waits for the next tick.
            if (decision == 0)
            {
                StartCoroutine(MoveToward(new Vector2((int)Mathf.Sign(xDelta), 0)));
                verboseMap[posX, posY] = terrianMap[posX, posY];
                verboseMap[posX + (int)Mathf.Sign(xDelta), posY] = chessCode;
                objectMap[posX, posY] = null;
                objectMap[posX + (int)Mathf.Sign(xDelta), posY] = gameObject;
                posX += (int)Mathf.Sign(xDelta);
                return;
            }
            if (decision == 1)
            {
                StartCoroutine(MoveToward(new Vector2(0, (int)Mathf.Sign(yDelta))));
                verboseMap[posX, posY] = terrianMap[posX, posY];
                verboseMap[posX, posY + (int)Mathf.Sign(yDelta)] = chessCode;
                objectMap[posX, posY] = null;
                objectMap[posX, posY + (int)Mathf.Sign(yDelta)] = gameObject;
                posY += (int)Mathf.Sign(yDelta);
                return;
            }
            //too bad it's stuck

        }

    }

    /// <summary>
    /// Returns the nearest enemy within range cells by Manhattan distance, scanning a diamond. Here
    /// step is the x offset and xStep the y offset, and the two sign loops mirror each offset into
    /// all four quadrants. An offset of 0 visits the same cell twice, which is harmless because
    /// only a strictly smaller distance replaces the pick, so ties keep the first cell found.
    /// Returns null when no enemy is found.
    /// </summary>
    GameObject SearchForTarget(int range)
    {
        int[,] verboseMap = MapController.instance.VerboseMap();
        GameObject[,] objectMap = MapController.instance.ObjectMap();

        int distance = 100;
        GameObject target = null;

        for (int step = 0; step <= range;step++)
        {
            for (int xStep = 0; xStep <= range - step; xStep++)
            {
                for (int xSym = -1; xSym <= 1; xSym += 2)
                {
                    for(int ySym = -1; ySym <= 1; ySym += 2)
                    {
                        if (posX + step*xSym >= 0 && posX + step*xSym < MapController.instance.col
                            && posY + xStep*ySym >= 0 && posY + xStep*ySym < MapController.instance.row)
                        {
                            
                            // Cold units take cells coded 200 or more, and warm units take cells
                            // coded 100 to 199; empty cells (0) match neither.
                            if((isCold && verboseMap[posX + step*xSym, posY + xStep*ySym] >= 200)
                                || (!isCold && verboseMap[posX + step*xSym, posY + xStep*ySym] >= 100 && verboseMap[posX + step*xSym, posY + xStep*ySym] < 200))
                            {
                                if(step + xStep < distance){
                                    distance = step + xStep;
                                    target = objectMap[posX + step*xSym, posY + xStep*ySym];
                                }

                            }
                        }
                    }
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Walks along the unit's row in its advance direction and returns the last enemy seen before
    /// the row edge or a cell coded exactly 100 or 200. This gives the farthest such enemy short of
    /// that stop, with no range limit, unlike SearchForTarget.
    /// </summary>
    GameObject SearchForFarthestTarget()
    {
        int[,] verboseMap = MapController.instance.VerboseMap();
        GameObject[,] objectMap = MapController.instance.ObjectMap();

        GameObject target = null;
        int direction = 0;
        int step = posX;

        if (isCold)
        {
            direction = 1;
        }else
        {
            direction = -1;
        }

        while (true)
        {
            step += direction;
            if (step < 0 || step >= MapController.instance.col || verboseMap[step, posY] == 100 || verboseMap[step, posY] == 200) { break; }
            if (isCold)
            {
                // Cold units skip every code up to 200, keeping only codes above 200.
                if (verboseMap[step, posY] <= 200)
                {
                    continue;
                }
            }
            else
            {
                // Warm units keep only codes strictly between 100 and 200.
                if (verboseMap[step, posY] <= 100)
                {
                    continue;
                }
                if (verboseMap[step, posY] >= 200)
                {
                    continue;
                }
            }
            target = objectMap[step, posY];
        }

        return target;
    }

    /// <summary>
    /// Marks the unit as blinking for one frame and scales movementSpeed by 10 during it; the
    /// division afterward restores the original value.
    /// </summary>
    IEnumerator BlinkCounter() { 
        blinking = true;

        movementSpeed *= 10;

        yield return 0;

        movementSpeed /= 10;

        blinking = false;

    }

    /// <summary>
    /// Sets the side, grid cell and code. posX and posY must equal the cell where the caller stored
    /// this unit in the maps, because Move and Death overwrite those entries.
    /// </summary>
    public void Initialize(bool cold, int positionX, int positionY, int codeForChess)
    {
        isCold = cold;
        posX = positionX;
        posY = positionY;
        chessCode = codeForChess;
    }

    /// <summary>
    /// Removes the unit from spawn tracking and frees its cell before destroying it. Passing
    /// isNormal false skips only the bounty popup; the resource call and the blast still happen.
    /// </summary>
    public void Death(bool isNormal) {
        SpawnController.instance.RemoveChess(isCold, this.gameObject);

        MapController.instance.ObjectMap()[posX, posY] = null;
        MapController.instance.VerboseMap()[posX, posY] = MapController.instance.TerrianMap()[posX, posY];

        // Passes the opposite side's flag together with the code modulo 100 (code 213 gives 13).
        // The returned value is what the bounty displays.
        int deathValue = ResourceController.instance.KillForResource(!isCold, chessCode % 100);

        if (deathBlastPrefab != null)
        {
            DeathBlastController deathBlast = Instantiate(deathBlastPrefab, rb.transform.position, Quaternion.identity).GetComponent<DeathBlastController>();
            if (isCold)
            {
                deathBlast.SetColor(Color.blue);
            }
            else
            {
                deathBlast.SetColor(Color.red);
            }
        }
        if (bountyPrefab != null && isNormal)
        {
            //initiate bounty
            BountyController bounty = Instantiate(bountyPrefab, rb.transform.position, Quaternion.identity).GetComponent<BountyController>();
            bounty.SetText("+" + deathValue);
            // The bounty uses the colour opposite to the blast, so it is red when a cold unit
            // dies.
            if (isCold)
            {
                bounty.SetColor(Color.red);
            }
            else
            {
                bounty.SetColor(Color.blue);
            }
        }

        Destroy(this.gameObject);
    }
    /// <summary>
    /// Manhattan distance in cells, compared against attackRange. For a base, the y gap is
    /// shortened by one once it exceeds 1. Example: from (12, 1) to the base at (14, 4), xDis is 2
    /// and yDis 3 becomes 2, giving 4.
    /// </summary>
    int ChessDistance(GameObject chess)
    {
        if(chess.CompareTag("Base"))
        {
            //target is base
            if (chessCode < 200)
            {
                int xDis = Mathf.Abs(posX - 14);
                int yDis = Mathf.Abs(posY - 4);
                if(yDis > 1) { yDis--; }
                return xDis + yDis;
            }else
            {
                int xDis = Mathf.Abs(posX - 1);
                int yDis = Mathf.Abs(posY - 4);
                if (yDis > 1) { yDis--; }
                return xDis + yDis;
            }
        }
        
        //target is chess
        ChessController chessController = chess.GetComponent<ChessController>();
        return Mathf.Abs(posX - chessController.posX) + Mathf.Abs(posY - chessController.posY);
    }

    /// <summary>
    /// Animates a move by direction world units after the grid has already been updated. Only the
    /// first matching axis, x before y, decides the facing and when to stop. Velocity is direction
    /// times movementSpeed without normalising, so a multi-cell blink vector takes about as long as
    /// a one-cell step. The final snap to aim removes any overshoot from the last frame.
    /// </summary>
    IEnumerator MoveToward(Vector2 direction)
    {
        Vector3 aim = rb.transform.position + new Vector3(direction.x, direction.y, 0f);

        // Facing angles are mirrored between sides because cold and warm sprites face opposite
        // ways at rotation 0.
        if (direction.x < -0.1f)
        {
            if (isCold)
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0f, 0f, 180f)));
            }
            else
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0f, 0f, 0f)));
            }
            while (rotating)
            {
                yield return null;
            }
            rb.velocity = direction * movementSpeed;
            while (rb.transform.position.x > aim.x) { yield return null; }
        }
        else if (direction.x > 0.1f)
        {
            if (isCold)
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0f, 0f, 0f)));
            }
            else
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0f, 0f, 180f)));
            }
            while (rotating)
            {
                yield return null;
            }
            rb.velocity = direction * movementSpeed;
            while (rb.transform.position.x < aim.x) { yield return null; }
        }
        else if (direction.y < -0.1f)
        {
            if (isCold)
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0f, 0f, -90f)));
            }
            else
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0f, 0f, 90f)));
            }
            while (rotating)
            {
                yield return null;
            }
            rb.velocity = direction * movementSpeed;
            while (rb.transform.position.y > aim.y) { yield return null; }
        }
        else if (direction.y > 0.1f)
        {
            if (isCold)
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0f, 0f, 90f)));
            }
            else
            {
                StartCoroutine(RotateToward(Quaternion.Euler(0f, 0f, -90f)));
            }
            while (rotating)
            {
                yield return null;
            }
            rb.velocity = direction * movementSpeed;
            while (rb.transform.position.y < aim.y) { yield return null; }
        }
        rb.velocity = Vector2.zero;
        rb.transform.position = aim;
        yield return null;

    }

    /// <summary>
    /// Applies the rotation instantly and finishes after one frame.
    /// </summary>
    IEnumerator RotateToward(Quaternion aim)
    {
        rb.transform.rotation = aim;
        yield return 0;
    }

    /// <summary>
    /// Moves the unit's grid entry to a random free cell beside obj and starts the visual move
    /// there. Returns false if no orthogonal neighbour is free or all 20 random picks miss. obj
    /// must carry a ChessController, since its cell is read from it.
    /// </summary>
    bool BlinkToward(GameObject obj)
    {
        int[,] verboseMap = MapController.instance.VerboseMap();
        GameObject[,] objectMap = MapController.instance.ObjectMap();
        int[,] terrianMap = MapController.instance.TerrianMap();
        bool[] reachable = new bool[4];
        bool hasReachable = false;

        // These locals shadow the fields and hold the target's cell; this.posX and this.posY below
        // refer to the unit's own cell.
        int posX = obj.GetComponent<ChessController>().posX;
        int posY = obj.GetComponent<ChessController>().posY;


        if(posX != 0 && verboseMap[posX - 1, posY] == 0)
        {
            reachable[0] = true;
            hasReachable = true;
        }

        if(posX + 1 < MapController.instance.col && verboseMap[posX + 1, posY] == 0)
        {
            reachable[1] = true;
            hasReachable = true;
        }

        if(posY != 0 && verboseMap[posX, posY - 1] == 0)
        {
            reachable[2] = true;
            hasReachable = true;
        }

        if(posY + 1 < MapController.instance.row && verboseMap[posX, posY + 1] == 0)
        {
            reachable[3] = true;
            hasReachable = true;
        }

        if (!hasReachable) { return false; }

        int loop = 0;
        int choice = -1; //0 left, 1 right, 2 down, 3 up
        bool gotChoice = false;
        do
        {
            // Random.Range(0, 4) gives 0 to 3, matching the indices of reachable.
            choice = Random.Range(0, 4);
            gotChoice = reachable[choice];
            loop++;
        } while (loop < 20 && !gotChoice);

        if (!gotChoice) { return false; }

        Vector2 displacementToBlink = Vector2.zero;

        int newPosX = 0;
        int newPosY = 0;

        if(choice == 0)
        {
            newPosX = posX - 1;
            newPosY = posY;
        }else if(choice == 1)
        {
            newPosX = posX + 1;
            newPosY = posY;
        }else if(choice == 2)
        {
            newPosX = posX;
            newPosY = posY - 1;
        }else if(choice == 3)
        {
            newPosX = posX;
            newPosY = posY + 1;
        }
        else
        {
            Debug.LogError("Blink Target Reachable but choice of direction is -1");
            return false;
        }
        // The displacement may span many cells and both axes; MoveToward moves along it as a
        // single vector.
        displacementToBlink = new Vector2(newPosX - this.posX, newPosY - this.posY);
        StartCoroutine(MoveToward(displacementToBlink));
        verboseMap[this.posX, this.posY] = terrianMap[this.posX, this.posY];
        verboseMap[newPosX, newPosY] = chessCode;
        objectMap[this.posX, this.posY] = null;
        objectMap[newPosX, newPosY] = gameObject;
        this.posX = newPosX;
        this.posY = newPosY;

        return true;
    }

    /// <summary>
    /// Hurts every enemy within attackRange of this unit, not only the chosen target. The damaged
    /// list stops cells that the mirrored loops visit twice, where an offset is 0, from being hurt
    /// twice.
    /// </summary>
    void AOEAttack()
    {
        int[,] verboseMap = MapController.instance.VerboseMap();
        GameObject[,] objectMap = MapController.instance.ObjectMap();

        List<GameObject> damaged = new List<GameObject>();

        for (int step = 0; step <= attackRange; step++)
        {
            for (int xStep = 0; xStep <= attackRange - step; xStep++)
            {
                for (int xSym = -1; xSym <= 1; xSym += 2)
                {
                    for (int ySym = -1; ySym <= 1; ySym += 2)
                    {
                        if (posX + step * xSym >= 0 && posX + step * xSym < MapController.instance.col
                            && posY + xStep * ySym >= 0 && posY + xStep * ySym < MapController.instance.row)
                        {

                            if ((isCold && verboseMap[posX + step * xSym, posY + xStep * ySym] >= 200)
                                || (!isCold && verboseMap[posX + step * xSym, posY + xStep * ySym] >= 100
                                && verboseMap[posX + step * xSym, posY + xStep * ySym] < 200))
                            {
                                GameObject target = objectMap[posX + step * xSym, posY + xStep * ySym];
                                if (!damaged.Contains(target))
                                {
                                    target.GetComponent<HPManager>().Hurt(damage);
                                    damaged.Add(target);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Copies stats for this unit's tag from InfoKeeper. If the entry is missing, it logs an error
    /// and returns false, leaving the field initializers in place, while Start still marks the unit
    /// ready.
    /// </summary>
    bool MountInfo()
    {
        InfoKeeper.ChessInfo chessInfo = InfoKeeper.instance.GetInfo(gameObject.tag);
        if (chessInfo == null)
        {
            Debug.LogError(gameObject.name + " MountInfo failed!");
            return false;
        }
        hPManager.SetMaxHP(chessInfo.maxHP);
        damage = chessInfo.damage;
        attackRange = chessInfo.attackRange;
        searchRange = chessInfo.searchRange;
        attackInterval = chessInfo.attackInterval;
        holdBlink = chessInfo.blinkOnBirth;
        AOE = chessInfo.AOE;
        isTower = chessInfo.isTower;

        return true;
    }
}
