/*
 * Shows a loading screen while it asynchronously loads the scene whose name the previous scene
 * stored under the LoadLevel player preference. Awake parses the sprite sheets and applies the
 * stored volume, or 1 if none is stored. OnGUI draws the background, then the loading word at half
 * height, centred horizontally and shifted 6 units right.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	public GUISkin guiSkin;
	private Matrix4x4 tMatrix;
	private Matrix4x4 oldMatrix;
	public string[] spritesheets;
	[HideInInspector]
	public SpriteManager m_spriteManagerScript;
	public string background;
	public string loadingWord;
	public float screenWidth = 640;
	public float screenHeight = 960;
	AsyncOperation ao;
	
	void Awake()
	{
		RotateDevice();
		m_spriteManagerScript = transform.GetComponent<SpriteManager>();
		
		for (int i = 0; i < spritesheets.Length; ++i)
		{
			m_spriteManagerScript.parseSpritesFromFile(spritesheets [i]);
		}
		
		transform.audio.volume = PlayerPrefs.GetFloat("volume", 1);
	}

	void RotateDevice()
	{
		tMatrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1.0F * Screen.width / screenWidth, 1.0F * Screen.height / screenHeight, 1));
	}

	void OnGUI()
	{
		GUI.skin = guiSkin;
		GUI.matrix = tMatrix;
		m_spriteManagerScript.drawSpriteWithNameAtPos(background, new Vector2(0, 0));
		
		Sprite s = m_spriteManagerScript.getSpriteForName(loadingWord);
		m_spriteManagerScript.drawSpriteAtPos(s, new Vector2(screenWidth / 2 - s.UV.width / 2 + 6, screenHeight / 2));
	}
	
	void Start()
	{
		// Started in Start, after Awake has prepared the sprite sheets that OnGUI draws from.
		ao = Application.LoadLevelAsync(PlayerPrefs.GetString("LoadLevel"));
	}

	void OnApplicationPause()
	{
		// Deletes each key listed in finishLoading, skipping the element after the last comma, the
		// same cleanup the home page does.
		string[] keys = PlayerPrefs.GetString("finishLoading").Split(',');
		for(int i = 0; i < keys.Length - 1; ++i)
		{
			PlayerPrefs.DeleteKey( keys[i] );
		}
	}

	void OnApplicationQuit()
	{
		string[] keys = PlayerPrefs.GetString("finishLoading").Split(',');
		for(int i = 0; i < keys.Length - 1; ++i)
		{
			PlayerPrefs.DeleteKey( keys[i] );
		}
	}
}
