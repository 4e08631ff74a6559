// Stand-in for Unity's physics. Physics is not rebuilt: a Rigidbody moves by its velocity each fixed step
// (positions frozen by its constraints stay), colliders are markers the host makes meet (trigger messages
// go through Headless.Engine), and the ground a ray can hit is the plane y = 0, where the track lies.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 centerOfMass;
        public RigidbodyConstraints constraints;

        internal void Move(float dt)
        {
            var p = transform.position;
            if ((constraints & RigidbodyConstraints.FreezePositionX) == 0) p.x += velocity.x * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionY) == 0) p.y += velocity.y * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) == 0) p.z += velocity.z * dt;
            transform.position = p;
        }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class WheelCollider : Collider
    {
        public float motorTorque;
    }

    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D { }
    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        // The ground is the plane y = 0: a ray going down that reaches it from above hits.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
            => direction.y < 0 && origin.y >= 0 && origin.y + direction.normalized.y * maxDistance <= 0;

        // No collider is tracked, so there is no hit to report.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            return false;
        }
    }

    public static class Gizmos
    {
        public static void DrawRay(Ray r) { }
    }
}
