using UnityEngine;

public class DeathBlastController : MonoBehaviour
{
    /// <summary>
    /// Seconds until the effect object destroys itself.
    /// </summary>
    private float duration = 0.5f;
    ParticleSystem particle;
    // Start is called before the first frame update
    void Start()
    {
        //destroy game object after duration
        Destroy(this.gameObject, duration);
    }

    public void SetColor(Color color)
    {
        // Fetched lazily because SetColor is called right after Instantiate, before Start has run.
        if(particle == null)
        {
            particle = GetComponent<ParticleSystem>();
        }
        var main = particle.main;
        main.startColor = color;
    }
}
