/*
 * Plays an assassin strike by moving the transform directly in a scripted coroutine sequence.
 * Three child blocks are shown while the body shakes in place, then hidden. The body then jumps
 * beside target, slides toward it in steps, and finally snaps back to where it stood. blue_or_red
 * sets which side of the target it appears on and which way it slides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssasinAttack : MonoBehaviour
{
    private Rigidbody2D rb2d;

    // 1 for blue(cold) and -1 for red(warm)
    public int blue_or_red = 1;

    /// <summary>
    /// The three child blocks are visible only during the shake phase.
    /// </summary>
    public GameObject child_block_1;
    public GameObject child_block_2;
    public GameObject child_block_3;
    public float oscillation_waiting_time = 0.005f;
    public float original_place_waiting_time = 0.1f;
    public float new_place_waiting_time_before = 0.2f;
    public float new_place_waiting_time_after = 0.1f;
    public float new_place_distance_before = 0.25f;
    public float new_place_movement_speed = 0.08f;
    public float new_place_movement_duration = 0.01f;
    /// <summary>
    /// World position to strike; it must be assigned before Attack is called.
    /// </summary>
    public Vector2 target;
    // Start is called before the first frame update
    void Start()
    {
        this.child_block_1.SetActive(false);
        this.child_block_2.SetActive(false);
        this.child_block_3.SetActive(false);
        this.rb2d = this.GetComponent<Rigidbody2D>();
    }

    public void Attack()
    {
        StartCoroutine(this.MakeAttack());
    }

    private IEnumerator MakeAttack()
    {
        this.child_block_1.SetActive(true);
        this.child_block_2.SetActive(true);
        this.child_block_3.SetActive(true);
        // The shake moves 5 steps left, 10 right, then 5 left, each 0.01, so it ends at the x
        // where it began.
        for (int i = 0; i < 5; i++)
        {
            // oscillating left and right
            this.rb2d.transform.position = new Vector2(this.rb2d.transform.position.x - 0.01f, this.rb2d.transform.position.y);
            yield return new WaitForSeconds(oscillation_waiting_time);
        }
        for (int i = 0; i < 10; i++)
        {
            this.rb2d.transform.position = new Vector2(this.rb2d.transform.position.x + 0.01f, this.rb2d.transform.position.y);
            yield return new WaitForSeconds(oscillation_waiting_time);
        }
        for (int i = 0; i < 5; i++)
        {
            this.rb2d.transform.position = new Vector2(this.rb2d.transform.position.x - 0.01f, this.rb2d.transform.position.y);
            yield return new WaitForSeconds(oscillation_waiting_time);
        }

        // original place
        Vector2 original_pos = this.transform.position;
        this.child_block_1.SetActive(false);
        this.child_block_2.SetActive(false);
        this.child_block_3.SetActive(false);
        yield return new WaitForSeconds(this.original_place_waiting_time);
        
        // new place
        this.rb2d.transform.position = new Vector2(this.target.x + new_place_distance_before * this.blue_or_red, this.target.y);
        yield return new WaitForSeconds(this.new_place_waiting_time_before);
        // Three steps of 0.08 cover 0.24 of the 0.25 offset, leaving the body 0.01 short of the
        // target on its starting side.
        for (int i = 0; i < 3; i++)
        {
            this.rb2d.transform.position = new Vector2( this.rb2d.transform.position.x - this.new_place_movement_speed * this.blue_or_red, this.rb2d.transform.position.y);
            yield return new WaitForSeconds(this.new_place_movement_duration);
        }
        yield return new WaitForSeconds(this.new_place_waiting_time_after);

        // back to original place
        this.rb2d.transform.position = new Vector2(original_pos.x, original_pos.y);
    }
}
