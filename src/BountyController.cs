/*
 * Floating bounty text that fades linearly to nothing over 2 seconds and rises for its first
 * second before destroying itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class BountyController : MonoBehaviour
{
    private readonly float duration = 2f;
    private readonly float moveSpeed = 0.2f;
    private readonly float moveDistance = 0.2f;
    private Text bountyText;
    private Color origColor;
    private float time;
    private float moveDuration;

    // Start is called before the first frame update
    void Start()
    {
        // SetColor or SetText may already have found the Text before Start runs.
        if (bountyText == null)
        {
            bountyText = GetComponentInChildren<Text>();
        }

        // 0.2 / 0.2 gives 1 second of upward movement.
        moveDuration = moveDistance / moveSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        Color textColor = origColor;
        // Alpha scales from full to zero, e.g. 0.75 of the original at 0.5 seconds; if SetColor
        // was never called, origColor is the default transparent black.
        textColor.a *= (1 - time / duration);
        bountyText.color = textColor;
        if (time < moveDuration)
        {
            transform.Translate(0, Time.deltaTime * moveSpeed, 0);
        }
        if (time >= duration)
        {
            Destroy(gameObject);
        }
    }

    public void SetColor(Color color)
    {
        if (bountyText == null)
        {
            bountyText = GetComponentInChildren<Text>();
        }
        bountyText.color = color;
        // Kept as the fade's starting point, since Update overwrites the text color every frame.
        origColor = color;
    }

    public void SetText(string text)
    {
        if (bountyText == null)
        {
            bountyText = GetComponentInChildren<Text>();
        }
        bountyText.text = text;
    }
}
