// Stand-in for the engine's particle types (ParticleSystem and the legacy ParticleEmitter), written for this
// project from its callers. No particle is drawn: each keeps the values set on it.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public void Play() {}
		public void Play(bool withChildren) {}
		public void Stop() {}
		public void Stop(bool withChildren) {}
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}
}
