using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Repeats a cycle forever: waits 1 s, moves up at 1 unit/s for 0.6 s, stops, then waits 2 s.
/// </summary>
public class Test_ready_to_delete : MonoBehaviour
{
    Rigidbody2D rb;
    bool co_lock;
    // Start is called before the first frame update
    void Start()
    {
        co_lock = false;
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag stops a new coroutine from being started every frame while one is still
        // running.
        if (!co_lock)
        {
            StartCoroutine("Dong");
        }
    }

    IEnumerator Dong()
    {
        co_lock = true;

        yield return new WaitForSeconds(1);
        rb.velocity = new Vector2(0, 1);
        yield return new WaitForSeconds(0.6f);
        rb.velocity = new Vector2(0, 0);
        yield return new WaitForSeconds(2);

        co_lock = false;
    }
}
