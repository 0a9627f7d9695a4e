// Stand-in for the Unity engine's particles (ParticleSystem, the legacy ParticleEmitter): they keep whether they play and emit; no particles are made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;

		// Removes the particles alive; there are none here.
		public void ClearParticles()
		{
		}
	}
}
