using UnityEngine;

/// <summary>
/// One level of the climb, set in the inspector: how its platform rows are spawned, what it holds,
/// its backgrounds and its music.
/// </summary>
[System.Serializable]
public class Level
{
	public float minHeight;
	public float maxHeight;
	public int minPlatformsPerYPos;
	public int maxPlatformsPerYPos;
	public Transform[] platformPrefabs;
	public Transform[] enemyPrefabs;
	public bool hasMovingPlatforms;
	public bool hasSpring;
	public bool hasEnemies;
	public bool willBackgroundMove;
	public float levelStartHeight;
	public float levelHeight;
	public AudioClip backgroundMusic;
	public Texture transitionBackground;
	public Texture[] backgrounds;
	private int nextBackground;

	/// <summary>
	/// The level's next background texture in order, or null once all have been given; the call
	/// after the null starts the list again for the next visit.
	/// </summary>
	public Texture getBackground()
	{
		if (nextBackground >= backgrounds.Length)
		{
			nextBackground = 0;
			return null;
		}
		return backgrounds[nextBackground++];
	}
}
