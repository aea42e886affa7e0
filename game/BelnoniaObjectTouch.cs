using UnityEngine;

/// <summary>
/// オブジェクト接触デリゲート。
/// </summary>
public delegate void BelnoniaObjectTouchDelegate();

/// <summary>
/// オブジェクトのTouch-Upデリゲート。
/// </summary>
public delegate void BelnoniaObjectTouchUpDelegate();

/// <summary>
/// オブジェクト接触、そしてTouch-Upをする。
/// </summary>
public class BelnoniaObjectTouch : MonoBehaviour {
	
	/// <summary>
	/// 現在のカメラ。
	/// </summary>
	public Camera m_mainCamera;

	/// <summary>
	/// 移動するシーンが存在するというフラグ。
	/// </summary>
	public bool m_bHaveMoveScene;
	
	/// <summary>
	/// 移動するシーン名。
	/// </summary>
	public string m_strMoveSceneName = string.Empty;
	
	/// <summary>
	/// オブジェクト接触デリゲートメソッド。
	/// </summary>
	public BelnoniaObjectTouchDelegate onObjectTouchMethod = null;

	/// <summary>
	/// オブジェクトのTouch-Upデリゲートメソッド。
	/// </summary>
	public BelnoniaObjectTouchUpDelegate onObjectTouchUpMethod = null;
	
	/// <summary>
	/// このオブジェクトがクリックされたのかを判定する。
	/// </summary>
	private bool m_bClicked; // このオブジェクトがクリックされたのかを判定
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start () {
	
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update () {
		
		// The touch branch needs exactly one finger; the mouse button check makes this also work
		// in the editor and on desktop.
		if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began ||
			Input.GetMouseButtonDown(0)){	// touch
													
			Ray ray;
			
			// 광선
			if( Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.IPhonePlayer) {
				// On Android and iPhone the ray comes from the first touch; there a mouse-only
				// event would make GetTouch(0) throw, since no touch exists.
				ray = m_mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
			}else{
				ray = m_mainCamera.ScreenPointToRay(Input.mousePosition);
			}
			
			RaycastHit hitInfo;
			
			// 광선이 유효한지
			if(Physics.Raycast(ray, out hitInfo)) { 
				
				// Only a hit on this exact transform counts; a hit on a child collider does not.
				if(transform == hitInfo.transform){
					
					m_bClicked = true;
					
					try {
						onObjectTouchMethod();
					} catch {
					}
				}
			}
		}
		
		// Release is handled only after a press on this object, so pressing elsewhere and
		// releasing here does not fire.
		if(m_bClicked && (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButtonUp(0))) {		// Touch-Up
													
			// 클릭한 상태면
			if(m_bClicked) {

				m_bClicked = false;
			}
			
			Ray ray;
			
			// 광선
			if( Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.IPhonePlayer) {
				ray = m_mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
			}else{
				ray = m_mainCamera.ScreenPointToRay(Input.mousePosition);
			}
			
			RaycastHit hitInfo;
			
			// 광선이 유효한지
			if(Physics.Raycast(ray, out hitInfo)) { 
				
				if(transform == hitInfo.transform){
					
					try {
						
						// A set scene name takes the place of the release callback; both are never
						// run together.
						if(!m_bHaveMoveScene) {

							try {
								onObjectTouchUpMethod();
							} catch {
							}
						}else{
							
							Application.LoadLevel(m_strMoveSceneName);
						}
						
					} catch {
					}
				}
			}
		}
	}
}
