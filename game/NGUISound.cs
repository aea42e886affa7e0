using System;
using UnityEngine;

/// <summary>
/// The clips of one sound group.
/// </summary>
[Serializable]
public class NGUISoundGroup
{
	public AudioClip[] clips;
}

/// <summary>
/// Plays clips, chosen by group and index, on one AudioSource. PlayDelay runs OnDelayMethod once
/// the clip has played, so a scene can load after its sound.
/// </summary>
public class NGUISound : MonoBehaviour
{
	public NGUISoundGroup[] m_soundGroups;
	public AudioSource m_audioSource;

	public NGUISoundDelayDelegate OnDelayMethod;

	private bool m_bDelay = false;

	void Awake()
	{
		if(m_audioSource == null)
		{
			m_audioSource = gameObject.AddComponent<AudioSource>();
		}
	}

	void Update()
	{
		if(m_bDelay && !m_audioSource.isPlaying)
		{
			m_bDelay = false;
			if(OnDelayMethod != null)
			{
				OnDelayMethod();
			}
		}
	}

	/// <summary>
	/// bLoop keeps the clip playing until Stop.
	/// </summary>
	public void Play(int nGroup, int nIndex, bool bLoop = false, bool bOverlap = false, float fVolume = 1f, float fPitch = 1f)
	{
		m_audioSource.clip = m_soundGroups[nGroup].clips[nIndex];
		m_audioSource.loop = bLoop;
		m_audioSource.Play();
	}

	/// <summary>
	/// Plays one clip of the group from nFirst to nLast, both included.
	/// </summary>
	public void PlayRandom(int nGroup, int nFirst, int nLast, bool bLoop, bool bOverlap)
	{
		int nLastIndex = Math.Min(nLast, m_soundGroups[nGroup].clips.Length - 1);
		Play(nGroup, UnityEngine.Random.Range(nFirst, nLastIndex + 1), bLoop, bOverlap);
	}

	public void PlayDelay(int nGroup, int nIndex, bool bLoop, bool bOverlap, float fVolume = 1f, float fPitch = 1f)
	{
		Play(nGroup, nIndex, bLoop, bOverlap, fVolume, fPitch);
		m_bDelay = true;
	}

	public void Stop()
	{
		m_audioSource.Stop();
	}
}
