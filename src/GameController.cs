/*
 * Runs the match clock as a singleton. Every clockInterval seconds it calls TikTok on each live
 * chess in both spawn lists, until GameEnd shows the result panel. After that the clock stops and
 * any key returns to the Start scene, and Escape does so at any time. SetClockActive pauses
 * ticking without resetting the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public float clockInterval = 1.0f;
    private bool clockEnabled = true;
    public static GameController instance;

    public Image endPanel;
    public Text endText;
    float clockCounter;
    bool gameEnded;
    bool isMainGame;

    private void Awake()
    {
        // The first instance wins; any later copy destroys its whole GameObject.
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
    void Start()
    {
        if(SceneManager.GetActiveScene().name == "Main")
        {
            isMainGame = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Start");
        }

        if(gameEnded) {
            if (Input.anyKeyDown)
            {
                endPanel.gameObject.SetActive(false);
                SceneManager.LoadScene("Start");
            }
        }
        else
        {
            clockCounter += Time.deltaTime;
            if (clockCounter >= clockInterval)
            {
                // Reset to zero rather than reduced by the interval, so time past the interval is
                // dropped and ticks drift slightly later.
                clockCounter = 0;
                ExecuteChess();
            }
        }
    }

    void ExecuteChess()
    {
        if (!clockEnabled) { return; }
        // The list fetched with true, the same flag RemoveChess receives for cold units, is ticked
        // first, so its units claim grid cells first in each tick.
        foreach(GameObject chess in SpawnController.instance.GetChessList(true))
        {
            // Null entries are skipped. tikToking is set before each call and cleared by TikTok
            // itself.
            if (chess != null && !ChessController.tikToking)
            {
                ChessController.tikToking = true;
                chess.GetComponent<ChessController>().TikTok();
            }
        }
        foreach (GameObject chess in SpawnController.instance.GetChessList(false))
        {
            if(chess != null && !ChessController.tikToking)
            {
                ChessController.tikToking = true;
                chess.GetComponent<ChessController>().TikTok();
            }
        }
    }

    public void GameEnd(bool coldWon)
    {
        // Only the first call takes effect, so a later result cannot overwrite the winner already
        // shown.
        if (!gameEnded)
        {
            if (coldWon)
            {
                endText.text = "Cold won!";
                endText.color = Color.blue;
            }else
            {
                endText.text = "Warm won!";
                endText.color = Color.red;
            }
            endPanel.gameObject.SetActive(true);
            gameEnded = true;
        }
    }

    public bool IsMainGame()
    {
        return isMainGame;
    }

    public void SetClockActive(bool active)
    {
        clockEnabled = active;
    }
}
