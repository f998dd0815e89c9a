/*
 * Draws a health bar as two child sprites that grow as HP drops, reading current HP from the
 * HPManager on the same object. Update keeps restarting the HealthDecrease coroutine, one run at a
 * time, so the bar is re-sampled continuously. Each run first resizes the outer sprite and fades
 * it in, and only then resizes the inner sprite to match, so the inner part trails the outer one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationBloodContent : MonoBehaviour
{
    [SerializeField] public GameObject child_blood_content;
    [SerializeField] public GameObject child_blood_content_outer;
    public float waiting_time_for_transparent = 0.3f;
    [SerializeField] public float waiting_time = 0.1f;
    [SerializeField] public int maxHP_local;
    public int HP_last_moment;
    [SerializeField] public int currentHP_local;
    bool coroutine_lock_healthdecrease = false;

    // Start is called before the first frame update
    void Start()
    {
        // Scale means missing HP, so at full health both sprites start invisible at zero size.
        this.child_blood_content.transform.localScale = Vector3.zero;
        this.child_blood_content_outer.transform.localScale = Vector3.zero;
        // maxHP is read only once here and is the divisor in HealthDecrease, so it must be
        // nonzero.
        maxHP_local = this.gameObject.GetComponent<HPManager>().maxHP;
        HP_last_moment = maxHP_local;
    }

    // Update is called once per frame
    void Update()
    {
        if (!coroutine_lock_healthdecrease)
        {
            StartCoroutine("HealthDecrease");
        }
    }

    IEnumerator HealthDecrease()
    {
        // Set before any yield so Update cannot start a second run while this one is fading.
        this.coroutine_lock_healthdecrease = true;
        this.currentHP_local = this.gameObject.GetComponent<HPManager>().currentHP;
        float hp_content_last_moment = (float)HP_last_moment / maxHP_local;
        float hp_content_this_moment = (float)currentHP_local / maxHP_local;
        // Scale is the missing share of HP: with 30 of 100 HP left it becomes 0.7.
        this.child_blood_content_outer.transform.localScale = Vector3.one * (1 - hp_content_this_moment);

        // About 50 alpha steps from 0.5 to 1; with the default 0.3 the waits total roughly 0.3
        // seconds, though each wait lasts at least one frame.
        for (float i = 0.5f; i <= 1.0f; i += 0.01f)
        {
            Color temp_transparency = this.child_blood_content_outer.GetComponent<SpriteRenderer>().color;
            temp_transparency.a = i;
            this.child_blood_content_outer.GetComponent<SpriteRenderer>().color = temp_transparency;

            yield return new WaitForSeconds(this.waiting_time_for_transparent / 50);
        }

        this.child_blood_content.transform.localScale = Vector3.one * (1 - hp_content_this_moment);
        HP_last_moment = currentHP_local;
        // Releasing the lock lets the next Update start a fresh sample.
        this.coroutine_lock_healthdecrease = false;
    }
}
