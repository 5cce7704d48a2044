/*
 * Spins a wheel by applying torque about its local x axis while the Up or Down arrow is held, and
 * passes its spin rate to a shader property driving motion vectors.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the cap on angular velocity to 100 so the wheel can spin fast enough to show the
        // effect.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(acceleration * -1f, 0f, 0f, ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(acceleration * 1f, 0f, 0f, ForceMode.Acceleration);
        }

        // An x spin of -20 gives 0.2; the clamp below limits the value to ±0.25, which is reached
        // at 25.
        var amount = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(amount, -0.25f, 0.25f));
    }
}
