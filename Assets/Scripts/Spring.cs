using UnityEngine;

/// <summary>
/// Spring on a platform; Playermovement plays its bounce when the player lands on it.
/// </summary>
public class Spring : MonoBehaviour
{
	public void playSpringAnim()
	{
		animation.Play("spring");
	}
}
