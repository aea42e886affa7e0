/*
 * Turns a press on this object's collider into a callback, a SendMessage or a scene load. On a
 * touch begin or mouse down, Update raycasts from the camera and marks the press when the ray hits
 * this transform. Depending on m_bUseUp, the action fires at once or only on release, when a
 * second raycast must hit this transform again. Each action tries a delegate first; when that
 * throws, it plays the sound and sends the named message through Send.
 */
using UnityEngine;


[AddComponentMenu("NGUI/Belnonia/NGUITouchObject")]
public class NGUITouchObject : MonoBehaviour
{
	public NGUISound soundSound;
	public GameObject target;
	public int nPlaySoundGroupIndex;
	public int nPlaySoundIndex;
	
	public Camera m_mainCamera;
	
	public bool m_bHaveMoveScene = false;
	public string m_strMoveSceneName = string.Empty;
	
	/// <summary>
	/// Function to call on the target.
	/// </summary>
	
	public string functionDownName = string.Empty;
	public string functionUpName = string.Empty;
	
	public bool m_bUseUp = true;
	public bool m_bEnable = true;
	
	public BelnoniaObjectTouchDelegate onObjectTouchMethod;
	public BelnoniaObjectTouchUpDelegate onObjectTouchUpMethod;
	
	/// <summary>
	/// When set, the first action that fires locks Update out for good. m_bJustOneClicked is set on
	/// every firing but only read when this is on.
	/// </summary>
	public bool m_bJustOneClick = false;
	private bool m_bJustOneClicked = false;
	
	
	/// <summary>
	/// Whether the children colliders should receive messages too.
	/// </summary>

	public bool includeChildren = false;
	
	private bool m_bClicked = false;

	void Start()
	{
		// Gives the sound object Delay as its callback, which the scene-move path below relies on.
		if(soundSound != null)
			soundSound.OnDelayMethod = Delay;
	}
	
	void Update()
	{
		if (!m_bEnable)
			return;
		
		if(m_bJustOneClick)
		{
			if(m_bJustOneClicked)
				return;
		}
		
		// Falls back to Camera.main each frame until a camera is set.
		if (m_mainCamera == null)				
			m_mainCamera = Camera.main;		
        
		if ((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
        {
            RaycastHit hits;
			Ray ray;
			
			// On Android and iPhone the first touch is used; elsewhere the mouse position is used.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)			
            	ray = m_mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
			else
				ray = m_mainCamera.ScreenPointToRay(Input.mousePosition);
			
            if (Physics.Raycast(ray, out hits, Mathf.Infinity))
            {
                if (transform == hits.transform)
                {					
					m_bClicked = true;
					if(!m_bUseUp)
					{
						m_bJustOneClicked = true;
						try
						{
							// An unset delegate throws here, so the catch plays the sound and
							// sends functionDownName instead. On this path the sound plays only
							// after the delegate returns.
							onObjectTouchMethod();
							if(soundSound != null)
								soundSound.Play(nPlaySoundGroupIndex, nPlaySoundIndex, false, false);
						}
						catch
						{
							if(soundSound != null)
								soundSound.Play(nPlaySoundGroupIndex, nPlaySoundIndex, false, false);
							Send(functionDownName);
						}
					}
                }
            }
        }
		// Release is handled only after a press on this object; the raycast decides whether it
		// counts.
		if (m_bClicked && ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0)))
        {
			if(m_bClicked)
			{
				m_bClicked = false;
				
			}
			RaycastHit hits;
			Ray ray;    
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)			
            	ray = m_mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
			else
				ray = m_mainCamera.ScreenPointToRay(Input.mousePosition);
			
            if (Physics.Raycast(ray, out hits, Mathf.Infinity))
            {
                if (transform == hits.transform)
                {
					// When m_bUseUp is on, the action fires on release. Otherwise it already fired
					// on press, and the release only clears m_bClicked.
					if(m_bUseUp)
					{
						m_bJustOneClicked = true;
						try
					    {						
							if(!m_bHaveMoveScene)
							{
								try
								{
									// Same fallback as on press: if this throws, the sound plays
									// and functionUpName is sent.
									onObjectTouchUpMethod();
									if(soundSound != null)
										soundSound.Play(nPlaySoundGroupIndex, nPlaySoundIndex, false, false);
								}
								catch
								{
									if(soundSound != null)
										soundSound.Play(nPlaySoundGroupIndex, nPlaySoundIndex, false, false);
									Send(functionUpName);
								}
							}
							else
							{
								// With a scene move the sound is played delayed and the scene
								// loads from Delay, set on the sound in Start; without a sound, at once.
								if(soundSound != null)
									soundSound.PlayDelay(nPlaySoundGroupIndex, nPlaySoundIndex, false, false);
								else
									Delay();
							}
	                    }
						catch
						{
							
	                    }
					}					
                }
            }
        }
    }
	
	private void Delay()
	{
		Application.LoadLevel(m_strMoveSceneName);
	}
	
	/// <summary>
	/// Sends the named message with this object as the argument, either to target or, with
	/// includeChildren, to target and every object under it. Empty names send nothing, and
	/// receivers without the method are ignored.
	/// </summary>
	private void Send (string strFunctionName)
	{
		if (string.IsNullOrEmpty(strFunctionName)) return;
		if (target == null) target = gameObject;	

		if (includeChildren)
		{
			Transform[] transforms = target.GetComponentsInChildren<Transform>();
			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				Transform t = transforms[i];
				t.gameObject.SendMessage(strFunctionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(strFunctionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
