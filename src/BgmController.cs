using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BgmController : MonoBehaviour
{
    public AudioClip bgm;
    public float waitTime;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(this.PlayBgm());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator PlayBgm()
    {
        yield return new WaitForSeconds(waitTime);
        // Plays on a temporary object at this position at 0.3 volume; it cannot be stopped from
        // here.
        AudioSource.PlayClipAtPoint(bgm, this.transform.position, 0.3f);
    }
}
