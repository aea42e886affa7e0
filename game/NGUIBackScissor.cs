/*
 * Keeps the game area at the fWidth:fHeight aspect on any screen by shrinking every active
 * camera's viewport into a centred band and covering the leftover side or top and bottom strips
 * with copies of the m_objBackScissor prefab. Awake makes the first instance a persistent
 * singleton, applies the frame-rate cap and runs UpdateResolution. OnLevelWasLoaded runs it again
 * after each scene load, because the new scene brings its own cameras.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Belnonia/NGUIBackScissor")]
public class NGUIBackScissor : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake; any later instance finds it non-null and destroys itself and its
	/// GameObject.
	/// </summary>
	public static NGUIBackScissor self = null;
	
	// Singletone methods
	void Awake () 
	{
		if( self ) 
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		else
		{
			self = this;
			DontDestroyOnLoad(gameObject);
			// nFps is read only here, so changing it afterwards has no effect.
			Application.targetFrameRate = nFps;

			UpdateResolution();
		}
	}
	
	void Start () 
	{

	}

	public GameObject m_objBackScissor;
	public int nFps = 60;
    public float fWidth = 10;
    public float fHeight = 16;
	// Update is called once per frame
	void Update () 
	{
	}

	
	void OnLevelWasLoaded(int level)
	{
		// Only the singleton adjusts the cameras.
		if( self == this)
		{
			UpdateResolution();
		}
	}
	
	void UpdateResolution()
	{
		//try using edge camera...
		Camera[] arrCamera = Camera.allCameras;
		
		// A unit is the number of pixels that one step of the design grid spans on each axis.
		// Example: at 1200×1600 with a 10×16 grid the units are 120 and 100, so the screen is too
		// wide and gets side bars.
		float widthUnit = Screen.width / fWidth;
		float heightUnit = Screen.height / fHeight;
		if(widthUnit > heightUnit)
		{
			// ratioX is one bar's width as a fraction of screen width: (120-100)/2/120 ≈ 0.083.
			// That leaves 1-2×0.083 ≈ 0.833, which is 1000 px, or 10×100, and matches the target
			// aspect.
			float ratioX = (widthUnit - heightUnit) * 0.5f;
			ratioX = ratioX / widthUnit;
			//in this case use black camera and lower the existing's layer
			foreach(Camera camera in arrCamera)
			{
				// Each existing viewport keeps its relative position and size but is remapped into
				// the centre band; Screen.width*ratioX/Screen.width reduces to ratioX.
				camera.rect = new Rect( ((Screen.width) * ratioX / Screen.width ) + camera.rect.x * (1.0f - 2.0f * ratioX),
					camera.rect.y, camera.rect.width * (1.0f - 2.0f * ratioX), camera.rect.height);
			}
			//add edge camera...
			GameObject edgeCameraLeft =  (GameObject)Instantiate(m_objBackScissor);
            // Cameras were collected before these copies exist, so the bars are not shrunk; the
            // prefab needs a Camera component.
            edgeCameraLeft.camera.rect = new Rect(0, 0, (((Screen.width ) * ratioX) / Screen.width), 1.0f);
			
			GameObject edgeCameraRight =  (GameObject)Instantiate(m_objBackScissor);
			edgeCameraRight.camera.rect = new Rect(((Screen.width - (Screen.width) * ratioX) / Screen.width), 0.0f, (((Screen.width ) * ratioX) / Screen.width), 1.0f);
			
		}
		else if(widthUnit < heightUnit)
		{
			float ratioY = (heightUnit - widthUnit) * 0.5f;
			ratioY = ratioY / heightUnit;
			//in this case use black camera and lower the existing's layer
			foreach(Camera camera in arrCamera)
			{
				// Same remapping on the vertical axis, with bars above and below.
				camera.rect = new Rect(camera.rect.x, (Screen.height * ratioY / Screen.height) + camera.rect.y * (1.0f - 2.0f * ratioY),
					camera.rect.width, camera.rect.height * (1.0f - 2.0f * ratioY));
			}
			
			GameObject edgeCameraLower =  (GameObject)Instantiate(m_objBackScissor);
			edgeCameraLower.camera.rect = new Rect(0, 0, 1.0f, (Screen.height * ratioY) / Screen.height);
			
			GameObject edgeCameraUpper =  (GameObject)Instantiate(m_objBackScissor);
			edgeCameraUpper.camera.rect = new Rect(0, (Screen.height - Screen.height * ratioY) / Screen.height, 1.0f, (Screen.height * ratioY) / Screen.height);
		}
		else
		{
		}
	}
}
