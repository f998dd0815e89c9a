/*
 * Each frame, sizes two lightning bars by the HP fraction from the HPManager on the same object.
 * The cold side keeps its begin points fixed and moves the end points right, while the other side
 * keeps its ends fixed and moves the begin points left, so the two sides shrink toward opposite
 * edges.
 */
using UnityEngine;

public class LighteningBaseBlood : MonoBehaviour
{
    public GameObject lightening_begin1;
    public GameObject lightening_begin2;
    public GameObject lightening_end1;
    public GameObject lightening_end2;
    public bool ifCold;
    private int currentHealth;
    private int maxHealth;
    private HPManager hpmanager;

    /// <summary>
    /// World length of a bar at full health; for example 5 of 10 HP gives 3.615.
    /// </summary>
    private float totalLength = 7.23f;

    // Start is called before the first frame update
    void Start()
    {
        hpmanager = GetComponent<HPManager>();
        // Read once; later changes to maxHP are not picked up by the ratio.
        maxHealth = hpmanager.maxHP;
    }

    // Update is called once per frame
    void Update()
    {
        currentHealth = hpmanager.currentHP;
        // The cast avoids integer division: 5 / 10 would give 0, but as a float it gives 0.5.
        float percentage = (float)currentHealth / maxHealth;
        if (ifCold)
        {
            lightening_end1.transform.position = new Vector2(lightening_begin1.transform.position.x + totalLength*percentage, lightening_begin1.transform.position.y);
            lightening_end2.transform.position = new Vector2(lightening_begin2.transform.position.x + totalLength*percentage, lightening_begin2.transform.position.y);
        }
        else
        {
            lightening_begin1.transform.position = new Vector2(lightening_end1.transform.position.x - totalLength*percentage, lightening_end1.transform.position.y);
            lightening_begin2.transform.position = new Vector2(lightening_end2.transform.position.x - totalLength*percentage, lightening_end2.transform.position.y);
        }

    }
}
