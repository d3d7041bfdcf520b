// Stand-in for the engine's physics components (Collider, BoxCollider, Rigidbody), written for this project
// from its callers. There is no physics simulation: colliders keep their values, forces move nothing.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {}
	}
}
