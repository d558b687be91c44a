// Stand-in for UnityEngine's physics (Collider, CapsuleCollider, Rigidbody, Physics.Raycast, contacts):
// every collider is a sphere of the radius the host sets, around its object's position. Not Unity's
// physics engine: bodies move by velocity and gravity, and contacts are overlaps of spheres.
using System;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;

        // The Rigidbody on this object or its nearest ancestor.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class CapsuleCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
        public bool useGravity = true;

        // Unity's default force mode, applied over one fixed step of 0.02 s.
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force / mass * 0.02f;
        }

        internal void Move()
        {
            if (isKinematic) return;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public struct Ray { }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        // The nearest collider that the ray enters within maxDistance; one it starts inside is passed.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            foreach (Collider c in Engine.Running<Collider>())
            {
                Vector3 toOrigin = origin - c.transform.position;
                float b = Vector3.Dot(toOrigin, d);
                float outside = Vector3.Dot(toOrigin, toOrigin) - c.radius * c.radius;
                if (outside <= 0 || b * b - outside < 0) continue;
                float distance = -b - (float)Math.Sqrt(b * b - outside);
                if (distance < 0 || distance > nearest) continue;
                nearest = distance;
                hitInfo.collider = c;
                hitInfo.point = origin + d * distance;
            }
            return hitInfo.collider != null;
        }
    }
}
