using UnityEngine;
using System.Collections;

/// <summary>
/// Splash. It shows designedByBone full-screen for half a second, then moves to nextScene, either
/// directly or through the Loading scene.
/// </summary>
public class Logo : MonoBehaviour
{
	public string nextScene;	//Scene to go after logo/intro scene
	public string videoName;
	public bool m_CanSkip;
	public bool m_ShowLoadingScene;
	private bool showDesignedByBone = true;
	public Texture designedByBone;
	private float designedByBoneTime;
	private bool showLogo = true;
	public float screenWidth = 640;
	public float screenHeight = 960;
	private Matrix4x4 tMatrix;

	void Awake()
	{
		RotateDevice();
		// Time.time taken at Awake is the start of the half second.
		designedByBoneTime = Time.time;
	}

	void RotateDevice()
	{
		tMatrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1.0F * Screen.width / screenWidth, 1.0F * Screen.height / screenHeight, 1));
	}
	
	void Update()
	{
		if((Time.time - designedByBoneTime) > 0.5F)
		{
			showDesignedByBone = false;
			StopAndLoadNextLevel();
		}
	}

	void OnGUI()
	{
		GUI.matrix = tMatrix;
		if(showDesignedByBone)
		{
			// Stretched across the whole 640x960 design area.
			GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), designedByBone);
		}
	}

	IEnumerator PlayMovies()
	{
		yield return new WaitForSeconds(0);
		
		StopAndLoadNextLevel();
	}

	void StopAndLoadNextLevel()
	{
		if( m_ShowLoadingScene == true )
		{
			// The Loading scene loads the scene saved under LoadLevel.
			PlayerPrefs.SetString("LoadLevel", nextScene);
			Application.LoadLevel("Loading");
		}
		else
		{
			PlayerPrefs.SetString("LoadScene", nextScene);
			Application.LoadLevel( nextScene );
		}
	}

	void OnApplicationPause()
	{
		// Keys listed in finishLoading are cleared. The last split piece is skipped, so "a,b,"
		// deletes a and b.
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
