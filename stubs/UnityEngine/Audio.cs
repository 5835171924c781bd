// Stand-in for the Unity engine: AudioClip and AudioSource. A clip plays for its length; no sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool playOnAwake = true;
		public float time;
		bool m_bPlaying, m_bStarted;
		float m_fOne_Shot_Left;

		public bool isPlaying { get { return m_bPlaying || m_fOne_Shot_Left > 0; } }

		public void Play()
		{
			m_bStarted = true;
			if (clip == null) return;
			m_bPlaying = true;
			time = 0;
		}
		public void Stop() { m_bPlaying = false; time = 0; m_fOne_Shot_Left = 0; }
		public void Pause() { m_bPlaying = false; }
		public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1); }
		/// <summary>
		/// volumeScale is ignored here, while Unity scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip shot, float volumeScale)
		{
			if (shot == null) return;
			m_fOne_Shot_Left = Mathf.Max(m_fOne_Shot_Left, shot.length);
		}

		internal override void Tick(float dt)
		{
			if (!m_bStarted)
			{
				m_bStarted = true;
				if (playOnAwake && enabled && clip != null && !m_bPlaying) Play();
			}
			if (m_fOne_Shot_Left > 0) m_fOne_Shot_Left -= dt;
			if (!m_bPlaying) return;
			time += dt * pitch;
			if (clip != null && time >= clip.length)
			{
				if (loop && clip.length > 0) time %= clip.length;
				else Stop();
			}
		}
	}
}
