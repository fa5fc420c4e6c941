// Stands in for Unity's audio and particle components: silent, keeping the state code sets.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts one second.
		/// </summary>
		public float length { get { return 1f; } }
	}

	public class AudioSource : Behaviour
	{
		float started = -1f;

		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		public bool isPlaying { get { return started >= 0f && clip != null && (loop || Time.time - started < clip.length); } }

		public void Play() { started = Time.time; }
		public void Stop() { started = -1f; }
		/// <summary>
		/// Acts as Stop; Unity keeps the position.
		/// </summary>
		public void Pause() { started = -1f; }
	}

	public class ParticleSystem : Component
	{
		float started = -1f;

		public float duration = 1f;
		public bool loop;

		public bool isPlaying { get { return started >= 0f && (loop || Time.time - started < duration); } }

		public void Play() { started = Time.time; }
		public void Stop() { started = -1f; }
		public void Simulate(float t) { }
	}
}
