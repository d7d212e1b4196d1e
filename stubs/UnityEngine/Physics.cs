// Stands in for the Unity engine's 2D physics: bodies keep their velocities, impulses and constant
// forces change them; collisions are not simulated (the host delivers trigger events).
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public static class Physics2D
    {
        public static bool autoSimulation = true;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType;
        public bool simulated = true;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // A mass of 1.
            velocity = velocity + force * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        }

        public bool IsSleeping() { return velocity.sqrMagnitude == 0 && angularVelocity == 0; }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public class HingeJoint2D : Behaviour
    {
        internal override void OnEnabledSet(bool value)
        {
            if (!value)
                EngineHost.Played.Add("joint " + name + " broken");
        }
    }

    public class ConstantForce2D : Behaviour
    {
        public Vector2 force;
        public float torque;

        // Each physics step while Physics2D.autoSimulation is on.
        internal void Step()
        {
            var body = GetComponent<Rigidbody2D>();
            body.AddForce(force);
            body.angularVelocity += torque * Time.deltaTime;
        }
    }
}
