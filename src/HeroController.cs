/*
 * Drives one of two player heroes each frame, with isCold choosing which one. Gamepad face buttons
 * or keys summon chess orders 1 to 4 through ResourceController, and the left stick or arrow/WASD
 * keys move the rigidbody. The right stick opens a selection board, and a direction there picks a
 * chess whose stats SetName fetches from InfoKeeper. The right shoulder then summons that chess.
 * The board hides itself a set time after the stick is released.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Experimental.Input;


public class HeroController : MonoBehaviour
{

    private Rigidbody2D rb;
    /// <summary>
    /// Seconds the board stays visible after the right stick returns near centre, before it is
    /// hidden.
    /// </summary>
    public float boardDisappearTime;
    public GameObject board;
    public GameObject arrow;
    public float movementSpeed = 4;
    /// <summary>
    /// True selects gamepad 0 with arrows and O ; L K, false selects gamepad 1 with WASD and T H G
    /// F; it is also passed on so gold is charged to that side.
    /// </summary>
    public bool isCold = true;
    public SpriteRenderer boardSpriteRenderer;
    /// <summary>
    /// Indexed by imageType: 0 is the board with nothing chosen, 1 to 4 are top, right, bottom and
    /// left.
    /// </summary>
    public Sprite[] boardSprites;
    /// <summary>
    /// Entry imageType - 1 names the chess for a direction and must match a name
    /// InfoKeeper.GetInfo(string) knows, or the stat lookup in SetName fails.
    /// </summary>
    public string[] chessNames = new string[] { "Saber", "Archer", "Assasin", "Mage" };
    /// <summary>
    /// Time.time when the right stick was released with the board open, or -1 while no hide
    /// countdown runs.
    /// </summary>
    private float boardCurrentTime;
    /// <summary>
    /// Last direction chosen on the board, 0 for none; compared each frame so the sprite and text
    /// change only when the choice does.
    /// </summary>
    private int chooseDirection;
    private bool boardActive;
    private int imageType;
    public RectTransform textRectTransform;
    public Text nameText;
    public Text hpText;
    public Text dmgText;
    public Text rangeText;
    public Text costText;
    
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        boardCurrentTime = -1;
        boardActive = false;
        imageType = 0;
        chooseDirection = 0;
        // An empty name blanks all the stat texts until a direction is chosen.
        SetName("");
    }

    // Update is called once per frame
    void Update()
    {
        // Move the Text with the hero
        Vector2 newPos = Camera.main.WorldToScreenPoint(this.transform.position);
        // The label is positioned in screen space, so the hero's world position is converted
        // through the main camera every frame.
        textRectTransform.position = newPos;

        int gamepadIndex = 0;
        if (!isCold)
        {
            gamepadIndex = 1;
        }
        

        // check If the hero want to summon following the static chess square
        
        Gamepad controller = XboxController.instance.GetGamepad(gamepadIndex);
        // With a gamepad connected the summon keys are not read at all, and the else-if chain
        // allows at most one summon per frame.
        if (controller != null)
        {
            // Orders 1 to 4 index InfoKeeper's list, so Y, B, A and X summon Saber, Archer,
            // Assasin and Mage.
            if (controller.yButton.wasPressedThisFrame)
            {

                // Try to summon the first chess
                ResourceController.instance.SpawnWithResource(isCold, 1, this.transform.position);
            }
            else if (controller.bButton.wasPressedThisFrame)
            {
                ResourceController.instance.SpawnWithResource(isCold, 2, this.transform.position);

            }
            else if (controller.aButton.wasPressedThisFrame)
            {
                ResourceController.instance.SpawnWithResource(isCold, 3, this.transform.position);

            }
            else if (controller.xButton.wasPressedThisFrame)
            {
                ResourceController.instance.SpawnWithResource(isCold, 4, this.transform.position);

            }
        }
        else if ((isCold && Input.GetKeyDown(KeyCode.O)) || (!isCold && Input.GetKeyDown(KeyCode.T)))
        {
            ResourceController.instance.SpawnWithResource(isCold, 1, this.transform.position);

        }
        else if ((isCold && Input.GetKeyDown(KeyCode.Semicolon)) || (!isCold && Input.GetKeyDown(KeyCode.H)))
        {
            ResourceController.instance.SpawnWithResource(isCold, 2, this.transform.position);

        }
        else if ((isCold && Input.GetKeyDown(KeyCode.L)) || (!isCold && Input.GetKeyDown(KeyCode.G)))
        {
            ResourceController.instance.SpawnWithResource(isCold, 3, this.transform.position);

        }
        else if ((isCold && Input.GetKeyDown(KeyCode.K)) ||(!isCold && Input.GetKeyDown(KeyCode.F)))
        {
            ResourceController.instance.SpawnWithResource(isCold, 4, this.transform.position);
        }
        



        // check if the hero wants to move according to the left stick
        float h = 0;
        float v = 0;
        if (controller != null)
        {
            h = controller.leftStick.x.ReadValue();
            v = controller.leftStick.y.ReadValue();
        }
        else
        {
            // Only the first held key in this order counts, so keyboard movement is never diagonal
            // and horizontal keys win over vertical ones.
            if(isCold)
            {
                // Arrow keys control hero 1
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    h = -1;
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    h = 1;
                }
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    v = -1;
                }
                else if (Input.GetKey(KeyCode.UpArrow))
                {
                    v = 1;
                }
            }
            else
            {
                // WASD controlls hero 2
                if (Input.GetKey(KeyCode.A))
                {
                    h = -1;
                }
                else if(Input.GetKey(KeyCode.D))
                {
                    h = 1;
                }
                else if(Input.GetKey(KeyCode.S))
                {
                    v = -1;
                }
                else if(Input.GetKey(KeyCode.W))
                {
                    v = 1;
                }
            }
            
        }

        
        // Snapping each stick axis to -1, 0 or 1 gives eight fixed directions at full speed; an
        // axis pushed less than 0.8 gives no motion on it.
        v = Round(v);
        h = Round(h);
        // (±1, ±1) has length about 1.414, and 0.707 brings it back to about 1, so (1,1) * 0.707 *
        // 4 ≈ (2.83, 2.83) moves at the same speed 4 as a straight move.
        if (Mathf.Approximately(v, 0) || Mathf.Approximately(h, 0))
        {
            rb.velocity = new Vector2(h, v) * movementSpeed;
        }
        else
        {
            rb.velocity = new Vector2(h, v) * 0.707f * movementSpeed;
        }

        // check if need to show the chessBoard
        float h2 = 0;
        float v2 = 0;
        if (controller != null)
        {
            h2 = controller.rightStick.x.ReadValue();
            v2 = controller.rightStick.y.ReadValue();
        }
        // Sums the absolute axes as a cheap push measure, so x 0.5 and y 0.4 give 0.9 and open the
        // board; holding the push cancels any hide countdown.
        if (Mathf.Abs(h2) + Mathf.Abs(v2) > 0.8f)
        {
            // show chessBoard
            if (boardActive == false)
            {
                boardActive = true;
                board.SetActive(true);
            }
            boardCurrentTime = -1;
        }
        else
        {
            // Releasing the stick clears the choice at once, but the board itself stays until the
            // countdown below runs out.
            if (imageType != 0)
            {
                imageType = 0;
                chooseDirection = 0;
                boardSpriteRenderer.sprite = boardSprites[0];
                SetName("");
            }
            // The first released frame starts the countdown; later frames hide the board once
            // boardDisappearTime seconds have passed.
            if (boardActive && boardCurrentTime < 0)
            {
                boardCurrentTime = Time.time;
            }
            else if (boardActive && Time.time - boardCurrentTime > boardDisappearTime)
            {
                boardActive = false;
                board.SetActive(false);
                boardCurrentTime = -1;
            }
        }


        // check which senario to show
        if (boardActive)
        {
            // Same 0.8 dead zone as movement, so a push that opened the board can still round to
            // (0, 0); for example (0.6, 0.6) gives newImageType 0.
            h2 = Round(h2);
            v2 = Round(v2);

            int newImageType = 0;
            
            
            // A full horizontal push drops the vertical part, so a diagonal counts as right or
            // left.
            if (Mathf.Abs(h2) > 0.5f)
            {
                v2 = 0;
            }
            // After rounding, each axis is -1, 0 or 1, so the 0.5 bounds only test for those three
            // values.
            if (-0.5f < h2 && h2 < 0.5f && v2 > 0.5f)
            {
                // show top image
                arrow.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                newImageType = 1;
            }
            else if (h2 > 0.5f && -0.5f < v2 && v2 < 0.5f)
            {
                arrow.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
                newImageType = 2;
            }
            else if (-0.5f < h2 && h2 < 0.5f && v2 < -0.5f)
            {
                arrow.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
                newImageType = 3;
            }
            else if (h2 < -0.5f && -0.5f < v2 && v2 < 0.5f)
            {
                arrow.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
                newImageType = 4;
            }
            



            // A changed choice updates the sprite and text and returns from Update, so a shoulder
            // press on that same frame does not summon.
            if (newImageType != chooseDirection)
            {
                chooseDirection = newImageType;
                imageType = newImageType;
                Debug.Log(imageType);
                boardSpriteRenderer.sprite = boardSprites[imageType];
                if (imageType == 0)
                {
                    SetName("");
                }
                else
                {
                    SetName(chessNames[imageType - 1]);
                }
                return;

            }
            // Finally, check if the hero want to summon a chess
            if (controller != null && controller.rightShoulder.wasPressedThisFrame)
            {

                if (chooseDirection == 1)
                {
                    ResourceController.instance.SpawnWithResource(isCold, 1, this.transform.position);
                }
                else if(chooseDirection == 2)
                {
                    ResourceController.instance.SpawnWithResource(isCold, 2, this.transform.position);

                }
                else if(chooseDirection == 3)
                {
                    ResourceController.instance.SpawnWithResource(isCold, 3, this.transform.position);
                }
                else if(chooseDirection == 4)
                {
                    ResourceController.instance.SpawnWithResource(isCold, 4, this.transform.position);

                }
            }
        }
        
        

    }
    /// <summary>
    /// Maps an axis to -1, 0 or 1 with a 0.8 dead zone.
    /// </summary>
    private float Round(float a)
    {
        // For example, 0.79 gives 0, 0.8 gives 1 and -0.9 gives -1.
        if (a < 0.8f && a > -0.8f)
        {
            return 0;
        }
        else if (a >= 0.8f)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    private void SetName(string type)
    {
        // The empty string is the signal to clear every stat text.
        if(type == "")
        {
            nameText.text = "";
            hpText.text = "";
            dmgText.text = "";
            rangeText.text = "";
            costText.text = "";
        }
        else
        {
            nameText.text = type;
            // Only the shown label gets the ability note; the stat lookups below still use the
            // plain name.
            if (type == "Assasin")
            {
                nameText.text = "Assasin(Blink)";
            }
            if (type == "Mage")
            {
                nameText.text = "Mage(AOE)";
            }
            // The name must be one InfoKeeper knows; for any other name GetInfo logs an error and
            // returns null.
            hpText.text = "HP: " + InfoKeeper.instance.GetInfo(type).maxHP.ToString();
            dmgText.text = "Dmg: " + InfoKeeper.instance.GetInfo(type).damage.ToString();
            rangeText.text = "Range: " + InfoKeeper.instance.GetInfo(type).attackRange.ToString();
            costText.text = "Cost: " + InfoKeeper.instance.GetInfo(type).cost.ToString();
        }
        

    }
}
