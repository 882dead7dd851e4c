/*
 * Drives one platform. Each frame it sets the collider of orange and spring boxes to be solid only
 * beneath a falling player, and turns off every box's collider at game over. It also removes a
 * broken box once its break animation has stopped, and moves boxes back and forth between bounds
 * while the game is playing or slowing down. Break starts the removal. The collider rules take
 * effect only after player has been assigned.
 */
using UnityEngine;

public class JumpBox : MonoBehaviour
{
	public float velocity;
	public float drag;
	public float force;
	public float fallVelocity;
	public float fallDrag;
	public float fallForce;
		
	public bool isBreakable;
	private bool broke;

	public bool isMovingHorizontal;
	public bool isMovingVertical;
	private bool flyRight;
	private bool flyUp;
	public float maxPosX;
	public float minPosX;
	public float maxPosY;
	public float minPosY;
	public float movementSpeed = 5;

	[HideInInspector]
	public Transform player;
	public JumpBoxType jumpBoxType;

	void Start()
	{
		// Start applies the orange rule to spring boxes too, so both begin with a collider state
		// set before Update's first pass.
		if(jumpBoxType == JumpBoxType.orange || jumpBoxType == JumpBoxType.spring)
		{
			if(player != null)
			{
				if(transform.position.y < player.collider.bounds.min.y && player.GetComponent<Playermovement>().isFalling)
				{
					transform.collider.enabled = true;
				}
				else
				{
					transform.collider.enabled = false;
				}
			}
		}
	}
	
	void Update()
	{
		if(jumpBoxType == JumpBoxType.orange)
		{
			if(player != null)
			{
				// Solid only while the box is below the bottom of the player's collider and the
				// player is falling, so a rising player passes up through it.
				if(transform.position.y < player.collider.bounds.min.y && player.GetComponent<Playermovement>().isFalling)
				{
					transform.collider.enabled = true;
				}
				else
				{
					transform.collider.enabled = false;
				}
			}
		}
		
		if(jumpBoxType == JumpBoxType.spring)
		{
			if(player != null)
			{
				// Spring boxes compare with the player's transform y plus 1 instead of the
				// collider bottom.
				if((transform.position.y <= player.position.y + 1) && player.GetComponent<Playermovement>().isFalling)
				{
					transform.collider.enabled = true;
				}
				else
				{
					transform.collider.enabled = false;
				}
			}
		}
				
		// Checked after the per-type rules, so game over overrides them.
		if(GameControl.gameState == GameState.gameover)
		{
			transform.collider.enabled = false;
		}
			
		if(isBreakable)
		{
			if(broke)
			{
				// Removal waits until the break animation is no longer playing.
				if(transform.animation.isPlaying == false)
				{
					GameControl.SP.removePlatform(this.transform);
				}
			}
		}
		
		if(isMovingHorizontal)
		{
			if(GameControl.gameState == GameState.playing || GameControl.gameState == GameState.slowdown)
			{
				// Horizontal motion runs along z, bounded by minPosX and maxPosX; while flyRight
				// is set, z decreases. The direction flips on the frame after a bound is passed,
				// so the box can overshoot by one step.
				if(flyRight)
				{
					if(transform.position.z > minPosX)
					{
						transform.Translate(0, 0, -Time.deltaTime * movementSpeed);
					}
					else
					{
						flyRight = false;
					}
				}
				else
				{	
					if(transform.position.z < maxPosX)
					{
						transform.Translate(0, 0, Time.deltaTime * movementSpeed);
					}
					else
					{
						flyRight = true;
					}
				}
			}
		}
		
		if(isMovingVertical)
		{
			if(GameControl.gameState == GameState.playing || GameControl.gameState == GameState.slowdown)
			{
				if(flyUp)
				{
					if(transform.position.y < maxPosY)
					{
						transform.Translate(0, Time.deltaTime * movementSpeed, 0);
					}
					else
					{
						flyUp = false;
					}
				}
				else
				{
					if(transform.position.y > minPosY)
					{
						transform.Translate(0, -Time.deltaTime * movementSpeed, 0);
					}
					else
					{
						flyUp = true;
					}
				}
			}
		}
	}

	public void Break()
	{
		transform.animation.Play("break");
		broke = true;
	}
}
