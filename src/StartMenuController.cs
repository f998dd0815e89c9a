/*
 * Runs the start menu. An index into selectionImage marks the highlighted option by showing only
 * that option's image. The arrow keys or the left stick of either of two gamepads move the index,
 * and Space or the A button loads the scene for the chosen option. Gamepads are looked up every
 * frame until they are found.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Experimental.Input;

public class StartMenuController : MonoBehaviour
{
    public Image[] selectionImage;
    private int selection;
    private Gamepad gamepad1;
    private Gamepad gamepad2;
    private bool gamepad1SwitchReady = true;
    private bool gamepad2SwitchReady = true;

    // Start is called before the first frame update
    void Start()
    {
        InitializeController();
    }

    // Update is called once per frame
    void Update()
    {
        InitializeController();

        // Gamepad stick must go to center to trigger next movement
        if (gamepad1 != null && !gamepad1SwitchReady && Mathf.Abs(gamepad1.leftStick.ReadValue().y) <= 0.2f)
        {
            gamepad1SwitchReady = true;
        }
        if (gamepad2 != null && !gamepad2SwitchReady && Mathf.Abs(gamepad2.leftStick.ReadValue().y) <= 0.2f)
        {
            gamepad2SwitchReady = true;
        }

        // A press takes precedence over movement in the same frame, and at most one step happens
        // per frame.
        if ((Input.GetKeyDown(KeyCode.Space)) || (gamepad1 != null && gamepad1.aButton.wasPressedThisFrame) || (gamepad2 != null && gamepad2.aButton.wasPressedThisFrame))
        {
            Select(selection);
        }
        else if ((Input.GetKeyDown(KeyCode.UpArrow)) || (gamepad1 != null && gamepad1SwitchReady && gamepad1.leftStick.ReadValue().y > 0.8f) || (gamepad2 != null && gamepad2SwitchReady && gamepad2.leftStick.ReadValue().y > 0.8f))
        {
            // Up lowers the index. A stick counts only past 0.8, and both pads are disarmed
            // together, whichever one moved.
            SwitchSelection(selection - 1);
            // Gamepad stick must go to center to trigger next movement
            gamepad1SwitchReady = false;
            gamepad2SwitchReady = false;
        }
        else if ((Input.GetKeyDown(KeyCode.DownArrow)) || (gamepad1 != null && gamepad1SwitchReady && gamepad1.leftStick.ReadValue().y < -0.8f) || (gamepad2 != null && gamepad2SwitchReady && gamepad2.leftStick.ReadValue().y < -0.8f))
        {
            SwitchSelection(selection + 1);
            // Gamepad stick must go to center to trigger next movement
            gamepad1SwitchReady = false;
            gamepad2SwitchReady = false;
        }
    }

    private void SwitchSelection(int choice)
    {
        // Moves outside the list are ignored rather than wrapped, so Up on the first option does
        // nothing.
        if(choice < 0 || choice >= selectionImage.Length)
        {
            return;
        }
        selectionImage[selection].gameObject.SetActive(false);
        selectionImage[choice].gameObject.SetActive(true);
        selection = choice;
    }

    private void Select(int choice)
    {
        if (choice < 0 || choice >= selectionImage.Length)
        {
            return;
        }
        // Only options 0 and 1 load a scene; any further image in selectionImage can be selected
        // but does nothing.
        switch (choice)
        {
            // start button
            case 0:
                SceneManager.LoadScene("Main");
                break;
            // tutorial button
            case 1:
                SceneManager.LoadScene("Tutorial");
                break;
        }
    }

    // Access all connected controllers by using XboxController.instance.GetGamepad(int)
    private void InitializeController()
    {
        // Retried each frame while null, so a pad is picked up as soon as XboxController can
        // return it.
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
