// Stand-in for UnityEngine.Rigidbody (Unity engine, 3D): holds velocity values only (used by a DOTween demo script).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }
}
