/*
 * Spreads an effect by growing its child's scale up to radius times its base size, then shrinking
 * it back, changing by spreading_speed / 100 each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MageAttack : MonoBehaviour
{
    public float radius = 7f;
    public float spreading_speed = 10f;
    public GameObject child;
    /// <summary>
    /// Current scale factor relative to the base size, 1 at rest, so a running wave can be undone
    /// by dividing.
    /// </summary>
    public float multiplier = 1f;
    public void Attack()
    {
        // A new attack restarts the wave from the effect's own scale, so a running wave is stopped
        // and undone first.
        StopAllCoroutines();
        child.transform.localScale /= multiplier;
        multiplier = 1f;
        StartCoroutine(MakeAttack());
    }

    private IEnumerator MakeAttack()
    {
        Vector3 original_scale = child.transform.localScale;
        while (multiplier < radius)
        {
            // Speed 10 gives a step of 0.1, so reaching radius 7 from 1 takes about 60 frames, and
            // shrinking back takes as many again.
            child.transform.localScale = original_scale * (multiplier + spreading_speed / 100);
            multiplier += spreading_speed / 100;
            yield return 0;
        }
        while (multiplier > 1f)
        {
            child.transform.localScale = original_scale * (multiplier - spreading_speed / 100);
            multiplier -= spreading_speed / 100;
            yield return 0;
        }
        multiplier = 1f;
        child.transform.localScale = original_scale;
    }
}
