/*
 * Spins a wheel rigidbody about its local x axis from the arrow keys and passes its spin speed to
 * a shader as a clamped motion amount.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Unity's default cap of 7 rad/s would limit the spin well below the shader's range.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Up takes priority when both arrows are held.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1 * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // A spin of 25 rad/s maps to 0.25, the clamp limit, so faster spins look the same.
        float value = -m_Rigidbody.angularVelocity.x / 100f;
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(value, -0.25f, 0.25f));
        }
    }

    static class Uniforms
    {
        /// <summary>
        /// The property ID is looked up once and reused on every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
