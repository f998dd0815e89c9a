using UnityEngine;

public class Assain_block_sorting : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The sorting layer must exist in project settings under exactly this name.
        this.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Beam";
    }

    // Update is called once per frame
    void Update()
    {
    }
}
