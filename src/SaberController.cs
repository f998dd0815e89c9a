/*
 * On each SaberAttack, lunges the rigidbody along dir at speed 5 for 0.13 s, pauses 0.04 s and
 * pulls back for 0.13 s. It then snaps back to where the attack started. The trail renderer is
 * switched off at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaberController : MonoBehaviour
{
    private TrailRenderer tr;
    // Start is called before the first frame update
    void Start()
    {
        tr = GetComponent<TrailRenderer>();
        tr.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SaberAttack(Vector3 dir)
    {
        StartCoroutine(Attack(dir));
    }

    IEnumerator Attack(Vector3 dir)
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        Vector3 currentPos = transform.position;
        rb.velocity = dir*5;
        yield return new WaitForSeconds(0.13f);
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.04f);
        rb.velocity = dir*(-5);
        yield return new WaitForSeconds(0.13f);
        rb.velocity = Vector3.zero;
        // Snapping back cancels any difference physics left between the outward and return moves.
        transform.position = currentPos;
    }
}
