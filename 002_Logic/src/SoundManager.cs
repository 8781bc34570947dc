using UnityEngine;

/// <summary>
/// Plays the music and the sound effects; the effects can be muted.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance { get; private set; }

	public AudioSource m_SFXSource;
	public AudioSource m_MusicSource;
	public AudioClip m_GameMusic;
	public bool m_SFXMuted;

	void Awake()
	{
		Instance = this;
		GameObject.DontDestroyOnLoad(gameObject);
	}

	public bool IsSFXMuted()
	{
		return m_SFXMuted;
	}

	public void PlaySFX(AudioClip clip)
	{
		if (!m_SFXMuted && clip != null)
		{
			m_SFXSource.PlayOneShot(clip);
		}
	}

	public void PlayGameMusic()
	{
		m_MusicSource.clip = m_GameMusic;
		m_MusicSource.loop = true;
		m_MusicSource.Play();
	}
}
