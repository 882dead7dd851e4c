/*
 * Moves the player sideways along world z, using the keyboard in the editor and the accelerometer
 * on a device, clamped to -5..5, and drives a physics bounce. Contact callbacks call Jump, which
 * launches the rigidbody with the touched object's JumpBox settings or with defaults, plays a
 * sound and reports collected coins, fish and stomped enemies to GameControl.SP. FixedUpdate
 * watches the rise and switches to falling physics once height stops increasing. isFalling then
 * lets the next plain platform contact bounce again.
 */
using UnityEngine;

public class Playermovement : MonoBehaviour {
	public float movementSpeed = 5.0f;
	public float movementSpeedAccelerometer = 50f;
	public Transform player;
	private bool isGrounded;
	
	private bool hitTriggerLeft;
	private bool hitTriggerRight;

	/// <summary>
	/// Starts true so the first contact with a layer-8 object bounces.
	/// </summary>
	public bool isFalling = true;
	private bool faceLeft = true;
	private bool startFalling;
	private float fallYPos;
	private float prevYPos;
	private float prevXPos;
	
	private bool isJumping;
	
	private GameObject currJumpBox;
	
	private AudioSource soundFX;
	public AudioClip coinSoundFX;
	public AudioClip fishSoundFX;
	public AudioClip failSoundFX;
	public AudioClip jumpSoundFX;
	public AudioClip springSoundFX;
	public AudioClip enemySoundFX;
	
	void Awake() {
		
	}
	
	void Start() {
		prevYPos = transform.position.y;
		// Holds z, because sideways motion is along the z axis.
		prevXPos = transform.position.z;
		
		soundFX = GameControl.SP.soundFX;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Clears x and z velocity every frame, so physics only moves y and sideways motion comes
		// from the position changes below.
		rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,0);
		
		if(GameControl.gameState ==GameState.playing || GameControl.gameState == GameState.slowdown)
		{
			if(Application.isEditor) {
				Vector3 newPos = new Vector3(transform.position.x, transform.position.y, 
												transform.position.z+(-Input.GetAxis("Horizontal")*Time.deltaTime*movementSpeed));
				// A step that would leave (-5, 5) snaps to the bound instead: z 4.9 plus 0.2 would
				// give 5.1, so z is set to 5.
				if(newPos.z > -5 && newPos.z < 5) {
					transform.Translate(0f, 0f, -Input.GetAxis("Horizontal")*Time.deltaTime*movementSpeed);
				}
				else if(newPos.z < -5) {
					transform.position = new Vector3(transform.position.x, transform.position.y, -5);
				}
				else if(newPos.z > 5) {
					transform.position = new Vector3(transform.position.x, transform.position.y, 5);
				}
				
				if(Input.GetAxis("Horizontal") != 0) {
					checkMove();
				}
			}
			else {
				//move using accelerometer
				Vector3 dir = Vector3.zero;
				
				// Device tilt y drives z and is clamped to length 1 before scaling, so sideways
				// speed is at most 50 units per second.
				dir.z = Input.acceleration.y;
				if(dir.sqrMagnitude > 1)
					dir.Normalize();
				
				dir *= Time.deltaTime;
				dir *= movementSpeedAccelerometer;
				
				Vector3 newPos = transform.position + dir;
				if(newPos.z > -5 && newPos.z < 5) {
					transform.position = transform.position + dir;
				}
				else if(newPos.z < -5) {
					transform.position = new Vector3(transform.position.x, transform.position.y, -5);
				}
				else if(newPos.z > 5) {
					transform.position = new Vector3(transform.position.x, transform.position.y, 5);
				}
				
				if(Input.acceleration.x != 0) {
					checkMove();
				}
			}
			
			
			//check for movement 
			if(Application.isEditor) {
				prevXPos = transform.position.z;
			}
			else if(Mathf.Abs(prevXPos - transform.position.z) > 1f) {
				prevXPos = transform.position.z;
			}
			
		}
		
		
	}
	
	void checkMove() {
		// Moving toward larger z faces left and toward smaller z faces right; the animation
		// changes only when the direction flips.
		if(prevXPos < transform.position.z && !faceLeft) {
			faceLeft = true;
			player.animation.CrossFade("jumpUpLeft", 0.2f);
		}
		else if(prevXPos > transform.position.z && faceLeft) {
			faceLeft = false;
			player.animation.CrossFade("jumpUpRight", 0.2f);
		}
	}
	
	
	void Jump(GameObject jumpBox) {
		if(!isGrounded)
		{
			return;
		}
		
		if(faceLeft)
		{
			// Queues a squat animation, then a rise animation, for the current facing.
			player.animation.CrossFadeQueued("jumpDownLeft");
			player.animation.CrossFadeQueued("jumpUpLeft");
		}
		else
		{
			player.animation.CrossFadeQueued("jumpDownRight");
			player.animation.CrossFadeQueued("jumpUpRight");
		}
		
		isFalling = false;
		isGrounded = false;

		
		isJumping = true;
		currJumpBox = jumpBox;

		
		// Launch settings come from the touched JumpBox; without one the defaults are velocity 45,
		// drag 5 and a one-off force of 450.
		if(currJumpBox.GetComponent<JumpBox>() != null) {
			rigidbody.velocity = new Vector3(0f, currJumpBox.GetComponent<JumpBox>().velocity, 0f);
			rigidbody.drag = currJumpBox.GetComponent<JumpBox>().drag;
			rigidbody.AddForce(new Vector3(0, currJumpBox.GetComponent<JumpBox>().force, 0), ForceMode.Force);	
		}
		else {
			rigidbody.velocity = new Vector3(0f, 45f, 0f);
			rigidbody.drag = 5f;
			rigidbody.AddForce(new Vector3(0, 450f, 0), ForceMode.Force);	
		}
		
		// Enemies bounced on are removed through GameControl.
		if(jumpBox.tag == "seagull" || jumpBox.tag == "seal" || jumpBox.tag == "snail" || jumpBox.tag == "ET") {
			soundFX.clip = enemySoundFX;
			soundFX.Play();
			GameControl.SP.removeEnemy(jumpBox.transform);
		}
		else if(jumpBox.tag == "spring")
		{
			soundFX.clip = springSoundFX;
			soundFX.Play();
			jumpBox.GetComponent<Spring>().playSpringAnim();
		}
		else if(jumpBox.tag == "coin")
		{
			soundFX.clip = coinSoundFX;
			soundFX.Play();
			GameControl.SP.addCoin();
			GameControl.SP.removeCoin(jumpBox.transform);
		}
		else if(jumpBox.tag == "fish")
		{
			soundFX.clip = fishSoundFX;
			soundFX.Play();
			GameControl.SP.addEnergy();
			GameControl.SP.removeFish(jumpBox.transform);	
		}
		else
		{
			soundFX.clip = jumpSoundFX;
			soundFX.Play();
		}
		
		// Breakable boxes break after they have launched the player.
		if(jumpBox.GetComponent<JumpBox>() != null && jumpBox.GetComponent<JumpBox>().isBreakable) {
			jumpBox.GetComponent<JumpBox>().Break();
		}
	}
	
	void FixedUpdate() {
		if(isJumping) {

			// prevYPos comes from the previous step. When height stops rising, fallYPos takes the
			// current y, so the check below is at once true and fall physics start in the same
			// step.
			if(prevYPos >= transform.position.y) {
				startFalling = true;
				fallYPos = transform.position.y;
			}
			
			if(startFalling) {
				if(fallYPos >= transform.position.y-1f) {

					isFalling = true;
					
					startFalling = false;
					
					isJumping = false;
					
					// currJumpBox may already be destroyed; in that case the fall defaults are
					// velocity -10, drag 0 and force -150.
					if(currJumpBox != null && currJumpBox.GetComponent<JumpBox>() != null) {
						rigidbody.velocity = new Vector3(0f, currJumpBox.GetComponent<JumpBox>().fallVelocity, 0f);
						rigidbody.drag = currJumpBox.GetComponent<JumpBox>().fallDrag;
						rigidbody.AddForce(new Vector3(0, currJumpBox.GetComponent<JumpBox>().fallForce, 0), ForceMode.Force);	
					}
					else {
						rigidbody.velocity = new Vector3(0f, -10f, 0f);
						rigidbody.drag = 0f;
						rigidbody.AddForce(new Vector3(0, -150f, 0), ForceMode.Force);	
					}
					
					if(GameControl.SP.currAttachToRocket) {
						GameControl.SP.detachRocket();
					}
				}
			}
		}
		prevYPos = transform.position.y;
	}
	
	public void died() {
		soundFX.clip = failSoundFX;
		soundFX.Play();
	}
	
	void OnCollisionEnter(Collision collider) {
		// Any collision counts as ground.
		isGrounded = true;
		
		if(collider.gameObject.tag == "moving")
		{
			Jump(collider.gameObject);
		}
		else if(collider.gameObject.tag == "spring")
		{
			Jump(collider.gameObject);
		}
	
	}
	
	void OnCollisionStay(Collision collider) {
		isGrounded = true;
		
		// Each call with a layer-8 contact lifts the player one unit.
		if(collider.gameObject.layer == 8) {
			transform.position = new Vector3(transform.position.x, transform.position.y+1f, transform.position.z);
		}
		
		// Only objects above the player hurt it, and nothing hurts while attached to the rocket. A
		// seagull, seal or ET ends the game; a snail slows the game instead.
		if(collider.transform.position.y > transform.position.y && !GameControl.SP.currAttachToRocket) {
			if(collider.gameObject.tag == "seagull" || collider.gameObject.tag == "seal" || collider.gameObject.tag == "ET") {
				died();
				GameControl.SP.destroyEnemy(collider.transform);
				GameControl.SP.GameOver();
			}
			else if(collider.gameObject.tag == "snail" && !GameControl.SP.currAttachToRocket) {
				GameControl.SP.destroyEnemy(collider.transform);
				GameControl.SP.slowDownGame();
			}
		}
		
		if(collider.gameObject.layer == 8)
		{
		
			if(collider.gameObject.tag == "fish")
			{
				if(!GameControl.SP.currAttachToRocket) {
					Jump(collider.gameObject);
				}
				else {
					GameControl.SP.addEnergy();
					GameControl.SP.removeFish(collider.transform);
				}
			}
			else if(collider.gameObject.tag == "coin")
			{
				// Coins are collected without a bounce once reachConvertRocket is true. Otherwise
				// the player bounces off them, or, while on the rocket, they give energy and are
				// removed.
				if(GameControl.SP.reachConvertRocket()) {
					GameControl.SP.addCoin();
					GameControl.SP.removeCoin(collider.transform);
				}
				else if(!GameControl.SP.currAttachToRocket) {
					Jump(collider.gameObject);
				}
				else {
					GameControl.SP.addEnergy();		
					GameControl.SP.removeCoin(collider.transform);
				}
			}
			
			else if(collider.gameObject.tag == "moving" || collider.gameObject.tag == "spring")
			{
				Jump(collider.gameObject);
			}
			else if(isFalling)
			{
				Jump(collider.gameObject);
				
			}
		}

	}
	
	/// <summary>
	/// Triggers get the same fish and coin handling as collisions, without the enemy or isFalling
	/// checks.
	/// </summary>
	void OnTriggerStay(Collider trigger) {
		isGrounded = true;
		
		if(trigger.gameObject.layer == 8) {
			transform.position = new Vector3(transform.position.x, transform.position.y+1f, transform.position.z);
		}
		
		if(trigger.tag == "fish")
		{
		if(!GameControl.SP.currAttachToRocket) {
				Jump(trigger.gameObject);
			}
			else {
				GameControl.SP.addEnergy();
				GameControl.SP.removeFish(trigger.transform);
			}
		}
		else if(trigger.tag == "coin")
		{
			if(GameControl.SP.reachConvertRocket()) {
				GameControl.SP.addCoin();
				GameControl.SP.removeCoin(trigger.transform);
			}
			else if(!GameControl.SP.currAttachToRocket) {
				Jump(trigger.gameObject);
			}
			else {
				GameControl.SP.addEnergy();		
				GameControl.SP.removeCoin(trigger.transform);
			}
		}
	}
	
	
}
