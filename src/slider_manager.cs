/*
 * Shakes a health slider when the HPManager on the same object changes HP. The slider flickers
 * between the old and new values at wait_time intervals, then settles on the new one. A lock keeps
 * a second flicker from starting until the first ends, and the slider's range is set one frame
 * after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


// control the shaking of the slider
public class slider_manager : MonoBehaviour
{
    public Slider slider;
    public float wait_time = 0.05f;
    public float prev_value;
    public float curr_value;
    public bool coroutine_slider_lock;

    private HPManager hpmanager;

    // Start is called before the first frame update

    void Start()
    {
        hpmanager = GetComponent<HPManager>();
        StartCoroutine(initializeSlider());
        // Starting from maxHP means the first frame sees no change while HP is full.
        prev_value = hpmanager.maxHP;
    }

    // Update is called once per frame
    void Update()
    {
        curr_value = hpmanager.currentHP;
        if (curr_value != prev_value && !coroutine_slider_lock)
        {
            StartCoroutine("Slider_move");
        }
    }

    IEnumerator Slider_move()
    {
        coroutine_slider_lock = true;
        yield return new WaitForSeconds(wait_time);
        // curr_value keeps updating in Update during the flicker, so each step shows the latest
        // HP.
        slider.value = curr_value;
        yield return new WaitForSeconds(wait_time);
        slider.value = prev_value;
        yield return new WaitForSeconds(wait_time);
        slider.value = curr_value;
        yield return new WaitForSeconds(wait_time);
        slider.value = prev_value;
        yield return new WaitForSeconds(wait_time);
        slider.value = curr_value;
        yield return 0;
        // Only now does the new value count as seen, so a change made during the flicker starts a
        // fresh one next frame.
        prev_value = curr_value;
        coroutine_slider_lock = false;
    }

    IEnumerator initializeSlider()
    {
        // Waiting one frame lets HPManager's Start set currentHP before the slider reads it.
        yield return 0;
        slider.maxValue = hpmanager.MaxHP();
        slider.value = hpmanager.CurrentHP();
    }
}
