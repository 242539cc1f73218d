// Stand-in for the UnityEngine audio API: sources hold values and count as playing for their clip's length; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true, ignoreListenerVolume;
		bool playing;
		float start;

		public bool isPlaying => playing && clip != null && (loop || Time.realtimeSinceStartup - start < clip.length / System.Math.Max(System.Math.Abs(pitch), 0.01f));

		public void Play() { playing = true; start = Time.realtimeSinceStartup; }
		public void Stop() => playing = false;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { }
	}
}
