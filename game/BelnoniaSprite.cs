/*
 * Draws one frame from a texture atlas on a four-vertex quad and animates it by switching frames.
 * Awake loads the atlas texture and its JSON frame table from Resources, builds the mesh and shows
 * the first image. SetTexture looks a frame up by name, sizes the quad in world units from the
 * camera's orthographic size and the screen height, and maps its UVs onto the frame's rectangle.
 * PlayAnimation stops any running coroutine and starts one that, each frame, picks a name by
 * elapsed time from one of ten name arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BelnoniaSprite :  MonoBehaviour 
{
	public Camera m_mainCamera;
	public Material spriteMaterial;
	public bool m_bAutoPlay;
	public int m_nAutoPlayNum;

	/// <summary>
	/// Ten frame-name lists, selected by the number passed to PlayAnimation; every name must be a
	/// key in textureDetails.
	/// </summary>
	public string[] m_strAnimationNames_0;
	public string[] m_strAnimationNames_1;
	public string[] m_strAnimationNames_2;
	public string[] m_strAnimationNames_3;
	public string[] m_strAnimationNames_4;
	public string[] m_strAnimationNames_5;
	public string[] m_strAnimationNames_6;
	public string[] m_strAnimationNames_7;
	public string[] m_strAnimationNames_8;
	public string[] m_strAnimationNames_9;

	private Vector2 spriteTopLeft;
	private Vector2 spriteSize;
	/// <summary>
	/// Screen height in pixels, read once in Awake; SetTexture divides the camera's visible height
	/// by it to get world units per screen pixel.
	/// </summary>
	private float defCameraPixels;

	public enum UISpriteWindowOrder { CCW, CW }

	protected Mesh _mesh;
	protected MeshRenderer _renderer;

	// Texture Packer
	public string texturePackerConfigName;
	public int layer;

	/// <summary>
	/// Maps a frame name to its atlas data and is filled by loadTextureAndPrepareForUse; it stays
	/// unset if the material or its texture is missing.
	/// </summary>
	[HideInInspector]
	public Dictionary<string, UITextureInfo> textureDetails;

	// Sprite
	public SpriteOrientation spriteOrientation = SpriteOrientation.MiddleCenter;
	public string m_strFirstShowImageName = string.Empty;

	/// <summary>
	/// Frames per second used to turn elapsed game time into a frame index.
	/// </summary>
	public int animationSpeed = 10;

	[HideInInspector]
	public Vector2 textureSize = Vector2.zero;

	/// <summary>
	/// Dirty flags read by updateMeshProperties; a vertex count change rebuilds the whole mesh and
	/// clears the other flags.
	/// </summary>
	protected bool meshIsDirty;
	protected bool vertsChanged;
	protected bool uvsChanged;
	protected bool colorsChanged;
	protected bool vertCountChanged;
	protected bool updateBounds;

	protected Vector3[] vertices = new Vector3[]{};
	protected int[] triIndices = new int[]{};
	protected Vector2[] UVs = new Vector2[]{};
	protected Color[] colors = new Color[]{};

	void PrePlay()
	{
		// Stopping every coroutine first keeps at most one animation running on this component.
		StopAllCoroutines();
	}

	public void PlayAnimation(int nAnimNum)
	{
		PrePlay();
		StartCoroutine("PlayAnimationCoroutine", nAnimNum);
	}

	IEnumerator PlayAnimationCoroutine(int nAnimation)
	{
		// For numbers outside 0 to 9 this stays -1, and the loop below then never changes the
		// texture.
		int nCount = -1;
		if(nAnimation == 0)
		{
			nCount = m_strAnimationNames_0.Length;
		}
		else if(nAnimation == 1)
		{
			nCount = m_strAnimationNames_1.Length;
		}
		else if(nAnimation == 2)
		{
			nCount = m_strAnimationNames_2.Length;
		}
		else if(nAnimation == 3)
		{
			nCount = m_strAnimationNames_3.Length;
		}
		else if(nAnimation == 4)
		{
			nCount = m_strAnimationNames_4.Length;
		}
		else if(nAnimation == 5)
		{
			nCount = m_strAnimationNames_5.Length;
		}
		else if(nAnimation == 6)
		{
			nCount = m_strAnimationNames_6.Length;
		}
		else if(nAnimation == 7)
		{
			nCount = m_strAnimationNames_7.Length;
		}
		else if(nAnimation == 8)
		{
			nCount = m_strAnimationNames_8.Length;
		}
		else if(nAnimation == 9)
		{
			nCount = m_strAnimationNames_9.Length;
		}

		// One frame passes before the first texture change.
		yield return null;
		while(true)
		{
			if(nAnimation == 0)
			{
				// The index comes from total game time rather than from when the animation
				// started; e.g. Time.time 2.35 at speed 10 gives 23, and with 8 names 23 % 8 = 7.
				int index = (int)(Time.time * animationSpeed);
				index = index % nCount;
				SetTexture(m_strAnimationNames_0[index]);
			}
			else if(nAnimation == 1)
			{
				int index = (int)(Time.time * animationSpeed);
				index = index % nCount;
				SetTexture(m_strAnimationNames_1[index]);
			}
			else if(nAnimation == 2)
			{
				int index = (int)(Time.time * animationSpeed);
				index = index % nCount;
				SetTexture(m_strAnimationNames_2[index]);
			}
			else if(nAnimation == 3)
			{
				int index = (int)(Time.time * animationSpeed);
				index = index % nCount;
				SetTexture(m_strAnimationNames_3[index]);
			}
			else if(nAnimation == 4)
			{
				int index = (int)(Time.time * animationSpeed);
				index = index % nCount;
				SetTexture(m_strAnimationNames_4[index]);
			}
			else if(nAnimation == 5)
			{
				int index = (int)(Time.time * animationSpeed);
				index = index % nCount;
				SetTexture(m_strAnimationNames_5[index]);
			}
			else if(nAnimation == 6)
			{
				int index = (int)(Time.time * animationSpeed);
				index = index % nCount;
				SetTexture(m_strAnimationNames_6[index]);
			}
			else if(nAnimation == 7)
			{
				int index = (int)(Time.time * animationSpeed);
				index = index % nCount;
				SetTexture(m_strAnimationNames_7[index]);
			}
			else if(nAnimation == 8)
			{
				int index = (int)(Time.time * animationSpeed);
				index = index % nCount;
				SetTexture(m_strAnimationNames_8[index]);
			}
			else if(nAnimation == 9)
			{
				int index = (int)(Time.time * animationSpeed);
				index = index % nCount;
				SetTexture(m_strAnimationNames_9[index]);
			}
			yield return null;
        }
	}
	
	public void Awake()
	{
		loadTextureAndPrepareForUse();

		defCameraPixels = Screen.height;

		// The main texture is needed for the UV math in SetTexture, which divides by its width and
		// height.
		if (spriteMaterial == null || spriteMaterial.mainTexture == null) 
		{
			Debug.LogError("Must be set mainTexture!!");
			return;
		}

		// A missing MeshFilter or MeshRenderer is added here, so the object needs only this
		// script.
		MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
		if (meshFilter == null)
		{
			meshFilter = gameObject.AddComponent<MeshFilter>();
		}
		
		_renderer = gameObject.GetComponent<MeshRenderer>();
		if (_renderer == null)
		{
			_renderer = gameObject.AddComponent<MeshRenderer>();
		}

		_renderer.castShadows = false;
		_renderer.receiveShadows = false;

		// sharedMaterial assigns the material asset itself, so the texture set on it in
		// loadTextureAndPrepareForUse shows on every renderer using that material.
		_renderer.sharedMaterial = spriteMaterial;
		
		_mesh = new Mesh();
		_mesh.name = "SpriteMesh";
		_mesh.Optimize();
		_mesh.RecalculateNormals();
		_mesh.RecalculateBounds();
		meshFilter.sharedMesh = _mesh;

		// The first image name must be a key in the frame table, or the dictionary lookup throws.
		SetTexture(m_strFirstShowImageName);
	}

	public void SetTexture(string strImageName)
	{
		UITextureInfo texInfo = textureInfoForFilename(strImageName);

		spriteTopLeft = new Vector2(texInfo.frame.x, texInfo.frame.y);
		spriteSize = new Vector2(texInfo.frame.width, texInfo.frame.height);

		float _pixelRatio = 0f;
		// World units per screen pixel; e.g. orthographic size 5 on a 1000-pixel-high screen gives
		// 10 / 1000 = 0.01, so a 64-pixel frame becomes 0.64 units.
		_pixelRatio = (m_mainCamera.orthographicSize * 2f) / defCameraPixels;

		// calcurate vertex
		if(spriteOrientation == SpriteOrientation.MiddleCenter)
		{
			// In every layout the vertex order is bottom-left, top-left, bottom-right, top-right,
			// and the triangles and UVs below depend on it; the centred layout halves the size so
			// the quad spans half a frame each way.
			_mesh.vertices = new Vector3[]
			{
				new Vector3(-spriteSize.x, -spriteSize.y) * _pixelRatio * 0.5f,
				new Vector3(-spriteSize.x,  spriteSize.y) * _pixelRatio * 0.5f,
				new Vector3( spriteSize.x, -spriteSize.y) * _pixelRatio * 0.5f,
				new Vector3( spriteSize.x,  spriteSize.y) * _pixelRatio * 0.5f,
			};
		}
		else if(spriteOrientation == SpriteOrientation.BottomRight)
		{
			// Bottom-right corner on the origin.
			_mesh.vertices = new Vector3[]
			{
				new Vector3(-spriteSize.x, 0f) * _pixelRatio,
				new Vector3(-spriteSize.x, spriteSize.y) * _pixelRatio,
				new Vector3(0f, 0f) * _pixelRatio,
				new Vector3(0f, spriteSize.y) * _pixelRatio,									
			};
		}
		else if(spriteOrientation == SpriteOrientation.BottomLeft)
		{
			// The bottom-left corner sits on the origin.
			_mesh.vertices = new Vector3[]
			{
				new Vector3(0f, 0f) * _pixelRatio,
				new Vector3(0f, spriteSize.y) * _pixelRatio,
				new Vector3(spriteSize.x, 0f) * _pixelRatio,
				new Vector3(spriteSize.x, spriteSize.y) * _pixelRatio,
			};
		}
		else if(spriteOrientation == SpriteOrientation.BottomCenter)
		{
			// Width is spread evenly around the origin, while the doubled-then-halved height puts
			// the bottom edge on the origin at full height.
			_mesh.vertices = new Vector3[]
			{
				new Vector3(-spriteSize.x, 0) * _pixelRatio * 0.5f,
				new Vector3(-spriteSize.x, spriteSize.y * 2) * _pixelRatio * 0.5f,
				new Vector3( spriteSize.x, 0) * _pixelRatio * 0.5f,
				new Vector3( spriteSize.x, spriteSize.y * 2) * _pixelRatio * 0.5f,
			};
		}

		// calcurate vertex index
		_mesh.triangles = new int[] {0, 1, 3, 0, 3, 2};

		// calcurate uv
		float w = _renderer.sharedMaterial.mainTexture.width;
		float h = _renderer.sharedMaterial.mainTexture.height;
		// Atlas y counts down from the top and UV v counts up, hence the 1 minus; e.g. a 64x64
		// frame at (128, 0) in a 512x512 atlas gets u from 0.25 to 0.375 and v from 0.875 to 1.
		_mesh.uv = new Vector2[]
		{
			new Vector2( (1f / w) * spriteTopLeft.x,  1f - (1f / h) * (spriteTopLeft.y + spriteSize.y)),
			new Vector2( (1f / w) * spriteTopLeft.x,  1f - (1f / h) * (spriteTopLeft.y)),
			new Vector2( (1f / w) * (spriteTopLeft.x + spriteSize.x),  1f - (1f / h) * (spriteTopLeft.y + spriteSize.y)), 
			new Vector2( (1f / w) * (spriteTopLeft.x + spriteSize.x),  1f - (1f / h) * (spriteTopLeft.y)), 
		};
	}
	// Use this for initialization
	void Start () 
	{
		// Auto-play starts in Start, after Awake has built the mesh and the frame table.
		if(m_bAutoPlay)
		{
			PlayAnimation(m_nAutoPlayNum);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void loadTextureAndPrepareForUse()
	{
		if(spriteMaterial == null) return;
		// Texture
		Texture mainTex = Resources.Load(texturePackerConfigName, typeof(Texture)) as Texture;
		if(mainTex == null)
		{
			Debug.Log("UI texture is being autoloaded and it doesn't exist.  Cannot find texturePackerConfigName: " + texturePackerConfigName);
		}

		spriteMaterial.SetTexture("_MainTex", mainTex);

		// Loads all of the details from TexturePacker's json file.  This is used for getting texture point info and alike
		Texture tmpTexture = spriteMaterial.GetTexture("_MainTex");
		// If no texture ended up on the material, the frame table is left unchanged.
		if(tmpTexture == null) return;
		textureSize = new Vector2(tmpTexture.width,tmpTexture.height);
		// The same Resources name loads both the texture and the JSON, so the atlas image and its
		// frame file must share that name.
		textureDetails = loadTexturesFromTexturePackerJSON(texturePackerConfigName, textureSize);
	}

	// Called externally to set texture details
	public static Dictionary<string, UITextureInfo> loadTexturesFromTexturePackerJSON(string filename, Vector2 textureSize)
	{
		Dictionary<string, UITextureInfo> texDetails = new Dictionary<string, UITextureInfo>();
		TextAsset textAsset = (Resources.Load(filename, typeof(TextAsset))) as TextAsset;
		// A missing file yields an empty table, so the error surfaces later as a failed name
		// lookup.
		if ( textAsset == null)
		{
			Debug.LogError("Could not find Texture Packer json config file in Resources folder: " + filename);
			return texDetails;
		}

		string jsonString = textAsset.text;
		Hashtable jsonHashtable = jsonString.hashtableFromJson();

		// Parse "frames" Hashtable
		IDictionary framesDictionary = (IDictionary)jsonHashtable["frames"];
		// Each entry is keyed by its frame name: frame gives the rectangle in the atlas,
		// spriteSourceSize gives the trimmed part's place in the source image, and sourceSize
		// gives the source image's full size.
		foreach (DictionaryEntry frameEntry in framesDictionary)
		{
			// frame
			IDictionary frameDictionary = (IDictionary)((IDictionary)frameEntry.Value)["frame"];
			int x = int.Parse(frameDictionary["x"].ToString());
			int y = int.Parse(frameDictionary["y"].ToString());
			int w = int.Parse(frameDictionary["w"].ToString());
			int h = int.Parse(frameDictionary["h"].ToString());
			
			// spriteSourceSize
			IDictionary spriteSourceSizeDictionary = (IDictionary)((IDictionary)frameEntry.Value)["spriteSourceSize"];
			int x1 = int.Parse(spriteSourceSizeDictionary["x"].ToString());
			int y1 = int.Parse(spriteSourceSizeDictionary["y"].ToString());
			int w1 = int.Parse(spriteSourceSizeDictionary["w"].ToString());
			int h1 = int.Parse(spriteSourceSizeDictionary["h"].ToString());
			
			// sourceSize
			IDictionary sourceSizeDictionary = (IDictionary)((IDictionary)frameEntry.Value)["sourceSize"];
			int w2 = int.Parse(sourceSizeDictionary["w"].ToString());
			int h2 = int.Parse(sourceSizeDictionary["h"].ToString());
			
			// trimmed
			bool trimmed = (bool)((IDictionary)frameEntry.Value)["trimmed"];
			// Both flags are cast straight to bool, so the JSON must hold true or false literals.
			bool rotated = (bool)((IDictionary)frameEntry.Value)["rotated"];

			UITextureInfo tmpTexDetail = new UITextureInfo();
			tmpTexDetail.frame = new Rect(x,y,w,h);
			tmpTexDetail.uvRect = new UIUVRect(x,y,w,h, textureSize);
			tmpTexDetail.spriteSourceSize = new Rect(x1,y1,w1,h1);
			tmpTexDetail.sourceSize = new Vector2(w2,h2);
			tmpTexDetail.trimmed = trimmed;
			tmpTexDetail.rotated = rotated;
			// Add throws if two frames share a name.
			texDetails.Add(frameEntry.Key.ToString(), tmpTexDetail);
		}

		// Unload it from memory since we don't need what's in it anymore
		textAsset = null;

		// Unloading unused assets lets the text asset be freed now that its reference is cleared.
		Resources.UnloadUnusedAssets();
		
		return texDetails;
	}

	public UITextureInfo textureInfoForFilename(string filename)
	{
		// The indexer throws for a name that is not in the table.
		return textureDetails[filename];
	}

	protected void updateMeshProperties()
	{
		// On a vertex count change, Clear runs first so the new vertex array is not checked
		// against old triangle indices; otherwise only the flagged arrays are pushed.
		if(vertCountChanged)
		{
			vertCountChanged = false;
			colorsChanged = false;
			vertsChanged = false;
			uvsChanged = false;
			updateBounds = false;
			_mesh.Clear();
			_mesh.vertices = vertices;
			_mesh.uv = UVs;
			_mesh.colors = colors;
			_mesh.triangles = triIndices;
		}
		else
		{
			if(vertsChanged)
			{
				vertsChanged = false;
				// New vertices make the bounds stale, so the bounds step just below runs in the
				// same call.
				updateBounds = true;
				_mesh.vertices = vertices;
			}
			if(updateBounds)
			{					
				_mesh.RecalculateBounds();
				updateBounds = false;
			}
			if(colorsChanged)
			{
				colorsChanged = false;
				_mesh.colors = colors;
			}
			if(uvsChanged)
			{
				uvsChanged = false;
				_mesh.uv = UVs;
			}
		}
	}
	
	/// <summary>
	/// This only flags the vertices for the next updateMeshProperties call; nothing is rebuilt
	/// here.
	/// </summary>
	public void updatePositions()
	{
		vertsChanged = true;
		meshIsDirty = true;
	}
}
