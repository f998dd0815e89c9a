using UnityEngine;

/// <summary>
/// No behaviour; only usable as a marker component.
/// </summary>
public class Attack_magic_action_delete_when_use : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
