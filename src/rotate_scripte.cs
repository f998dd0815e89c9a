using UnityEngine;

/// <summary>
/// Spins its object at 90 degrees per second around z.
/// </summary>
public class rotate_scripte : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // rotate smoothly around the z axis
        transform.Rotate(0, 0, 90 * Time.deltaTime);
        
    }
}
