// Stand-in for NGUI's TweenAlpha and TweenPosition: linear tweens over game time (Time.time).
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	public float alpha { get; set; } = 1;

	float m_from, m_to, m_start, m_duration;
	bool m_running;

	/// <summary>Fades the object's alpha from its current value to alpha over duration seconds.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.m_from = tween.alpha;
		tween.m_to = alpha;
		tween.m_start = Time.time;
		tween.m_duration = duration;
		tween.m_running = duration > 0;
		if (duration <= 0)
		{
			tween.alpha = alpha;
		}
		return tween;
	}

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
		alpha = m_from + (m_to - m_from) * t;
	}
}

public class TweenPosition : MonoBehaviour
{
	Vector3 m_from, m_to;
	float m_start, m_duration;
	bool m_running;

	/// <summary>Moves the object's localPosition from where it is to pos over duration seconds.</summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.m_from = go.transform.localPosition;
		tween.m_to = pos;
		tween.m_start = Time.time;
		tween.m_duration = duration;
		tween.m_running = duration > 0;
		if (duration <= 0)
		{
			go.transform.localPosition = pos;
		}
		return tween;
	}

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
		transform.localPosition = m_from + (m_to - m_from) * t;
	}
}
