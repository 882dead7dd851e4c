using UnityEngine;

/// <summary>
/// Marks a background: whether it moves with the camera's climb, and whether a static one has
/// started following the camera. GameControl sets and reads both.
/// </summary>
public class Background : MonoBehaviour
{
	public bool willMove;
	public bool startMoving;
}
