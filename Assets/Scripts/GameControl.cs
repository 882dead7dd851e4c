/*
 * Runs an endless vertical climber: this object, which also carries a camera, follows the player
 * upward while rows of platforms, fish, coins, springs and enemies are spawned above and destroyed
 * once they fall too far below. Background tiles are stacked with textures from the current Level.
 * Update drives each frame in order: climb tracking and camera follow, then platform spawning and
 * culling, then background upkeep, which also moves on to the next Level and wraps back to the
 * first. After that wrap, moving platforms, springs and enemies are enabled on every level. Energy
 * drains once a second through InvokeRepeating, addCoin counts coins toward a timed rocket boost,
 * and other scripts reach this instance through the static SP set in Awake.
 */
using UnityEngine;
using System.Collections;

public enum GameState {playing, slowdown, gameover, start, pause, achievement};

public class GameControl : MonoBehaviour {
	/// <summary>
	/// Set to this instance in Awake so other scripts can call its public methods.
	/// </summary>
	public static GameControl SP;
	public Transform player;
	
	public Transform backgroundPrefab;
	public float backgroundHeight;
	
	public Transform floor;
	
	public Transform movingPlatformHorizontalPrefab;
	public Transform movingPlatformVerticalPrefab;
	
	/// <summary>
	/// Row flags, set when the current row gets a horizontal or vertical moving platform and
	/// cleared when the row is finished; a horizontal mover blocks the row's extra item, and a
	/// vertical one stops a second vertical mover in the same row.
	/// </summary>
	private bool hasMovingHorizontalPlatform = false;
	private bool hasMovingVerticalPlatform = false;
		
	/// <summary>
	/// Coins toward the next rocket, reset to zero in Awake and each time the count reaches
	/// coinConvertToRocketCount.
	/// </summary>
	[HideInInspector] 
	public static int coinCount = 0;
	
	public Transform coinPrefab;
	public Transform fishPrefab;
	public Transform springPrefab;
	
	public Transform rocketPrefab;
	/// <summary>
	/// The rocket currently flying in, attached or flying out; a newly added rocket overwrites this
	/// reference.
	/// </summary>
	private Transform currRocket;
	
	/// <summary>
	/// True from attachRocket until detachRocket; while it is set, Update detaches after 3 seconds
	/// of game time and addCoin adds no further rocket.
	/// </summary>
	[HideInInspector]
	public bool currAttachToRocket = false;
	
	
	public int coinConvertToRocketCount = 100;
	public float rocketVelocity;
	public float rocketDrag;
	public float rocketForce;
	
	/// <summary>
	/// Time.time at the moment the rocket attached, used for the automatic detach.
	/// </summary>
	private float rocketTime;
	
	public Level[] levels;
	
	private System.Collections.ArrayList levelsArrList;
	
	public static GameState gameState;
	public int maxEnergy = 60;
	/// <summary>
	/// Counts down by one per second of play in deductEnergy; with the default maxEnergy of 60 the
	/// player has one minute without fish.
	/// </summary>
	public static int playerEnergy;
	
	/// <summary>
	/// Horizontal lanes for spawned objects; the values are used as the z coordinate.
	/// </summary>
	public float[] platformsXPos;
	
	private System.Collections.ArrayList platformsXPosArrList;
	
	public float platformXDiff;
	public float platformYDiff; 
	
	/// <summary>
	/// Lanes still free in the row being spawned; each spawned object removes its lane, and the
	/// list is rebuilt from platformsXPos when a row ends.
	/// </summary>
	public System.Collections.ArrayList availPlatformsAtX;
	
	public AudioSource bgMusic1;
	public AudioSource bgMusic2; 
	public AudioSource soundFX;
	public AudioSource enemySoundFX;
	private bool currBgMusicIs1 = true;
	private bool isMusicCrossFading = false;
	
	public static bool gameOverFollowPlayer = true; 
	
	// For levels...
	private int currLevel = 0;
	private int prevLevel; 
	
	/// <summary>
	/// Index in backgrounds of the last tile spawned for the previous level.
	/// </summary>
	private int prevLevelLastBackground;
	/// <summary>
	/// Set once the level index wraps back to 0; from then on moving platforms, springs and enemies
	/// are allowed regardless of each level's flags.
	/// </summary>
	private bool isLooped = false;
	
	/// <summary>
	/// Texture for the next background tile that SpawnBackgrounds creates.
	/// </summary>
	private Texture currTex; 
	
	/// <summary>
	/// Platforms placed so far in the current row, compared against availPlatformsAtY, which is the
	/// row's target.
	/// </summary>
	private int platformsAtY = 0;
	private int availPlatformsAtY;
	
	/// <summary>
	/// Height where the next SpawnPlatforms call resumes; each call leaves it just above the height
	/// it was asked to reach.
	/// </summary>
	private float platformsSpawnedUpTo;
	
	private System.Collections.ArrayList platforms; 
	
	/// <summary>
	/// Player height at the last spawn; another batch is spawned as soon as the player climbs above
	/// it.
	/// </summary>
	private float nextPlatformCheck;
	
	private System.Collections.ArrayList backgrounds;
	private float nextBackgroundCheck;
	private float backgroundsYPos;
	/// <summary>
	/// Offset of each background from this object, stored at the same index as its tile in
	/// backgrounds; every add and remove is done on both lists together so the indices stay
	/// aligned.
	/// </summary>
	private System.Collections.ArrayList backgroundCameraOffsets;
	
	public float slowBackgroundSpeed = 0.01f;
	/// <summary>
	/// Total downward drift of static backgrounds, growing by slowBackgroundSpeed each frame the
	/// player is above this object.
	/// </summary>
	private float staticBackgroundMoveY = 0;
	
	private int currBackgrounds = 0;
		
	private System.Collections.ArrayList coins;
	private System.Collections.ArrayList fishes;
	private System.Collections.ArrayList springs;
	
	private System.Collections.ArrayList enemies;
	
	private float slowDownTime;
	
	
	private float scoreTempHeight;

	/// <summary>
	/// The order of setup matters: the lane pool must exist before the row size is clamped against
	/// it, and currTex must hold a texture before SpawnBackgrounds builds the first two tiles from
	/// backgroundsYPos, which starts at 0.
	/// </summary>
	void Awake()
	{
		SP = this; 
	
		playerEnergy = maxEnergy;
		
		platforms = new System.Collections.ArrayList();
		backgrounds = new System.Collections.ArrayList();
		backgroundCameraOffsets = new System.Collections.ArrayList();
		coins = new System.Collections.ArrayList();
		fishes = new System.Collections.ArrayList();
		springs = new System.Collections.ArrayList();
		
		enemies = new System.Collections.ArrayList();
		
		ResetAvailPlatformsAtX();
		
		// The first row starts at a random height between the level's minHeight and maxHeight
		// instead of at zero.
		platformsSpawnedUpTo = Random.Range(levels[currLevel].minHeight, levels[currLevel].maxHeight);
		
		// Integer Random.Range excludes its maximum; for example, 4 lanes with maxPlatformsPerYPos
		// 6 clamps the max to 3, so the row target is drawn from min up to 2, leaving free lanes
		// for extra items.
		if (levels[currLevel].maxPlatformsPerYPos > availPlatformsAtX.Count) {
			levels[currLevel].maxPlatformsPerYPos = availPlatformsAtX.Count - 1;
		}
		
		availPlatformsAtY = Random.Range(levels[currLevel].minPlatformsPerYPos, levels[currLevel].maxPlatformsPerYPos);
		
		//Music
		bgMusic1.loop = true;
		bgMusic2.loop = true;
		bgMusic1.clip = levels[currLevel].backgroundMusic;
		bgMusic1.volume = 1.0f;
		bgMusic1.Play();
		currBgMusicIs1 = true; 
		isMusicCrossFading = false;
		
		coinCount = 0;
		
		// Every audio source takes the stored volume, which falls back to 1 (sound on, as the menu's
		// first run saves) when the key has never been saved.
		float volume = PlayerPrefs.GetFloat("volume",1);
		
		// audio is this object's own AudioSource.
		audio.volume = volume;
		bgMusic1.volume = volume;
		bgMusic2.volume = volume;
		soundFX.volume = volume;
		enemySoundFX.volume = volume;
		
		
		currTex = levels[currLevel].getBackground();
		
		SpawnBackgrounds();
		Debug.Log("init SpawnBackgrounds "+backgrounds.Count);
		
		StartGame();
		// deductEnergy runs immediately and then once per second for the life of this object, but
		// it deducts only while playing.
		InvokeRepeating("deductEnergy", 0, 1);
		
	}
	
	// Add to arraylist in case we want to have a random spawn for the platforms
	void ResetAvailPlatformsAtX()
	{
		// Builds a fresh list so that removals made while spawning a row never touch
		// platformsXPos.
		availPlatformsAtX = new System.Collections.ArrayList();
		for (int child = 0; child < platformsXPos.Length; child++)
		{
			availPlatformsAtX.Add(platformsXPos[child]);
		}
	}
	
	/// <summary>
	/// Resets the time scale to 1 and sets the state to playing.
	/// </summary>
	void StartGame()
	{
		Time.timeScale = 1;
		gameState = GameState.playing;
	}
	
	/// <summary>
	/// Tells the player and the GUI that the game is over; once gameState is gameover, Update stops
	/// climbing, spawning and background work and only follows the player down.
	/// </summary>
	public void GameOver()
	{
		player.GetComponent<Playermovement>().died();
		
		gameState = GameState.gameover;
		GameGUI.SP.CheckHighscore();
		GameGUI.SP.willLoadGameOver = true;
		gameOverFollowPlayer = true; 
	}
	
	/// <summary>
	/// Does nothing once the player object has been destroyed, which happens when the game-over
	/// follow ends.
	/// </summary>
	void Update ()
	{
	
		if (player != null)
		{
			float playerHeight = player.position.y;
			
			if (gameState == GameState.gameover)
			{
				// After game over this object eases toward the falling player, moving 2.5 ×
				// deltaTime of the remaining gap each frame, which is about 4% per frame at 60
				// fps.
				if (gameOverFollowPlayer)
				{
					float sourceValue = transform.position.y;
			      	float newValue = Mathf.Lerp(sourceValue, playerHeight, Time.deltaTime * 2.5f);
					transform.position = new Vector3(transform.position.x, newValue, transform.position.z); 
					
					Transform background1 = (Transform)backgrounds[0];
					
					// Once the player drops below backgrounds[0]'s y plus half a tile height plus
					// 5, the follow stops for good and the player object is destroyed, which ends
					// all later Update work.
					if (playerHeight < background1.position.y + (backgroundHeight/2) + 5) 
					{
						gameOverFollowPlayer = false; 
						Destroy(player.gameObject);
					}			
				}
			}
			else
			{
				// Platform and background upkeep both read this object's height after
				// updatePlayerClimb has moved it this frame.
				updatePlayerClimb(playerHeight);
				updatePlatforms(playerHeight);
				updateBackground(playerHeight); 
				
				// rocket auto detach (3s)
				if (currAttachToRocket && (Time.time - rocketTime) > 3)
				{
					detachRocket();
				}
			}
		}
		
	}
	
	/// <summary>
	/// Moves this object only upward, toward 2.5 units above the player at 5 × deltaTime of the gap
	/// per frame, and ends the game when the player falls a full background height below it.
	/// </summary>
	void updatePlayerClimb(float playerHeight)
	{
		float sourceValue = transform.position.y;
		float newValue = Mathf.Lerp(sourceValue, playerHeight + 2.5f, Time.deltaTime * 5f);
			
		// Cross-fade steps are taken only on frames where this object moves up, so the fade pauses
		// while the player falls.
		if ((player.position.y + 2.5f) > sourceValue)
		{
			transform.position = new Vector3(transform.position.x, newValue, transform.position.z);
		
			if (isMusicCrossFading)
			{
				// Each such frame moves 0.01 of volume from the playing source to the idle one;
				// when the fading source goes below 0 it is pinned at 0, the other is set to 1 and
				// the roles swap, which takes about 100 climbing frames from full volume.
				if (currBgMusicIs1)
				{
					// Decrease volume of Bg Music 1
					bgMusic1.volume -= 0.01f;
					bgMusic2.volume += 0.01f;
					
					if (bgMusic1.volume < 0)
					{
						bgMusic1.volume = 0;
						bgMusic2.volume = 1;
						isMusicCrossFading = false; 
						currBgMusicIs1 = false;
					}
				}
				else
				{
					// Decrease volume of Bg Music 2
					bgMusic1.volume += 0.01f;
					bgMusic2.volume -= 0.01f;
					
					if (bgMusic2.volume < 0)
					{
						bgMusic1.volume = 1;
						bgMusic2.volume = 0;
						isMusicCrossFading = false; 
						currBgMusicIs1 = true;
					}
				}
			}
				
		}
		else
		{ 	
			// For example, with backgroundHeight 10 and this object at y 50, the game ends once
			// the player is below 40.
			if (playerHeight < (sourceValue - backgroundHeight))
			{
				GameOver(); 
			}
		
		}
		
		// The score is the highest player height reached.
		if (playerHeight > GameGUI.score)
		{
			GameGUI.score = playerHeight;
		}
	}
	
	/// <summary>
	/// Spawns ahead when needed, then destroys platforms, coins, fish and springs more than 10
	/// units below this object and enemies more than 20 below; each list is walked backwards so
	/// that RemoveAt does not skip the next entry.
	/// </summary>
	void updatePlatforms (float playerHeight)
	{
		if (playerHeight > nextPlatformCheck) 
		{
			PlatformMaintenance(); 
		}
		
		for (int child = platforms.Count-1; child >=0 ; child--)
		{
			Transform platform = (Transform) platforms[child];
			
			if (platform.position.y < transform.position.y - 10)
			{
				Destroy(platform.gameObject);
				platforms.RemoveAt(child); 
			}
		}
		
		for (int child = coins.Count-1; child >=0 ; child--)
		{
			Transform coin = (Transform) coins[child];
			
			if (coin.position.y < transform.position.y - 10)
			{
				Destroy(coin.gameObject);
				coins.RemoveAt(child); 
			}
		}
		
		for (int child = fishes.Count-1; child >=0 ; child--)
		{
			Transform fish = (Transform) fishes[child];
			
			if (fish.position.y < transform.position.y - 10)
			{
				Destroy(fish.gameObject);
				fishes.RemoveAt(child); 
			}
		}
		
		for (int child = springs.Count-1; child >=0 ; child--)
		{
			Transform spring = (Transform) springs[child];
			
			if (spring.position.y < transform.position.y - 10)
			{
				Destroy(spring.gameObject);
				springs.RemoveAt(child); 
			}
		}
		
		for (int child = enemies.Count-1; child >=0 ; child--)
		{
			Transform enemy = (Transform) enemies[child];
			
			if (enemy.position.y < transform.position.y - 20)
			{
				Destroy(enemy.gameObject);
				enemies.RemoveAt(child); 
			}
		}
		
		
		// A click or tap collects every collider along the ray, not just the nearest, and each one
		// with an enemy tag is removed through the animated removeEnemy.
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
		    RaycastHit[] hits = Physics.RaycastAll(ray);
			
			for (int i = 0; i < hits.Length; i++) 
		    {
				RaycastHit hit = hits[i];
				
				if (hit.collider.tag == "seagull" || hit.collider.tag == "seal" || hit.collider.tag == "snail" || hit.collider.tag == "ET")
				{
					removeEnemy(hit.collider.transform);
				}
		    }
		}
		
		
		// Time.time is scaled, so at the 0.5 time scale set by slowDownGame these 3 seconds last
		// about 6 real seconds.
		if (gameState == GameState.slowdown && Time.time - slowDownTime > 3 )
		{
			returnToNormalGame();
		}
	}
	
	/// <summary>
	/// Halves the game speed until updatePlatforms returns to normal after 3 seconds of game time;
	/// deductEnergy does not drain energy in this state.
	/// </summary>
	public void slowDownGame()
	{
		slowDownTime = Time.time;
		Time.timeScale = 0.5f;
		gameState = GameState.slowdown;
	}
	
	public void returnToNormalGame()
	{
		slowDownTime = 0;
		Time.timeScale = 1f;
		gameState = GameState.playing;
	}
	
	/// <summary>
	/// Only an exact match triggers: at the default of 100, the 100th coin adds a rocket unless one
	/// is already attached, and the count restarts at 0 either way.
	/// </summary>
	public void addCoin() {
		coinCount++;
		
		if (coinCount == coinConvertToRocketCount)
		{
			if (!currAttachToRocket)
			{
				addRocket(); 
			}
			coinCount = 0;
		}
	}
	
	/// <summary>
	/// True when the next addCoin call will reach the conversion count, for example at 99 coins
	/// with the default of 100.
	/// </summary>
	public bool reachConvertRocket()
	{
		if (coinCount + 1 == coinConvertToRocketCount)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Creates the rocket at y -10 beside the player, tweens it up to half a unit above the player
	/// in 0.25 s and holds the player at its current y for that time; when the tween ends, iTween
	/// calls attachRocket on this object by name.
	/// </summary>
	private void addRocket()
	{
		currRocket = (Transform) Instantiate(rocketPrefab, new Vector3(-2, -10, player.position.z + 1.3f), rocketPrefab.rotation);
		
		iTween.MoveTo (currRocket.gameObject, iTween.Hash("y", player.position.y + 0.5f, "time" , 0.25f, "onComplete", "attachRocket", "onCompleteTarget", this.gameObject));
		iTween.MoveTo (player.gameObject, iTween.Hash("y", player.position.y, "time", 0.25f));
	}

	/// <summary>
	/// Parents the rocket to the player so it rides along, then applies upward velocity, drag and
	/// force from the public rocket fields; rocketTime starts the 3 second automatic detach checked
	/// in Update.
	/// </summary>
	private void attachRocket()
	{
		rocketTime = Time.time;
		
		currAttachToRocket = true;
		currRocket.parent = player;
		player.rigidbody.velocity = new Vector3(0, rocketVelocity, 0);
		player.rigidbody.drag = rocketDrag;
		player.rigidbody.AddForce(new Vector3(0,rocketForce,0), ForceMode.Force);
	}
	
	/// <summary>
	/// Unparents the rocket and tweens it down to y -10, after which iTween calls destroyRocket.
	/// </summary>
	public void detachRocket() {
		currAttachToRocket = false;
		currRocket.parent = null;
		iTween.MoveTo(currRocket.gameObject, iTween.Hash("y", -10, "time", 0.25f, "onComplete", "destroyRocket", "onCompleteTarget", this.gameObject));
	
	}
	
	private void destroyRocket()
	{
		Destroy(currRocket.gameObject);
	}
	
	public void removeCoin(Transform coin)
	{
		coins.Remove(coin); 
		Destroy(coin.gameObject); 
	}
	
	/// <summary>
	/// Only the playing state drains energy, so slowdown and every other state leave it unchanged;
	/// reaching 0 ends the game.
	/// </summary>
	void deductEnergy()
	{
		if (gameState == GameState.playing)
		{
			playerEnergy--;
			if (playerEnergy <= 0)
			{
				GameOver(); 
			}
		}
	}
	
	/// <summary>
	/// Adds a quarter of maxEnergy using integer division and caps at the maximum; with 60, energy
	/// of 50 becomes 65 and is clamped to 60.
	/// </summary>
	public void addEnergy()
	{
		playerEnergy += maxEnergy/4;
		if (playerEnergy > maxEnergy)
		{
			playerEnergy = maxEnergy; 
		}
	}
	public void removeFish(Transform fish)
	{
		fishes.Remove(fish); 
		Destroy(fish.gameObject); 
	}
	
	/// <summary>
	/// Squashes the enemy to half height over 0.1 s with spring easing, then iTween calls
	/// destroyEnemy with the enemy as its parameter, so the enemy stays in the list until the tween
	/// ends.
	/// </summary>
	public void removeEnemy(Transform enemy)
	{
		iTween.ScaleTo(enemy.gameObject, iTween.Hash("y", 0.5f, "time", 0.1f, "onComplete", "destroyEnemy", "onCompleteTarget", this.gameObject , "onCompleteParams", enemy, "easeType", "spring"));
	}
	
	public void destroyEnemy(Transform enemy)
	{
		enemies.Remove(enemy); 
		Destroy(enemy.gameObject);
	}
	
	public void removePlatform(Transform platform)
	{
		platforms.Remove(platform); 
		Destroy(platform.gameObject);
	}
	
	/// <summary>
	/// Records the player's height as the next check point and spawns platforms up to 25 units
	/// above it.
	/// </summary>
	void PlatformMaintenance()
	{
		nextPlatformCheck = player.position.y; 
		SpawnPlatforms(nextPlatformCheck + 25);
	}
	
	/// <summary>
	/// Builds rows from platformsSpawnedUpTo until yPos passes upTo; each pass puts one platform in
	/// a random free lane, jittered by up to platformXDiff either way, and a finished row may get
	/// one extra item before the lanes reset. For example, with target 2, yPos 30, platformYDiff 1
	/// and heights 2 to 4, platforms land at 30 and between 30 and 31, and the next row starts 2 to
	/// 4 higher.
	/// </summary>
	void SpawnPlatforms(float upTo)
	{
		float yPos = platformsSpawnedUpTo; 
		
		while(yPos <= upTo)
		{
			int index = Random.Range(0, availPlatformsAtX.Count); 
			float randomXPos = (float) availPlatformsAtX[index]; 
			
			randomXPos += Random.Range(-platformXDiff, platformXDiff); 
			
			availPlatformsAtX.RemoveAt(index); 
			
			// Platforms sit at x 0, with the lane on the z axis.
			Vector3 newPos = new Vector3(0, yPos, randomXPos);
			Transform newPlatform;
			
			// Random 
			int randomInt = Random.Range(0, 5);
			
			// randomInt from 0 to 4 gives each moving platform a 1 in 5 chance when its conditions
			// hold; the horizontal mover also needs a row target of exactly 1.
			if (randomInt == 0 && availPlatformsAtY == 1 && 
				(levels[currLevel].hasMovingPlatforms || isLooped)) // Moving
			{
				newPlatform = (Transform) Instantiate(movingPlatformHorizontalPrefab, newPos, movingPlatformHorizontalPrefab.rotation);  
				hasMovingHorizontalPlatform  = true; 
			}
			else if (randomInt == 1 && !hasMovingVerticalPlatform && 
				(levels[currLevel].hasMovingPlatforms || isLooped)) // Vertically Moving
			{
				newPlatform = (Transform) Instantiate(movingPlatformVerticalPrefab, newPos, movingPlatformVerticalPrefab.rotation);  
				hasMovingVerticalPlatform = true;  
				
				if (newPlatform.GetComponent<JumpBox>() != null)
				{
						
					// The vertical mover travels from its spawn height up by the level's
					// minHeight, which is the smallest gap between rows.
					newPlatform.GetComponent<JumpBox>().minPosY = newPlatform.position.y; 
	    			newPlatform.GetComponent<JumpBox>().maxPosY = newPlatform.position.y + levels[currLevel].minHeight; 
		    	}
			}
			else 
			{
				// Spawn Platform
				int selectPlatform = Random.Range(0,(levels[currLevel].platformPrefabs.Length));
				
				newPlatform = (Transform) Instantiate(levels[currLevel].platformPrefabs[selectPlatform], newPos, levels[currLevel].platformPrefabs[selectPlatform].rotation);
			}
			
			// Any platform that has a JumpBox gets the player reference and the platform type.
			if (newPlatform.GetComponent<JumpBox>() != null)
			{
				newPlatform.GetComponent<JumpBox>().player = player; 
				newPlatform.GetComponent<JumpBox>().jumpBoxType = JumpBoxType.platform;
			}
						
			platforms.Add(newPlatform);
			
			platformsAtY++;
			
			// Spawn other... try to try two per platform...
			if (platformsAtY < availPlatformsAtY)
			{
				// Later platforms in a row are staggered upward by a random 0 to platformYDiff.
				yPos = yPos + Random.Range(0, platformYDiff);
			}
			else
			{
				// Spawn extra things... fishes, coins, springs and enemies...
				
				// Highest is 0 to 3
				if (availPlatformsAtY < availPlatformsAtX.Count && !hasMovingHorizontalPlatform ) 
				{ 
					
					// An extra item needs more free lanes left than the row target and no
					// horizontal mover; randomGeneric picks fish on 0, coin on 1, spring on 2 and
					// enemies otherwise, with 2 falling through to enemies when springs are not
					// allowed, and energy below half forces the fish branch.
					int randomGeneric = Random.Range(0,4);
					
					if (randomGeneric == 0 || playerEnergy < (maxEnergy * 0.50)) // Fish
					{
						// Fish appear half the time in this branch, or always when energy is under
						// half, which is below 30 with maxEnergy 60.
						int randomSubGeneric = Random.Range (0, 2); 
						
						if (randomSubGeneric == 0  || playerEnergy < (maxEnergy * 0.5)) //Fish
						{
							index = Random.Range(0, availPlatformsAtX.Count); 
							randomXPos = (float) availPlatformsAtX[index]; 
						
							randomXPos += Random.Range(-platformXDiff, platformXDiff); 
						
							availPlatformsAtX.RemoveAt(index);
						
							// Items take a free lane at the row's last height, at x -1.5, while
							// springs sit at -0.8.
							newPos = new Vector3(-1.5f, yPos, randomXPos);
							
							Transform newFish = (Transform) Instantiate(fishPrefab, newPos, fishPrefab.rotation);
							
							if (newFish.GetComponent<JumpBox>() != null)
							{
									
								newFish.GetComponent<JumpBox>().player = player; 
								newFish.GetComponent<JumpBox>().jumpBoxType = JumpBoxType.fish; 
							}
							
							fishes.Add(newFish); 
						}
					}
					else if (randomGeneric == 1)  // Coin
					{
						index = Random.Range(0, availPlatformsAtX.Count); 
						randomXPos = (float) availPlatformsAtX[index]; 
						
						randomXPos += Random.Range(-platformXDiff, platformXDiff); 
						
						availPlatformsAtX.RemoveAt(index);
						
						newPos = new Vector3(-1.5f, yPos, randomXPos);
							
						Transform newCoin = (Transform) Instantiate(coinPrefab, newPos, coinPrefab.rotation);
							
						if (newCoin.GetComponent<JumpBox>() != null)
						{
							newCoin.GetComponent<JumpBox>().player = player; 
							newCoin.GetComponent<JumpBox>().jumpBoxType = JumpBoxType.coin;
						}
							
						coins.Add(newCoin); 
					}
					else if (randomGeneric == 2 && (levels[currLevel].hasSpring || isLooped)) // Springs
					{
						// A chosen spring appears half the time.
						int randomSpring = Random.Range(0, 2);
						
						if (randomSpring == 0)
						{
							index = Random.Range(0, availPlatformsAtX.Count); 
							randomXPos = (float) availPlatformsAtX[index]; 
						
							randomXPos += Random.Range(-platformXDiff, platformXDiff); 
						
							availPlatformsAtX.RemoveAt(index);
						
							newPos = new Vector3(-0.8f, yPos, randomXPos);
							
							Transform newSpring = (Transform) Instantiate(springPrefab, newPos, springPrefab.rotation);
							
							if (newSpring.GetComponent<JumpBox>() != null)
							{
									
								newSpring.GetComponent<JumpBox>().player = player; 
								newSpring.GetComponent<JumpBox>().jumpBoxType = JumpBoxType.spring; 
							}
							springs.Add(newSpring);
						}
						
						
					}
					else if(levels[currLevel].hasEnemies || isLooped) // Enemies
					{
						// Enemies appear one time in four, and only when the level has enemy
						// prefabs.
						int randomEnemy = Random.Range(0, 4);
						
						if (randomEnemy == 0)
						{
							if (levels[currLevel].enemyPrefabs.Length > 0)
							{							
								index = Random.Range(0, availPlatformsAtX.Count); 
								randomXPos = (float) availPlatformsAtX[index]; 
							
								randomXPos += Random.Range(-platformXDiff, platformXDiff); 
							
								availPlatformsAtX.RemoveAt(index);
							
								int selectEnemy = Random.Range(0,(levels[currLevel].enemyPrefabs.Length));
							
								newPos = new Vector3(-1.5f, yPos, randomXPos);	
							
								Transform newEnemy =  (Transform) Instantiate(levels[currLevel].enemyPrefabs[selectEnemy], newPos, levels[currLevel].enemyPrefabs[selectEnemy].rotation);
								
								// Add platform
								if (levels[currLevel].enemyPrefabs[selectEnemy].tag == "snail" || 
								    levels[currLevel].enemyPrefabs[selectEnemy].tag == "seal" ||
									levels[currLevel].enemyPrefabs[selectEnemy].tag == "ET")
								{
									// Snails, seals and ETs get a platform of their own beneath
									// them, lowered by 0.5, 1.0 and 1.25 units respectively;
									// enemies with other tags get none.
									if (levels[currLevel].enemyPrefabs[selectEnemy].tag == "snail")
									{
										newPos = new Vector3(0, yPos - 0.50f, randomXPos);
									}
									else if (levels[currLevel].enemyPrefabs[selectEnemy].tag == "seal")
									{
										newPos = new Vector3(0, yPos - 1.00f, randomXPos);
									}
									else 
									{
										newPos = new Vector3(0, yPos - 1.25f, randomXPos);
									}
									
									int selectPlatform = Random.Range(0,(levels[currLevel].platformPrefabs.Length));
				
									newPlatform = (Transform) Instantiate(levels[currLevel].platformPrefabs[selectPlatform], newPos, levels[currLevel].platformPrefabs[selectPlatform].rotation);
				
									if (newPlatform.GetComponent<JumpBox>() != null)
									{
										newPlatform.GetComponent<JumpBox>().player = player; 
										newPlatform.GetComponent<JumpBox>().jumpBoxType = JumpBoxType.platform;
									}

									platforms.Add(newPlatform);
								}
							
								if (newEnemy.GetComponent<JumpBox>() != null)
								{
									newEnemy.GetComponent<JumpBox>().player = player; 
									newEnemy.GetComponent<JumpBox>().jumpBoxType = JumpBoxType.enemy; 
								}
								
								enemies.Add(newEnemy);
							}
						}
						
					} // end else
					
				}
				
				// Reset all the things :D
				platformsAtY = 0;
				// Row state is cleared together: the counter, the mover flags and the lane pool,
				// which is why the maxPlatformsPerYPos clamp is repeated against the rebuilt pool.
				hasMovingHorizontalPlatform = false; 
				hasMovingVerticalPlatform = false; 
				ResetAvailPlatformsAtX();
			
				if (levels[currLevel].maxPlatformsPerYPos > availPlatformsAtX.Count) {
					levels[currLevel].maxPlatformsPerYPos = availPlatformsAtX.Count - 1;
				}
				
				// Draws the next row's target; that row starts a random minHeight to maxHeight
				// above the current one.
				availPlatformsAtY = Random.Range(levels[currLevel].minPlatformsPerYPos, levels[currLevel].maxPlatformsPerYPos); 
					
				yPos = yPos + Random.Range(levels[currLevel].minHeight, levels[currLevel].maxHeight);
				
			} // end if else
			
		}// end while
	
		// Saved so the next call continues from the first row not yet placed.
		platformsSpawnedUpTo = yPos; 

	}
	
	/// <summary>
	/// Moving levels do background work only when the player passes nextBackgroundCheck, while
	/// static levels need it every frame because their tiles follow this object.
	/// </summary>
	void updateBackground(float playerHeight)
	{
		if (levels[currLevel].willBackgroundMove)
		{
			if (playerHeight > nextBackgroundCheck)
			{
				BackgroundMaintenance(); 
			}
		}
		else
		{
			StaticBackgroundMaintenance(playerHeight);
		}
	}
	
	// STATIC BACKGROUND 
	void StaticBackgroundMaintenance(float playerHeight)
	{
		// On static levels the tiles are pinned to this object minus a slowly growing drift; this
		// method also culls tiles and detects the level change for static levels.
		float sourceValue = transform.position.y;
		if (gameState == GameState.playing || gameState == GameState.slowdown)
		{
			if (player.position.y > sourceValue)
			{
				// The drift grows per frame while the player is above this object; at the default
				// of 0.01 and 60 fps that is 0.6 units per second.
				staticBackgroundMoveY += slowBackgroundSpeed;
			}

			for(int child = 0; child < backgrounds.Count; child++)
			{
				Transform background = (Transform) backgrounds[child]; 
				
				// Tiles flagged willMove keep their spawn positions; the rest either follow this
				// object or wait.
				if (!background.GetComponent<Background>().willMove)
				{
					 if (background.GetComponent<Background>().startMoving)
					{
						// The stored camera offset minus the drift keeps the tile in place on
						// screen apart from the slow downward scroll.
						background.position = ((Vector3) backgroundCameraOffsets[child]) + transform.position - new Vector3(0, staticBackgroundMoveY, 0);
					}
					else
					{
						// A tile that spawned above the screen while leaving a moving level waits
						// here until it reaches the bottom edge of the screen.
						Vector3 worldPosition = camera.ScreenToWorldPoint(new Vector3(0, 0, 0));
						
						// If background position is at or below the bottom of the screen...
						if (background.position.y <= worldPosition.y)
						{
							// That tile and every later one get offsets stacked one
							// backgroundHeight apart, starting from the tile's current place, and
							// start following from the next frame, so the later tiles line up
							// above it.
							int stackIndex = 0; 
							for(int kids = child; kids < backgrounds.Count; kids++)
							{	
								backgroundCameraOffsets[kids] = background.position - transform.position + new Vector3(0 ,backgroundHeight * stackIndex, 0);
																
								
								((Transform) backgrounds[kids]).GetComponent<Background>().startMoving = true;
								stackIndex++;
							}
						}
					}
				}
			}		
			
			// While the previous level was a moving one, more tiles are spawned when fewer than
			// two remain or when the previous level's last tile is second from the top.
			if (levels[prevLevel].willBackgroundMove)
			{
				if (backgrounds.Count < 2 || prevLevelLastBackground == backgrounds.Count - 2) // if prevlastbackground
				{
					SpawnBackgrounds();
				}
			}
			
		}
		
		// Tiles more than three heights below the player are culled from both parallel lists, and
		// prevLevelLastBackground is lowered for each removal to follow the shifting indices.
		for (int child = backgrounds.Count-1; child >=0 ; child--)
		{
			Transform background = (Transform) backgrounds[child];
			
			if (background.position.y < playerHeight - (backgroundHeight * 3))
			{
				Destroy(background.gameObject);
				backgrounds.RemoveAt(child);
				backgroundCameraOffsets.RemoveAt(child); 
				
				prevLevelLastBackground--; 
			}
		}
		
		// For example, with levelStartHeight 100 and levelHeight 200, the change happens once the
		// player passes 300; the new level's start height is then set above, so the change does
		// not repeat.
		if ((playerHeight - levels[currLevel].levelStartHeight) > levels[currLevel].levelHeight) 
		{
			int nextLevel; 
			if ((currLevel + 1) < levels.Length)
			{
				nextLevel = currLevel + 1;
			}
			else
			{
				nextLevel = 0; 
			}

			// The next stack starts one height above the top tile, and a static next level also
			// adds the current drift, which the pinned position later subtracts again.
			if (levels[nextLevel].willBackgroundMove)
			{
				backgroundsYPos = ((Transform)backgrounds[backgrounds.Count-1]).position.y + backgroundHeight;
			}
			else
			{
				backgroundsYPos = ((Transform)backgrounds[backgrounds.Count-1]).position.y + backgroundHeight + staticBackgroundMoveY;
			}
						
			SpawnNextLevelBackground(); 
			SpawnBackgrounds();  
			
		}
	}
	
	// REGULAR BACKGROUND 
	void BackgroundMaintenance() 
	{
		// The next run comes when the player is 1.95 tile heights above the current height; tiles
		// more than 2.5 heights below are culled from both lists before two new ones are stacked
		// on top.
		nextBackgroundCheck = player.position.y  + (backgroundHeight * 1.95f);
		
		for (int child = backgrounds.Count-1; child >=0 ; child--)
		{
			Transform background = (Transform) backgrounds[child];
			
			if (background.position.y < player.position.y - (backgroundHeight * 2.5f))
			{
				Destroy(background.gameObject);
				backgrounds.RemoveAt(child);
				backgroundCameraOffsets.RemoveAt(child); 
			}
		}
		
		SpawnBackgrounds();
	}
	
	// For subsequent background 
	void SpawnBackgrounds()
	{
		// Stacks two tiles upward from backgroundsYPos; each takes currTex and then picks the
		// texture for the next tile, and a moving level ends here once the stack passes its height
		// or getBackground returns null.
		for (int child = 0; child < 2; child++) {
			Vector3 pos = new Vector3(0, backgroundsYPos, 0);
			Transform newBackground = (Transform) Instantiate(backgroundPrefab, pos, backgroundPrefab.rotation); 
	
			// if it's the previous level's transition background
			if (currTex == levels[prevLevel].transitionBackground)
			{
				// A transition tile moves or stays still with the previous level, the one it ends.
				newBackground.GetComponent<Background>().willMove = levels[prevLevel].willBackgroundMove; 
			}
			else
			{
				newBackground.GetComponent<Background>().willMove = levels[currLevel].willBackgroundMove;
			}
			
			Vector3 worldPosition = camera.ScreenToWorldPoint(new Vector3(0, Screen.height , 0));
			
			 // If background spawns above the top of the screen...
			if ((levels[prevLevel].willBackgroundMove && !newBackground.GetComponent<Background>().willMove)
				&& backgroundsYPos > worldPosition.y)
			{
				// A static tile that follows a moving level and lands above the top of the screen
				// is left waiting until StaticBackgroundMaintenance starts it.
				newBackground.GetComponent<Background>().startMoving = false; 
			}
			else
			{
				newBackground.GetComponent<Background>().startMoving = true; 
			}
			
			 
			
			newBackground.localScale = backgroundPrefab.localScale;
			
			newBackground.renderer.material.mainTexture = currTex; 
		
			backgrounds.Add(newBackground);
			currBackgrounds++;
			
			// Stored at the same index as the tile, which keeps the two lists aligned.
			backgroundCameraOffsets.Add(newBackground.position - transform.position); 
			
			backgroundsYPos = backgroundsYPos + backgroundHeight;
			
			// Set new texture for next background...
			currTex = levels[currLevel].getBackground();
			
			// For example, with levelStartHeight 0, levelHeight 100 and tile height 10, the tile
			// at 100 pushes backgroundsYPos to 110, which triggers the switch on a moving level.
			if (((backgroundsYPos - levels[currLevel].levelStartHeight) > levels[currLevel].levelHeight && levels[currLevel].willBackgroundMove) || currTex == null)
			{
				SpawnNextLevelBackground(); 
			}
		}
	}
	
	/// <summary>
	/// Moves currLevel to the next level, wrapping to 0 and setting isLooped; the next tile uses
	/// the current level's transition texture if it has one, otherwise a texture from the new
	/// level.
	/// </summary>
	void SpawnNextLevelBackground()
	{
		int nextLevel; 
		if ((currLevel + 1) < levels.Length)
		{
			nextLevel = currLevel + 1;
		}
		else
		{
			 nextLevel = 0; 
			 isLooped = true; 
		}
		
		if (levels[currLevel].transitionBackground != null)
		{
			currTex = levels[currLevel].transitionBackground; 
		}
		else
		{
			currTex = levels[nextLevel].getBackground(); 
		}
	
		// The new level's music starts silently on whichever source is idle, and the fade in
		// updatePlayerClimb brings it up.
		if (currBgMusicIs1)
		{
			bgMusic2.clip = levels[nextLevel].backgroundMusic;
			bgMusic2.volume = 0; 
			bgMusic2.Play();
			
		}
		else
		{
			bgMusic1.clip = levels[nextLevel].backgroundMusic;
			bgMusic1.volume = 0;
			bgMusic1.Play();
		}
		
		// The fade starts only when the stored volume is exactly 1; with any other value it is not
		// started here.
		if (PlayerPrefs.GetFloat("volume",1) == 1)
		{
			isMusicCrossFading = true;
		}
		
		// Reset background kids
		currBackgrounds = 0; 
		
		// Change next level's starthieght to the new start height
		levels[nextLevel].levelStartHeight = backgroundsYPos; 
		
		// Record prev level's last background
		prevLevelLastBackground = backgrounds.Count - 1;
		// prevLevel must be stored before currLevel changes, because SpawnBackgrounds and the
		// static upkeep compare against it.
		prevLevel = currLevel;
		
		currLevel = nextLevel; 
	}
	
}
