using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
  // 멤버 변수
    public	GameObject		m_LinkGameObject;							// 링크 오브젝트

  // 인스턴스 생성
    public static void		Create( GameObject parentObj, GameObject linkObject )
	{
		NcDetachObject component = parentObj.AddComponent<NcDetachObject>();

		// 링크 오브젝트 설정
        component.m_LinkGameObject = linkObject;
	}

  // 효과 속도 관련
    public override void	OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
	{
		// Only runtime speed changes are passed on, and they go to the linked object rather than
		// this one.
		if( bRuntime )
			NcEffectBehaviour.AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
	}
}
