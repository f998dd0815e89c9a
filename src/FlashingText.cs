using UnityEngine;
using UnityEngine.UI;

public class FlashingText : MonoBehaviour
{
    public float flashInterval = 0.5f;
    private int direction = 1;
    Text text;
    float timer;
    Color orig;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        orig = text.color;
    }

    // Update is called once per frame
    void Update()
    {
        // The alpha fades out over one interval and back in over the next. Subtracting the
        // interval, instead of zeroing the timer, keeps any overshoot and so stops the period from
        // drifting.
        timer += Time.deltaTime;
        //change direction
        if (timer >= flashInterval)
        {
            timer -= flashInterval;
            direction *= -1;
        }

        //change text alpha
        Color newColor = orig;
        if (direction == 1)
        {
            newColor.a = orig.a * (1 - timer / flashInterval);
        }
        else
        {
            newColor.a = orig.a * (timer / flashInterval);
        }
        text.color = newColor;
    }
}
