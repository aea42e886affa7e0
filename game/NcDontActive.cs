using UnityEngine;

/// <summary>
/// Any object carrying this destroys itself as soon as Awake runs.
/// </summary>
public class NcDontActive : NcEffectBehaviour
{
  // 임시 이펙트 관련
	void	Awake()		{ Destroy( gameObject );	}
	void	OnEnable()	{}
}
