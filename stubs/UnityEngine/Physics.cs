// Stand-in for the engine's physics (UnityEngine), flat ground only: rigid bodies integrate forces,
// wheel colliders drive, brake and grip their body, and trigger boxes report OnTriggerEnter.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        Vector3 force;

        public void AddForce(Vector3 f) { force = force + f; }

        internal void Step(float dt)
        {
            WheelCollider[] wheels = gameObject.GetComponentsInChildren<WheelCollider>();
            float brake = 0;
            foreach (WheelCollider w in wheels)
            {
                force = force + w.transform.forward * (w.motorTorque / w.radius);
                brake += w.brakeTorque / w.radius;
            }
            velocity = velocity + force * (dt / mass);
            force = Vector3.zero;
            if (wheels.Length > 0)
            {
                // The wheels grip: the body moves along its heading.
                Vector3 heading = wheels[0].transform.forward;
                heading.y = 0;
                heading.Normalize();
                // Gravity is never applied and vertical velocity is zeroed every step, where a
                // Unity Rigidbody falls under gravity by default.
                velocity = heading * Vector3.Dot(velocity, heading);
            }
            velocity.y = 0;
            float speed = velocity.magnitude;
            float slowed = Mathf.Clamp(speed * (1 - drag * dt) - brake / mass * dt, 0, speed);
            velocity = speed > 0 ? velocity * (slowed / speed) : velocity;
            transform.position = transform.position + velocity * dt;
            foreach (WheelCollider w in wheels)
            {
                w.rpm = Vector3.Dot(velocity, w.transform.forward) / (2 * Mathf.PI * w.radius) * 60;
            }
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class CapsuleCollider : Collider { }

    public class MeshCollider : Collider { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal readonly HashSet<Collider> inside = new HashSet<Collider>();

        internal bool Contains(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return Mathf.Abs(p.x) <= size.x / 2 && Mathf.Abs(p.y) <= size.y / 2 && Mathf.Abs(p.z) <= size.z / 2;
        }
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float motorTorque;
        public float brakeTorque;
        public float rpm;
    }

    public static class Physics
    {
        internal static void Step(float dt)
        {
            List<Component> live = Engine.Objects.SelectMany(o => o.components).ToList();
            foreach (Rigidbody body in live.OfType<Rigidbody>()) body.Step(dt);
            List<Collider> colliders = live.OfType<Collider>().ToList();
            foreach (BoxCollider trigger in colliders.OfType<BoxCollider>().Where(b => b.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject))
                {
                    // Only the other collider's transform position is tested, not its volume, and
                    // no Rigidbody is needed on either side, unlike Unity; leaving the box sends
                    // no OnTriggerExit here.
                    if (!trigger.Contains(other.transform.position)) trigger.inside.Remove(other);
                    else if (trigger.inside.Add(other)) trigger.gameObject.SendMessage("OnTriggerEnter", other);
                }
            }
        }
    }
}
