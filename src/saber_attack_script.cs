/*
 * Setting makeattack, for example from the inspector, triggers one lunge 5 units per second toward
 * +x for 0.13 s, a 0.04 s pause and a return. The object then snaps back to its start. in_attack
 * blocks overlapping lunges, and the trail stays off during the move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class saber_attack_script : MonoBehaviour
{
    private bool in_attack;
    public bool makeattack;
    private Rigidbody2D rb;
    private TrailRenderer tr;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<TrailRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(makeattack)
        {
            attack();
            // Reset right away so a single set of the flag gives a single attack; a set during a
            // running lunge is dropped.
            makeattack = false;
        }
        
    }

    void attack()
    {
        if(in_attack == false)
        {
            StartCoroutine("make_attack");
        }
    }
    IEnumerator make_attack()
    {
        in_attack = true;
        tr.enabled = false;
        Vector3 curr_pos = transform.position;
        rb.velocity = new Vector3(5f,0,0);
        yield return new WaitForSeconds(0.13f);
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.04f);
        rb.velocity = new Vector3(-5f,0,0);
        yield return new WaitForSeconds(0.13f);
        rb.velocity = Vector3.zero;
        // Snapping back cancels any drift physics left between the two moves.
        transform.position = curr_pos;
        tr.enabled = true;
        in_attack = false;

    }
}
