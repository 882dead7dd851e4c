/*
 * Runs the title screen. Awake parses the sprite sheets into the SpriteManager, creates empty
 * GameObjects whose transforms serve only as animated coordinates, and starts iTween loops on
 * them. OnGUI then redraws each sprite every GUI pass at those coordinates, in a 640×960 design
 * space, and handles the buttons. The animation loops chain through iTween onComplete callbacks
 * that name methods on this GameObject, so those method names must match the strings. Update steps
 * the penguin frame sequence, and buttons go either straight to a scene or through the Loading
 * scene via the LoadLevel player preference.
 */
using UnityEngine;

public class HomePage : MonoBehaviour
{
	public GUISkin guiSkin;
	/// <summary>
	/// Scale from the 640×960 design space to the real screen, built once in Awake by RotateDevice
	/// and applied at the start of every OnGUI.
	/// </summary>
	private Matrix4x4 tMatrix;
	/// <summary>
	/// Holds GUI.matrix before each ScaleAroundPivot, so the scale can be undone and does not carry
	/// over to the sprites drawn after it.
	/// </summary>
	private Matrix4x4 oldMatrix;
	private string hover;
	public string[] spritesheets;
	[HideInInspector]
	public SpriteManager m_spriteManagerScript;
	public string background;
	public string bigCloud1;
	/// <summary>
	/// The ...Tween objects are never rendered; OnGUI reads only their transform position, and for
	/// the spring also its localScale, as draw coordinates.
	/// </summary>
	private GameObject bigCloud1Tween;
	private GameObject bigCloud12Tween;
	public string bigCloud2;
	private GameObject bigCloud2Tween;
	private GameObject bigCloud22Tween;
	public string cloud1;
	private GameObject cloud1Tween;
	public string cloud2;
	private GameObject cloud2Tween;
	public string line1;
	public string boneButton;
	private GameObject boneButtonTween;
	public string line2;
	public string achievementButton;
	private GameObject achievementButtonTween;
	/// <summary>
	/// Button scales are GUI scale factors around each button's centre; a click sets the clicked
	/// button's scale to 1.15.
	/// </summary>
	private float boneButtonScale = 1;
	/// <summary>
	/// X of line2 in OnGUI; Awake overwrites it with 225 or 120 depending on isLiteVersion.
	/// </summary>
	private float boneButtonLineXPos = 205;
	private bool achievementButtonClicked = false;
	private float achievementButtonScale = 1;
	public string tutorialButton;
	private float tutorialButtonScale = 1;
	public string soundOnButton;
	public string soundOffButton;
	/// <summary>
	/// Sprite name of the sound toggle, either soundOnButton or soundOffButton; comparing it with
	/// soundOnButton decides which way a click toggles.
	/// </summary>
	private string currSoundButton;
	private float currSoundButtonScale = 1;
	public string island;
	public string penguin;
	/// <summary>
	/// Frame sprite names indexed by currPenguinAnim, which takes the values 0, 1 and 2, so at
	/// least three entries are needed.
	/// </summary>
	public string[] penguinAnims;
	private GameObject penguinTween;
	/// <summary>
	/// Penguin sequence state for Update: playPenguinAnim marks a running sequence,
	/// playPenguinAnimTime the last step, penguinAnimIn the direction and currPenguinAnimTimes the
	/// pass count.
	/// </summary>
	private bool playPenguinAnim = false;
	private float playPenguinAnimTime;
	private int currPenguinAnim = 0;
	private int currPenguinAnimTimes = 0;
	private bool penguinAnimIn = true;
	public string pAnim;
	private GameObject pAnimTween;
	public string springAnim;
	private GameObject springAnimTween;
	private float jumpTime = -1;
	public string startButton;
	private float startButtonScale = 1;
	/// <summary>
	/// Design resolution that every position in this class is expressed in; RotateDevice scales it
	/// to the actual Screen size.
	/// </summary>
	public float screenWidth = 640;
	public float screenHeight = 960;
	public bool isLiteVersion;
	public AudioSource soundFX;
	public AudioClip buttonSoundFX;
	AsyncOperation ao;

	void Awake()
	{
		// The GUI matrix must exist before the first OnGUI.
		RotateDevice();
		m_spriteManagerScript = transform.GetComponent<SpriteManager>();
		
		// Sheets are parsed before any getSpriteForName below, which reads sprite widths from
		// them.
		for (int i = 0; i < spritesheets.Length; ++i)
		{
			m_spriteManagerScript.parseSpritesFromFile(spritesheets [i]);
		}

		// The two copies of each big cloud start one sprite width apart, at -width and 0, so they
		// tile side by side; bigCloud1Left animates both.
		Sprite temp = m_spriteManagerScript.getSpriteForName(bigCloud1);
		bigCloud1Tween = new GameObject();
		bigCloud1Tween.transform.position = new Vector3(-temp.UV.width, 90, 0);
		bigCloud12Tween = new GameObject();
		bigCloud12Tween.transform.position = new Vector3(0, 90, 0);
		
		bigCloud1Left();

		temp = m_spriteManagerScript.getSpriteForName(bigCloud2);
		bigCloud2Tween = new GameObject();
		bigCloud2Tween.transform.position = new Vector3(-temp.UV.width, 140, 0);
		bigCloud22Tween = new GameObject();
		bigCloud22Tween.transform.position = new Vector3(0, 140, 0);
		
		bigCloud2Left();

		temp = m_spriteManagerScript.getSpriteForName(cloud1);
		cloud1Tween = new GameObject();
		cloud1Tween.transform.position = new Vector3(-temp.UV.width / 2, 220, 0);
		
		cloud1Left();

		temp = m_spriteManagerScript.getSpriteForName(cloud2);
		cloud2Tween = new GameObject();
		// cloud2 sits 10 units plus half its width in from the right edge.
		cloud2Tween.transform.position = new Vector3(screenWidth - temp.UV.width / 2 - 10, 520, 0);
		
		cloud2Left();

		// Full version: achievement button at y = 480 + 210 = 690 and bone button at (155, 795).
		// Lite version: no achievement button, the bone button at (40, 720), and line2 moved to
		// match.
		boneButtonTween = new GameObject();
		if(!isLiteVersion)
		{
			achievementButtonTween = new GameObject();
			achievementButtonTween.transform.position = new Vector3(15, screenHeight / 2 + (310 - 100), 0);
			achievementButtonUp();
			boneButtonLineXPos = 225;
			boneButtonTween.transform.position = new Vector3(155, screenHeight / 2 + (415 - 100), 0);
		}
		else
		{
			boneButtonLineXPos = 120;
			boneButtonTween.transform.position = new Vector3(40, screenHeight / 2 + (340 - 100), 0);
		}
		// Started after the position is set, because boneButtonUp reads the current y to pick its
		// target.
		boneButtonUp();

		pAnimTween = new GameObject();
		pAnimTween.transform.position = new Vector3(screenWidth / 2 + 85, screenHeight / 2 + 100, 0);
		springAnimTween = new GameObject();
		springAnimTween.transform.position = new Vector3(screenWidth / 2 + 85, screenHeight / 2 + 188, 0);
		// Starts the endless squash loop shared by the spring and pAnim.
		springAnimScaleDown();

		penguinTween = new GameObject();
		penguinTween.transform.position = new Vector3(screenWidth / 2 - 165, screenHeight / 2 - 305, 0);
		
		// -1 is the default when no volume was stored, so the first launch stores 1. After that
		// only an exact 1 shows the on button; any other stored value shows the off button and is
		// still applied as the volume.
		float temp_soundFX_volume = PlayerPrefs.GetFloat("volume", -1);
		if(temp_soundFX_volume == -1)
		{
			PlayerPrefs.SetFloat("volume", 1);
			temp_soundFX_volume = 1;
			currSoundButton = soundOnButton;
		}
		else
		{
			if(temp_soundFX_volume == 1)
			{
				currSoundButton = soundOnButton;
			}
			else
			{
				currSoundButton = soundOffButton;
			}
		}
		
		soundFX.volume = temp_soundFX_volume;
		// The volume is applied both to soundFX and to the AudioSource on this object.
		transform.audio.volume = temp_soundFX_volume;
	}

	void RotateDevice()
	{
		// Example: on a 320×480 screen the factors are 0.5 and 0.5, so the design point (640, 960)
		// lands on the screen corner.
		tMatrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1.0F * Screen.width / screenWidth, 1.0F * Screen.height / screenHeight, 1));
	}

	void OnGUI()
	{	
		// Draw order is back to front (background, clouds, top buttons, island, penguin, spring,
		// bottom buttons), since each call paints over the earlier ones.
		GUI.skin = guiSkin;
		GUI.matrix = tMatrix;
		m_spriteManagerScript.drawSpriteWithNameAtPos(background, new Vector2(0, 0));
		m_spriteManagerScript.drawSpriteWithNameAtPos(bigCloud1, new Vector2(bigCloud1Tween.transform.position.x, bigCloud1Tween.transform.position.y));
		m_spriteManagerScript.drawSpriteWithNameAtPos(bigCloud1, new Vector2(bigCloud12Tween.transform.position.x, bigCloud12Tween.transform.position.y));
		m_spriteManagerScript.drawSpriteWithNameAtPos(bigCloud2, new Vector2(bigCloud2Tween.transform.position.x, bigCloud2Tween.transform.position.y));
		m_spriteManagerScript.drawSpriteWithNameAtPos(bigCloud2, new Vector2(bigCloud22Tween.transform.position.x, bigCloud22Tween.transform.position.y));
		m_spriteManagerScript.drawSpriteWithNameAtPos(cloud1, new Vector2(cloud1Tween.transform.position.x, cloud1Tween.transform.position.y));
		m_spriteManagerScript.drawSpriteWithNameAtPos(cloud2, new Vector2(cloud2Tween.transform.position.x, cloud2Tween.transform.position.y));
		
		if(!isLiteVersion)
		{
			m_spriteManagerScript.drawSpriteWithNameAtPos(line1, new Vector2(100, -20));

			// ScaleAroundPivot multiplies into GUI.matrix, so the matrix is saved here and
			// restored after the button.
			oldMatrix = GUI.matrix;
			
			Sprite temp = m_spriteManagerScript.getSpriteForName(achievementButton);
			// The pivot is the sprite's centre, so a scale of 1.15 grows the button evenly in all
			// directions.
			GUIUtility.ScaleAroundPivot(new Vector2(achievementButtonScale, achievementButtonScale), new Vector2(achievementButtonTween.transform.position.x + temp.UV.width / 2, achievementButtonTween.transform.position.y + temp.UV.height / 2));
			
			m_spriteManagerScript.drawSpriteAtPos(temp, new Vector2(achievementButtonTween.transform.position.x, achievementButtonTween.transform.position.y));
			// An invisible GUI.Button covers the sprite's rect under the same matrix; its tooltip
			// text is what ends up in hover.
			if (GUI.Button(new Rect(achievementButtonTween.transform.position.x, achievementButtonTween.transform.position.y, temp.UV.width, temp.UV.height), new GUIContent("" , "achievement")))
			{
				achievementButtonScale = 1.15f;
				achievementButtonClicked = true;
				// The Loading scene reads LoadLevel and then loads the scene named there.
				PlayerPrefs.SetString("LoadLevel", "Achievement");
				ao = Application.LoadLevelAsync("Loading");
				soundFX.clip = buttonSoundFX;
				soundFX.Play();
			}
			GUI.matrix = oldMatrix;
		}

		m_spriteManagerScript.drawSpriteWithNameAtPos(line2, new Vector2(boneButtonLineXPos, -20));

		oldMatrix = GUI.matrix;
		
		Sprite temp_boneButton = m_spriteManagerScript.getSpriteForName(boneButton);
		GUIUtility.ScaleAroundPivot(new Vector2(boneButtonScale, boneButtonScale), new Vector2(boneButtonTween.transform.position.x + temp_boneButton.UV.width / 2, boneButtonTween.transform.position.y + temp_boneButton.UV.height / 2));
		
		m_spriteManagerScript.drawSpriteAtPos(temp_boneButton, new Vector2(boneButtonTween.transform.position.x, boneButtonTween.transform.position.y));
		if (GUI.Button(new Rect(boneButtonTween.transform.position.x, boneButtonTween.transform.position.y, temp_boneButton.UV.width, temp_boneButton.UV.height), new GUIContent("" , "bone")))
		{
			boneButtonScale = 1.15f;
			// Bone is loaded directly, without going through the Loading scene.
			Application.LoadLevel("Bone");
			soundFX.clip = buttonSoundFX;
			soundFX.Play();
		}
		GUI.matrix = oldMatrix;

		Sprite tempIsland = m_spriteManagerScript.getSpriteForName(island);
		m_spriteManagerScript.drawSpriteAtPos(tempIsland, new Vector2(screenWidth / 2 - tempIsland.UV.width / 2 - 10, 95));

		// The penguin is drawn with its current frame; penguinTween moves only when the start
		// button calls penguinJumpUp.
		m_spriteManagerScript.drawSpriteWithNameAtPos(penguinAnims[currPenguinAnim], new Vector2(penguinTween.transform.position.x, penguinTween.transform.position.y));
		
		m_spriteManagerScript.drawSpriteWithNameAtPos(pAnim, new Vector2(pAnimTween.transform.position.x, pAnimTween.transform.position.y));
		
		oldMatrix = GUI.matrix;
		
		Sprite temp_springAnim = m_spriteManagerScript.getSpriteForName(springAnim);
		// The pivot is the sprite's top centre rather than its middle, so the y scale, tweened
		// between 0.1 and 1, squashes the spring toward its top edge.
		GUIUtility.ScaleAroundPivot(new Vector2(springAnimTween.transform.localScale.x, springAnimTween.transform.localScale.y), new Vector2(springAnimTween.transform.position.x + temp_springAnim.UV.width / 2, springAnimTween.transform.position.y));
		
		m_spriteManagerScript.drawSpriteAtPos(temp_springAnim, new Vector2(springAnimTween.transform.position.x, springAnimTween.transform.position.y));

		GUI.matrix = oldMatrix;

		oldMatrix = GUI.matrix;

		Sprite temp_currSoundButton = m_spriteManagerScript.getSpriteForName(currSoundButton);
		// Anchored 155 units in from the right and 30 up from the bottom, to the left of the
		// tutorial button, which sits 30 from both edges.
		Vector2 temp_currSoundButtonPos = new Vector2(screenWidth - temp_currSoundButton.UV.width - 155, screenHeight - temp_currSoundButton.UV.height - 30);
		GUIUtility.ScaleAroundPivot(new Vector2(currSoundButtonScale, currSoundButtonScale), new Vector2(temp_currSoundButtonPos.x + temp_currSoundButton.UV.width / 2, temp_currSoundButtonPos.y + temp_currSoundButton.UV.height / 2));
		
		m_spriteManagerScript.drawSpriteAtPos(temp_currSoundButton, new Vector2(temp_currSoundButtonPos.x, temp_currSoundButtonPos.y));
		
		if (GUI.Button(new Rect(temp_currSoundButtonPos.x, temp_currSoundButtonPos.y, temp_currSoundButton.UV.width, temp_currSoundButton.UV.height), new GUIContent("" , "sound")))
		{
			// Swaps the sprite name, stores 0 or 1 under volume and applies it to both audio
			// sources. The click sound plays after the new volume is set, so it is silent when
			// sound is turned off.
			if(currSoundButton == soundOnButton)
			{
				currSoundButton = soundOffButton;
				PlayerPrefs.SetFloat("volume", 0);
				soundFX.volume = 0;
				transform.audio.volume = 0;
			}
			else
			{
				currSoundButton = soundOnButton;
				PlayerPrefs.SetFloat("volume", 1);
				soundFX.volume = 1;
				transform.audio.volume = 1;
			}
			soundFX.clip = buttonSoundFX;
			soundFX.Play();
		}
		GUI.matrix = oldMatrix;

		oldMatrix = GUI.matrix;

		Sprite tutorialButtonTemp = m_spriteManagerScript.getSpriteForName(tutorialButton);
		Vector2 tutorialButtonPos = new Vector2(screenWidth - tutorialButtonTemp.UV.width - 30, screenHeight - tutorialButtonTemp.UV.height - 30);
		GUIUtility.ScaleAroundPivot(new Vector2(tutorialButtonScale, tutorialButtonScale), new Vector2(tutorialButtonPos.x + tutorialButtonTemp.UV.width / 2, tutorialButtonPos.y + tutorialButtonTemp.UV.height / 2));
		
		m_spriteManagerScript.drawSpriteAtPos(tutorialButtonTemp, new Vector2(tutorialButtonPos.x, tutorialButtonPos.y));
		if (GUI.Button(new Rect(tutorialButtonPos.x, tutorialButtonPos.y, tutorialButtonTemp.UV.width, tutorialButtonTemp.UV.height), new GUIContent("" , "tutorial")))
		{
			tutorialButtonScale = 1.15f;
			PlayerPrefs.SetString("LoadLevel", "tutorial");
			ao = Application.LoadLevelAsync("Loading");
		}
		GUI.matrix = oldMatrix;

		oldMatrix = GUI.matrix;
		
		Sprite temp_startButton = m_spriteManagerScript.getSpriteForName(startButton);
		Vector2 temp_startButtonPos = new Vector2(screenWidth / 2 + 40, 260);
		GUIUtility.ScaleAroundPivot(new Vector2(startButtonScale, startButtonScale), new Vector2(temp_startButtonPos.x + temp_startButton.UV.width / 2, temp_startButtonPos.y + temp_startButton.UV.height / 2));
		
		m_spriteManagerScript.drawSpriteAtPos(temp_startButton, new Vector2(temp_startButtonPos.x, temp_startButtonPos.y));
		if (GUI.Button(new Rect(temp_startButtonPos.x, temp_startButtonPos.y, temp_startButton.UV.width, temp_startButton.UV.height), new GUIContent("" , "start")))
		{
			// The penguin jump tween and the asynchronous load of Game through the Loading scene
			// start together.
			penguinJumpUp();
			loadNextLevel();
			startButtonScale = 1.15f;
			soundFX.clip = buttonSoundFX;
			soundFX.Play();
		}
		GUI.matrix = oldMatrix;

		hover = GUI.tooltip;
	}

	void Update()
	{
		// Random.Range with ints excludes 100, so each frame has a 1 in 100 chance to start a
		// sequence.
		if(!playPenguinAnim)
		{
			if(Random.Range(0, 100) == 0)
			{
				playPenguinAnim = true;
				playPenguinAnimTime = Time.time;
				penguinAnimIn = true;
				currPenguinAnimTimes = 1;
			}
		}
		else
		{
			// Steps once after more than 0.02 s have passed. From frame 0 the ticks go 1, 2, turn,
			// 1, 0; the next turn raises the count to 2, and the tick after that ends the run, so
			// each run plays one 0-1-2-1-0 pass.
			if(Time.time - playPenguinAnimTime > 0.02F)
			{
				playPenguinAnimTime = Time.time;
				if(currPenguinAnimTimes < 2)
				{
					if(penguinAnimIn)
					{
						if(currPenguinAnim == 0)
						{
							currPenguinAnim = 1;
						}
						else if(currPenguinAnim == 1)
						{
							currPenguinAnim = 2;
						}
						else
						{
							penguinAnimIn = false;
						}
					}
					else
					{
						if(currPenguinAnim == 2)
						{
							currPenguinAnim = 1;
						}
						else if(currPenguinAnim == 1)
						{
							currPenguinAnim = 0;
						}
						else
						{
							penguinAnimIn = true;
							currPenguinAnimTimes++;
						}
					}
				}
				else
				{
					playPenguinAnim = false;
				}
			}
		}
	}

	/// <summary>
	/// iTween.MoveFrom jumps the object to the given x and tweens it back to where it stood. The
	/// first copy runs from 0 to -width and the second from width to 0 over 15 s, so the pair stays
	/// one width apart while scrolling left, and each loop restarts both together.
	/// </summary>
	void bigCloud1Left()
	{
		iTween.MoveFrom(bigCloud1Tween, iTween.Hash("x", 0, "time", 15, "loopType", "loop", "easeType", "linear"));

		Sprite temp = m_spriteManagerScript.getSpriteForName(bigCloud1);
		iTween.MoveFrom(bigCloud12Tween, iTween.Hash("x", temp.UV.width, "time", 15, "loopType", "loop", "easeType", "linear"));
	}
	
	/// <summary>
	/// Same as bigCloud1Left but over 10 s, so the second layer drifts faster.
	/// </summary>
	void bigCloud2Left()
	{
		iTween.MoveFrom(bigCloud2Tween, iTween.Hash("x", 0, "time", 10, "loopType", "loop", "easeType", "linear"));

		Sprite temp = m_spriteManagerScript.getSpriteForName(bigCloud2);
		iTween.MoveFrom(bigCloud22Tween, iTween.Hash("x", temp.UV.width, "time", 10, "loopType", "loop", "easeType", "linear"));
	}

	/// <summary>
	/// cloud1Left and cloud1Right call each other through onComplete, each aiming 10 units from the
	/// current x. The result is an endless 10-unit sway with 0.5 s per leg.
	/// </summary>
	void cloud1Left()
	{
		iTween.MoveTo(cloud1Tween, iTween.Hash("x", cloud1Tween.transform.position.x - 10, "time", 0.5f, "onComplete", "cloud1Right", "onCompleteTarget", this.gameObject, "easeType", "linear"));
	}

	void cloud1Right()
	{
		iTween.MoveTo(cloud1Tween, iTween.Hash("x", cloud1Tween.transform.position.x + 10, "time", 0.5f, "onComplete", "cloud1Left", "onCompleteTarget", this.gameObject, "easeType", "linear"));
	}

	void cloud2Left()
	{
		// The 0.25 s delay on the leftward leg keeps cloud2 out of step with cloud1.
		iTween.MoveTo(cloud2Tween, iTween.Hash("delay", 0.25f, "x", cloud2Tween.transform.position.x - 10, "time", 0.5f, "onComplete", "cloud2Right", "onCompleteTarget", this.gameObject, "easeType", "linear"));
	}
	
	void cloud2Right()
	{
		iTween.MoveTo(cloud2Tween, iTween.Hash("x", cloud2Tween.transform.position.x + 10, "time", 0.5f, "onComplete", "cloud2Left", "onCompleteTarget", this.gameObject, "easeType", "linear"));
	}

	void achievementButtonUp()
	{
		// Adds 5 to y, then achievementButtonDown subtracts 5, and so on forever; the delay comes
		// before each of these legs.
		iTween.MoveTo(achievementButtonTween, iTween.Hash("delay", 0.25f, "y", achievementButtonTween.transform.position.y + 5, "time", 0.5f, "onComplete", "achievementButtonDown", "onCompleteTarget", this.gameObject, "easeType", "linear"));
	}

	void achievementButtonDown()
	{
		iTween.MoveTo(achievementButtonTween, iTween.Hash("y", achievementButtonTween.transform.position.y - 5, "time", 0.5f, "onComplete", "achievementButtonUp", "onCompleteTarget", this.gameObject, "easeType", "linear"));
	}

	void boneButtonUp()
	{
		iTween.MoveTo(boneButtonTween, iTween.Hash("y", boneButtonTween.transform.position.y + 5, "time", 0.5f, "onComplete", "boneButtonDown", "onCompleteTarget", this.gameObject, "easeType", "linear"));
	}
	
	void boneButtonDown()
	{
		iTween.MoveTo(boneButtonTween, iTween.Hash("y", boneButtonTween.transform.position.y - 5, "time", 0.5f, "onComplete", "boneButtonUp", "onCompleteTarget", this.gameObject, "easeType", "linear"));
	}

	/// <summary>
	/// Squash leg: the y scale goes to 0.1 while the spring and pAnim both move 30 down in y. Only
	/// the ScaleTo carries the onComplete to springAnimScaleUp, which reverses all three, so both
	/// moves must keep the same 0.15 s time.
	/// </summary>
	void springAnimScaleDown()
	{
		iTween.ScaleTo(springAnimTween, iTween.Hash("y", 0.1f, "time", 0.15f, "onComplete", "springAnimScaleUp", "onCompleteTarget", this.gameObject, "easeType", "spring"));

		iTween.MoveTo(springAnimTween, iTween.Hash("y", springAnimTween.transform.position.y + 30, "time", 0.15f, "easeType", "spring"));
		iTween.MoveTo(pAnimTween, iTween.Hash("y", pAnimTween.transform.position.y + 30, "time", 0.15f, "easeType", "spring"));
	}
	
	void springAnimScaleUp()
	{
		iTween.ScaleTo(springAnimTween, iTween.Hash("y", 1, "time", 0.15f, "onComplete", "springAnimScaleDown", "onCompleteTarget", this.gameObject, "easeType", "spring"));

		iTween.MoveTo(springAnimTween, iTween.Hash("y", springAnimTween.transform.position.y - 30, "time", 0.15f, "easeType", "spring"));
		iTween.MoveTo(pAnimTween, iTween.Hash("y", pAnimTween.transform.position.y - 30, "time", 0.15f, "easeType", "spring"));
	}

	/// <summary>
	/// Sends the penguin to y = -height, just above the top of the design space, over 0.15 s.
	/// </summary>
	void penguinJumpUp()
	{
		jumpTime = Time.time;
		Sprite penguinTemp = m_spriteManagerScript.getSpriteForName(penguin);
		iTween.MoveTo(penguinTween, iTween.Hash("y", -penguinTemp.UV.height, "time", 0.15f));
	}

	void loadNextLevel()
	{
		// Game is reached through the Loading scene, which reads LoadLevel.
		PlayerPrefs.SetString("LoadLevel", "Game");
		ao = Application.LoadLevelAsync("Loading");
		Debug.Log("loadNextLevel");
	}
	
	void OnApplicationPause()
	{
		// finishLoading holds comma-separated key names, which are deleted here. The loop skips
		// the last split element, the text after the final comma. An empty or missing value splits
		// into one element, so nothing is deleted.
		string[] keys = PlayerPrefs.GetString("finishLoading").Split(',');
		for(int i = 0; i < keys.Length - 1; ++i)
		{
			PlayerPrefs.DeleteKey( keys[i] );
		}
	}

	void OnApplicationQuit()
	{
		// Same cleanup as OnApplicationPause.
		string[] keys = PlayerPrefs.GetString("finishLoading").Split(',');
		for(int i = 0; i < keys.Length - 1; ++i)
		{
			PlayerPrefs.DeleteKey( keys[i] );
		}
	}}
