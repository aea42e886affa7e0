// Stand-in for NGUI's TweenAlpha and TweenPosition: linear tweens over game time (Time.time).
using UnityEngine;

/// <summary>Runs a tween from 0 to 1 over its duration; each kind applies the fraction.</summary>
public abstract class UITweener : MonoBehaviour
{
	float m_start, m_duration;
	bool m_running;

	protected void Begin(float duration)
	{
		m_start = Time.time;
		m_duration = duration;
		m_running = duration > 0;
		if (duration <= 0)
		{
			Sample(1);
		}
	}

	protected abstract void Sample(float t);

	void Update()
	{
		if (!m_running)
		{
			return;
		}
		float t = (Time.time - m_start) / m_duration;
		if (t >= 1)
		{
			t = 1;
			m_running = false;
		}
		Sample(t);
	}
}

public class TweenAlpha : UITweener
{
	public float alpha { get; set; } = 1;

	float m_from, m_to;

	/// <summary>Fades the object's alpha from its current value to alpha over duration seconds.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.m_from = tween.alpha;
		tween.m_to = alpha;
		tween.Begin(duration);
		return tween;
	}

	protected override void Sample(float t)
	{
		alpha = m_from + (m_to - m_from) * t;
	}
}

public class TweenPosition : UITweener
{
	Vector3 m_from, m_to;

	/// <summary>Moves the object's localPosition from where it is to pos over duration seconds.</summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.m_from = go.transform.localPosition;
		tween.m_to = pos;
		tween.Begin(duration);
		return tween;
	}

	protected override void Sample(float t)
	{
		transform.localPosition = m_from + (m_to - m_from) * t;
	}
}
