// Stand-in for the Unity engine's built-in components, clips and attributes that the game uses: each keeps
// the state it is given; a sound played is only noted for the host.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Engine.Played.Add(clip.name);
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Animation : Behaviour
	{
		// The clip now playing.
		public string playing;

		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			playing = animation;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class Canvas : Behaviour
	{
	}

	public class BoxCollider : Behaviour
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class WaitForEndOfFrame
	{
	}

	public class RangeAttribute : System.Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class HideInInspector : System.Attribute
	{
	}
}
