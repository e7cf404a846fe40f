// A plain stand-in for the Unity engine: a rigidbody whose forces change its velocities at once; mass stands in for inertia.
namespace UnityEngine
{
    /// <summary>
    /// How a force is applied.
    /// </summary>
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    /// <summary>
    /// The physics step.
    /// </summary>
    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
    }

    /// <summary>
    /// A body moved by forces.
    /// </summary>
    public class Rigidbody
    {
        public float mass = 1f;
        public float drag = 0f;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>Changes velocity at once by the force and mode.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += Change(force, mode);
        }

        /// <summary>Changes angularVelocity at once by the torque and mode, within maxAngularVelocity.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += Change(torque, mode);
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
        }

        private Vector3 Change(Vector3 amount, ForceMode mode) => mode switch
        {
            ForceMode.Force => amount / mass * Time.fixedDeltaTime,
            ForceMode.Acceleration => amount * Time.fixedDeltaTime,
            ForceMode.Impulse => amount / mass,
            _ => amount
        };
    }
}
