/*
 * Steps a tutorial scene through stages 0 to 5. Stage 0 shows a help panel, stages 1 to 4 each
 * show a soldier description and place a few pieces on each side, and stage 5 returns to the Start
 * scene. Update advances the shared stage counter on a timer or on a press of Space or a left
 * shoulder button. SwitchToStageInTime then clears the board, changes the description through
 * SwitchText and, after a pause, places that stage's pieces through SpawnController. Coroutines
 * from quick successive advances can overlap, so each one copies the stage it was started for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Experimental.Input;

public class TutorialController : MonoBehaviour
{
    public GameObject tutorialPanel;
    public Text tutorialText;
    public GameObject soldierStatsPanel;
    public Image soldierImage;
    public Image soldierImageExtra;
    public Text soldierNameText;
    public Text soldierStatsText;
    public GameObject soldierAbilityPanel;
    public Text soldierAbilityText;
    public GameObject soldierStrategyPanel;
    public Text soldierStrategyText;

    /// <summary>
    /// Length in seconds of each fade-out and each fade-in of the panels.
    /// </summary>
    private float textChangeDuration = 1;
    /// <summary>
    /// Seconds between the text change and the new layout, and again before the clock is switched
    /// back on.
    /// </summary>
    private float stageChangeDuration = 2;
    private int stage = 0;
    private float timer;
    private Gamepad gamepad1;
    private Gamepad gamepad2;
    /// <summary>
    /// Indexed by stage - 1, like the text lists below; a null entry in soldierImageExtraList hides
    /// the extra image for that stage.
    /// </summary>
    public Sprite[] soldierImageList;
    public Sprite[] soldierImageExtraList;

    /// <summary>
    /// Only entry 0 is used, for stage 0; each soldier list holds one entry for each of stages 1 to
    /// 4.
    /// </summary>
    private readonly string[] tutorialTextList = {"To spawn soldiers, rotate the right stick and press the right bumper.\nYou can also press the face buttons at the corresponding positions."};
    private readonly string[] soldierNameTextList = { "Saber", "Archer", "Mage", "Assasin" };
    private readonly string[] soldierStatsTextList = { "Type: Melee\nHP: High\nDamage: Low\nCost: Low", "Type: Ranged\nHP: Low\nDamage: Medium\nCost: Low", "Type: Ranged\nHP: Low\nDamage: High\nCost: High", "Type: Melee\nHP: Medium\nDamage: Medium\nCost: Medium" };
    private readonly string[] soldierAbilityTextList = { "Ability: None", "Ability: None", "Ability: Blast Attack\nAttack hurts every enemy in attack range.", "Ability: Blink\nOn birth, blink to the farthest enemy soldier in the same row." };
    private readonly string[] soldierStrategyTextList = { "Saber is the basic tank soldier.", "Spawn archers behind sabers to get some protection.", "Use mage to kill a large number of enemies.", "Use assasin to assasinate fragile enemies like mage." };

    // Start is called before the first frame update
    private void Start()
    {
        InitializeController();
        SwitchText();
    }

    // Update is called once per frame
    private void Update()
    {
        InitializeController();

        // Escape leaves for the Start scene at any stage.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Start");
        }

        // Stage 0 advances on its own after 60 seconds and later stages after 30. The timer
        // restarts at each advance, so an early press still gives the next stage its full time.
        if (stage == 0)
        {
            timer += Time.deltaTime;
            if (timer >= 60 || Input.GetKeyDown(KeyCode.Space) || (gamepad1 != null && gamepad1.leftShoulder.wasPressedThisFrame) || (gamepad2 != null && gamepad2.leftShoulder.wasPressedThisFrame))
            {
                timer = 0;
                stage += 1;
                StartCoroutine(SwitchToStageInTime());
            }
        }
        else
        {
            timer += Time.deltaTime;
            if (timer >= 30 || Input.GetKeyDown(KeyCode.Space) || (gamepad1 != null && gamepad1.leftShoulder.wasPressedThisFrame) || (gamepad2 != null && gamepad2.leftShoulder.wasPressedThisFrame))
            {
                timer = 0;
                stage += 1;
                StartCoroutine(SwitchToStageInTime());
            }
        }
    }

    private IEnumerator SwitchToStageInTime()
    {
        int switchingStage = stage;
        // Clears the previous layout before anything else: all tracked pieces, plus the scene
        // objects found by the names Cold Hero and Warm Hero.
        SpawnController.instance.DestroyAll();
        Destroy(GameObject.Find("Cold Hero"));
        Destroy(GameObject.Find("Warm Hero"));
        // Stage 5 skips the text change and the pause, so the board is cleared and SwitchStage
        // loads the Start scene at once.
        if (stage >= 0 && stage <= 4)
        {
            SwitchText();
            yield return new WaitForSeconds(stageChangeDuration);
        }
        // A later advance has started its own switch, which places that stage.
        if (stage != switchingStage)
        {
            yield break;
        }

        // The clock is off from the moment the layout is placed until stageChangeDuration later.
        // For stage 2, the pieces appear about 2 s after the text starts changing, and the clock
        // resumes 2 s after that.
        GameController.instance.SetClockActive(false);

        SwitchStage();
        yield return new WaitForSeconds(stageChangeDuration);

        GameController.instance.SetClockActive(true);
    }

    private void SwitchStage()
    {
        // Each case keeps cold pieces in columns up to 7 and warm pieces from column 8, as
        // SpawnController requires. Stages 2 and 3 differ only in the order of the cold piece at
        // (3, 2), which sits behind a column of order-1 pieces.
        switch (stage)
        {
            case 1:
                SpawnController.instance.SpawnChess(true, 1, new Vector3(4, 2));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 2));
                break;
            case 2:
                SpawnController.instance.SpawnChess(true, 1, new Vector3(4, 1));
                SpawnController.instance.SpawnChess(true, 1, new Vector3(4, 2));
                SpawnController.instance.SpawnChess(true, 1, new Vector3(4, 3));
                SpawnController.instance.SpawnChess(true, 2, new Vector3(3, 2));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 0));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 1));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 2));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 3));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 4));
                break;
            case 3:
                SpawnController.instance.SpawnChess(true, 1, new Vector3(4, 1));
                SpawnController.instance.SpawnChess(true, 1, new Vector3(4, 2));
                SpawnController.instance.SpawnChess(true, 1, new Vector3(4, 3));
                SpawnController.instance.SpawnChess(true, 4, new Vector3(3, 2));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 0));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 1));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 2));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 3));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(11, 4));
                break;
            // Stage 4 moves the front lines to columns 6 and 9 and adds an order-3 piece behind
            // the warm line at (12, 2).
            case 4:
                SpawnController.instance.SpawnChess(true, 1, new Vector3(6, 1));
                SpawnController.instance.SpawnChess(true, 1, new Vector3(6, 2));
                SpawnController.instance.SpawnChess(true, 1, new Vector3(6, 3));
                SpawnController.instance.SpawnChess(true, 4, new Vector3(3, 2));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(9, 1));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(9, 2));
                SpawnController.instance.SpawnChess(false, 1, new Vector3(9, 3));
                SpawnController.instance.SpawnChess(false, 3, new Vector3(12, 2));
                break;
            // Back to main menu
            case 5:
                SceneManager.LoadScene("Start");
                break;
            // Start
            case 0:
                break;
            default:
                Debug.LogError("Trying to access an unknown tutorial number " + stage + "!");
                break;
        }
    }

    // Text can only change from given stages
    private void SwitchText()
    {
        // Stage 0 sets the help text straight away, stages 1 to 4 fade over to the new soldier
        // description, and any other stage leaves the text as it is.
        if (stage == 0)
        {
            tutorialText.text = tutorialTextList[stage];
        }
        else if (stage >= 1 && stage <= 4)
        {
            StartCoroutine(SwitchTextInTime());
        }
    }

    private IEnumerator SwitchTextInTime()
    {
        // The stage this change was started for; a later advance starts a change of its own.
        int stage = this.stage;
        float localTimer = 0;
        Color panelOrig = Color.black;
        Color imageOrig = Color.black;
        Color textOrig = Color.black;
        Image BGImage;
        Image BGImage2;
        Image BGImage3;
        
        // Stage 1 fades out the help panel, since the soldier panels first appear there; later
        // stages fade out the soldier panels themselves.
        if (stage == 1)
        {
            BGImage = tutorialPanel.GetComponent<Image>();
            panelOrig = BGImage.color;
            textOrig = tutorialText.color;

            while (localTimer < textChangeDuration)
            {
                localTimer += Time.deltaTime;
                // Panel fade-out
                Color tempColor2 = panelOrig;
                // Alpha scales down from its original value: an original alpha of 0.8 at 0.25 s
                // into a 1 s fade becomes 0.6.
                tempColor2.a *= (textChangeDuration - localTimer) / textChangeDuration;
                BGImage.color = tempColor2;
                // Text fade-out
                tempColor2 = textOrig;
                tempColor2.a *= (textChangeDuration - localTimer) / textChangeDuration;
                tutorialText.color = tempColor2;
                yield return 0;
            }
            tutorialPanel.SetActive(false);
        }
        else
        {
            BGImage = soldierStatsPanel.GetComponent<Image>();
            BGImage2 = soldierAbilityPanel.GetComponent<Image>();
            BGImage3 = soldierStrategyPanel.GetComponent<Image>();
            // The stats panel's colour is used for all three panels and the name text's colour for
            // all four texts, so they all fade as one.
            panelOrig = BGImage.color;
            imageOrig = soldierImage.color;
            textOrig = soldierNameText.color;

            while (localTimer < textChangeDuration)
            {
                localTimer += Time.deltaTime;
                // Panel fade-out
                Color tempColor2 = panelOrig;
                tempColor2.a *= (textChangeDuration - localTimer) / textChangeDuration;
                BGImage.color = tempColor2;
                BGImage2.color = tempColor2;
                BGImage3.color = tempColor2;
                // Image fade-out
                tempColor2 = imageOrig;
                tempColor2.a *= (textChangeDuration - localTimer) / textChangeDuration;
                soldierImage.color = tempColor2;
                // The extra image fades only while it is showing for the current soldier.
                if (soldierImageExtra.IsActive())
                {
                    soldierImageExtra.color = tempColor2;
                }
                // Text fade-out
                tempColor2 = textOrig;
                tempColor2.a *= (textChangeDuration - localTimer) / textChangeDuration;
                soldierNameText.color = tempColor2;
                soldierStatsText.color = tempColor2;
                soldierAbilityText.color = tempColor2;
                soldierStrategyText.color = tempColor2;
                yield return 0;
            }
        }

        // Content is swapped after the fade-out finishes and before the fade-in starts.
        soldierImage.sprite = soldierImageList[stage - 1];
        soldierNameText.text = soldierNameTextList[stage - 1];
        soldierStatsText.text = soldierStatsTextList[stage - 1];
        soldierAbilityText.text = soldierAbilityTextList[stage - 1];
        soldierStrategyText.text = soldierStrategyTextList[stage - 1];

        // Make extra image disappear
        if (soldierImageExtraList[stage - 1] == null)
        {
            soldierImageExtra.gameObject.SetActive(false);
        }
        else
        {
            soldierImageExtra.gameObject.SetActive(true);
            soldierImageExtra.sprite = soldierImageExtraList[stage - 1];
        }

        // Make panel reappear
        if (stage == 1)
        {
            // The soldier panels are switched on once, at the first soldier stage; later stages
            // find them already active.
            soldierStatsPanel.SetActive(true);
            soldierAbilityPanel.SetActive(true);
            soldierStrategyPanel.SetActive(true);
        }

        localTimer = 0;
        BGImage = soldierStatsPanel.GetComponent<Image>();
        BGImage2 = soldierAbilityPanel.GetComponent<Image>();
        BGImage3 = soldierStrategyPanel.GetComponent<Image>();
        // Stage 1 captured the help panel's colours, so the soldier panels' own colours are read
        // here. Later stages reuse the colours saved before their fade-out, so the fade-in ends at
        // those values.
        if (stage == 1)
        {
            panelOrig = BGImage.color;
            imageOrig = soldierImage.color;
            textOrig = soldierNameText.color;
        }
        while (localTimer < textChangeDuration)
        {
            localTimer += Time.deltaTime;
            Color tempColor2 = panelOrig;
            // Alpha grows from 0 back to the saved value, so 0.25 s into a 1 s fade gives a
            // quarter of it.
            tempColor2.a *= localTimer / textChangeDuration;
            BGImage.color = tempColor2;
            BGImage2.color = tempColor2;
            BGImage3.color = tempColor2;
            tempColor2 = imageOrig;
            tempColor2.a *= localTimer / textChangeDuration;
            soldierImage.color = tempColor2;
            if (soldierImageExtra.IsActive())
            {
                soldierImageExtra.color = tempColor2;
            }
            tempColor2 = textOrig;
            tempColor2.a *= localTimer / textChangeDuration;
            soldierNameText.color = tempColor2;
            soldierStatsText.color = tempColor2;
            soldierAbilityText.color = tempColor2;
            soldierStrategyText.color = tempColor2;
            yield return 0;
        }
        yield return 0;
    }

    // Access all connected controllers by using XboxController.instance.GetGamepad(int)
    private void InitializeController()
    {
        // Looked up again each frame while still null.
        if (gamepad1 == null)
        {
            gamepad1 = XboxController.instance.GetGamepad(0);
        }
        if (gamepad2 == null)
        {
            gamepad2 = XboxController.instance.GetGamepad(1);
        }
    }
}
