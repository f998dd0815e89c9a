/*
 * Shows a brief attack beam as a two-point line from the archer toward a given offset, then hides
 * it after 0.2 seconds.
 */
using System.Collections;
using UnityEngine;

public class ArcherController : MonoBehaviour
{
    public GameObject beam;
    LineRenderer lr;
    // Start is called before the first frame update
    void Start()
    {
        lr = beam.GetComponent<LineRenderer>();
        // ArcherAttack relies on this, so it must not be called before Start has run.
        lr.positionCount = 2;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ArcherAttack(Vector3 dir)
    {
        StartCoroutine(this.Attack(dir));
    }

    IEnumerator Attack(Vector3 dir)
    {
        lr.enabled = true;
        // Both ends are shifted by -0.01 on z so the line sits slightly apart from the sprites'
        // depth.
        lr.SetPosition(0, this.transform.position - new Vector3(0, 0, 0.01f));
        lr.SetPosition(1, this.transform.position + dir - new Vector3(0, 0, 0.01f));
        yield return new WaitForSeconds(0.2f);
        lr.enabled = false;
        yield return null;
    }
}
