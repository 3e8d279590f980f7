// Stand-in for UnityEngine's Collision, Collider, Collider2D and Rigidbody (the engine is not rebuilt here; no physics runs).
namespace UnityEngine
{
    public class Collision { }

    public class Collider : Component { }

    public class Collider2D : Behaviour { }

    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } }

        // No physics step runs here, so the body is moved at once.
        public void MovePosition(Vector3 position) { transform.position = position; }
    }
}
