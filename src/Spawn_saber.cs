/*
 * Fades the sprite in from transparent to opaque, keeping the first child's first child hidden
 * until the fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawn_saber : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("Spawn");
    }

    IEnumerator Spawn()
    {
        gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        // 51 steps of 0.02, each waiting at least 0.01 s and at least one frame, so the fade's
        // length depends on frame rate.
        for(float i = 0; i <= 1; i+=0.02f)
        {
            Color change = gameObject.GetComponent<SpriteRenderer>().color;
            change.a = i;
            gameObject.GetComponent<SpriteRenderer>().color = change;
            yield return new WaitForSeconds(0.01f);
        }
        gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
