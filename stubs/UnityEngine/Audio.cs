// Stand-in for Unity's assets and sound: placeholder AudioClip, Sprite and Material, MeshRenderer,
// and an AudioSource that only records that it played (there is no sound device).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public class MeshRenderer : Component
	{
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void PlayOneShot( AudioClip clip, float volumeScale )
		{
			isPlaying = true;
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}
