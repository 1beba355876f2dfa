/*
 * Runs the player each frame: it reads InputController, smooths horizontal input, picks walk or
 * run speed, and applies jumping, gravity and any raft carry. It then moves the
 * CharacterController, handles aiming and bolt shots, and turns the model toward its heading.
 * ApplyJumping runs before ApplyGravity, and both feed moveDirection before Move. Trigger
 * callbacks load raft speed and direction from PlatformController, and getters expose the state
 * that PlayerAnimation polls.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
	public int walkSpeed = 8;
	private int runSpeed = 15;
	private float runAfter = 1;
	private float jumpHeight = 8;
	private float extraJumpHeight = 16;
	private int gravity = 60;
	private int inputSmooth = 1;
	private float shootRepeat = 0.5f;
	public bool lastLevel;

	private CharacterController controller;
	private InputController inputController;
	private GameObject bolt;
	private GameObject activeBolt;
	private PlatformController platformController;
	private PlayerStats playerStats;
	private PlayerPause playerPause;

	private AudioClip jumpSound;
	private AudioClip shootSound;
	private AudioClip shootEmptySound;
	private AudioClip gotHitSound;
	private float effect;

	// $$ INPUT $$

	// the movement direction
	private float inputXRaw;
	private float inputX;
	// shooting the bolt
	private bool inputShoot;
	// the jump key
	private bool inputJump;
	// go to home menu
	private bool inputHome;
	// the platform
	private float smooth;
	private float inputPlatform;
	private float platformSpeed;


	// $$ Jump & Fall & Player status $$

	public bool killed = false;

	// $$ Movement $$

	// run after x
	private bool isRunning;
	private float lastInput;
	private bool hitInput;
	private float lastAction;
	
	// shooting
	private float lastShoot;

	// the movement
	private float moveSpeed;
	private Vector3 moveDirection;
	private float movePosition;
	private float realMoveSpeed;
	private float moveTime;
	private int targetAngle;
	private float currentAngle;

	// aiming
	private bool aiming;
	private Quaternion boltAngle;

	private float lastAim;
	private float firstAim;

	// jump & fall
	private bool grounded = false;
	private bool jumping = false;
	private bool reachedApex = false;
	private bool canJumpAgain = false;
	private bool didLand = false;
	private float lastJump;

	// on platforms
	private bool onPlatform;

	// shooting
	private Vector3 boltPos;
	private int boltDir;

	private ParticleSystem parsys_boost;
	private ParticleSystem parsys_cloud;

	public virtual void Awake () {
		controller = (CharacterController)transform.GetComponent(typeof(CharacterController));
		inputController = (InputController)transform.GetComponent(typeof(InputController));
		playerStats = (PlayerStats)transform.GetComponent(typeof(PlayerStats));
		playerPause = (PlayerPause)transform.GetComponent(typeof(PlayerPause));

		jumpSound = (AudioClip)Resources.Load("audio/jump");
		shootSound = (AudioClip)Resources.Load("audio/shoot");
		gotHitSound = (AudioClip)Resources.Load("audio/gotHit");
		shootEmptySound = (AudioClip)Resources.Load("audio/shootEmpty");
		
		bolt = (GameObject)Resources.Load("items/bolt", typeof(GameObject));
		effect = PlayerPrefs.GetFloat("effect", 1);
		
		// This is integer division, so with inputSmooth 1 it gives 15, the lerp rate toward the
		// raw input.
		smooth = 15 / inputSmooth;

		parsys_boost = (ParticleSystem)transform.FindChild("parsys_boost").GetComponent(typeof(ParticleSystem));
	}

	// Use this for initialization
	public virtual void Start () {
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Check ground
		grounded = controller.isGrounded;
		
		// Setup inputs
		inputXRaw = inputController.GetOutputX();
		inputJump = inputController.GetOutputJump();
		inputShoot = inputController.GetOutputShoot();
		inputHome = inputController.GetOutputHome();

		// reset input when player killed
		if(killed) inputXRaw = 0;
		
		// smooth movement
		if(inputXRaw == -1) {
			// A reversal first eases toward 0.4 at rate 8 and only turns toward -1 once inputX is
			// at most 0.5. The right branch mirrors this.
			if(inputX > 0.5f) inputX = Mathf.Lerp(inputX, 0.4f, 8 * Time.deltaTime);
			else inputX = Mathf.Lerp(inputX, inputXRaw, smooth * Time.deltaTime);
		}
		else if(inputXRaw == 0) inputX = Mathf.Lerp(inputX, 0, smooth * Time.deltaTime);
		else if(inputXRaw == 1) {
			if(inputX < -0.5f) inputX = Mathf.Lerp(inputX, -0.4f, 8 * Time.deltaTime);
			else inputX = Mathf.Lerp(inputX, inputXRaw, smooth * Time.deltaTime);
		}

		// Pause--
		if(inputHome) {
			playerPause.enabled = true;
			inputController.SetHome();
		}


		// check input and movement
		if(inputXRaw != 0) {
			// lastInput marks when the current press began. For runAfter seconds the speed is
			// walkSpeed, and after that it climbs toward runSpeed at 10 per second, so 8 to 15
			// takes 0.7 s.
			lastAction = Time.time;
			if(!hitInput) lastInput = Time.time;
			hitInput = true;
			
			// Aiming, or holding shoot within the last second, freezes horizontal movement and
			// jumping, while inputXRaw still carries the aim direction.
			if(aiming || lastAim > Time.time) {
				inputX = 0;
				inputJump = false;
			}
			
			if(lastInput + runAfter >= Time.time) {
				moveSpeed = walkSpeed;
			}
			else if(!isRunning) {
				moveSpeed = Mathf.MoveTowards(moveSpeed, runSpeed, Time.deltaTime * 10);
			}
		}
		else {
			hitInput = false;
			isRunning = false;
		}




		// Player is on the ground
		if(grounded) {
			
			// Reset jumping
			if(!inputJump) canJumpAgain = true;
			// canJumpAgain resets only once jump reads false, so holding the key gives a single
			// jump. didLand is true for just the first grounded frame after a jump.
			didLand = false;
			if(jumping) {
				didLand = true;
				jumping = false;
			}
			
			// Grounded frames zero the vertical speed, and gravity then adds a small downward step
			// before Move.
			moveDirection = new Vector3(inputX * moveSpeed, 0, 0);
		}
		else {
			// Player in the air
			moveDirection.x = inputX * moveSpeed;
		}


		moveDirection.x += 0.001f;
		
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		
		
		// Player & damage gravity
		ApplyJumping();
		ApplyGravity();
		
		// platform handling
		if(platformSpeed != 0) {
			// Adds the raft's travel sign (1, -1 or 0) times its speed to the horizontal velocity.
			// OnTriggerExit zeroes platformSpeed, which stops the carry.
			moveDirection.x += inputPlatform * platformSpeed;
		}
		
		
		// Put the command together
		controller.Move(moveDirection * Time.deltaTime);
		
		
		// handle shooting
		ApplyShooting();
		
		
		// Cooldown for animations
		if(moveTime < Time.time) {
			// Every 0.2 s, realMoveSpeed becomes the x distance actually moved since the last
			// sample.
			realMoveSpeed = (transform.position.x - movePosition);
			movePosition = transform.position.x;
			moveTime = Time.time + 0.2f;
		}


		// rotation of avatar
		if(killed) return;

		// The yaw targets are 270 for left, 90 for right, 0 when aiming left on the last level,
		// and 180 after one second without horizontal input.
		if(inputX < -0.1f || (aiming && inputXRaw == -1))
		{
			if(lastLevel && aiming) targetAngle = 0;
			else targetAngle = 270;
		}
		else if(inputX > 0.1f || (aiming && inputXRaw == 1))
			targetAngle = 90;
		else if(lastAction + 1 < Time.time)
			targetAngle = 180;
		
		currentAngle = Mathf.Lerp(currentAngle, targetAngle, 5 * Time.deltaTime);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, currentAngle, transform.eulerAngles.z);
	}




	public virtual void ApplyGravity () {
		// gravity
		moveDirection.y -= gravity * Time.deltaTime;
		
		reachedApex = moveDirection.y < 0 && !grounded && jumping;
	}



	public virtual void ApplyJumping () {

		// doublejump check & set jump height
		if(jumping && inputJump && lastJump + 0.2f > Time.time) {
			
			// If jump still reads true within 0.2 s of take-off, vertical speed is overwritten
			// with 16 instead of 8.
			moveDirection.y = extraJumpHeight;
		}
		else if(!jumping && inputJump && canJumpAgain) {
			
			lastJump = Time.time;

			moveDirection.y = jumpHeight;
			jumping = true;
			canJumpAgain = false;
			
			transform.audio.PlayOneShot(jumpSound, effect);
		}
	}

	/// <summary>
	/// Coroutine that raises walk, run and current speed by 10 for one second with the boost
	/// particles on, then subtracts the 10 from each.
	/// </summary>
	public virtual IEnumerator Boost () {

		parsys_boost.enableEmission = true;
		walkSpeed += 10;
		runSpeed += 10;
		moveSpeed += 10;
		
		yield return new WaitForSeconds(1);
		
		moveSpeed -= 10;
		walkSpeed -= 10;
		runSpeed -= 10;
		parsys_boost.enableEmission = false;
	}

	public virtual void ApplyShooting () {

		// Holding shoot on the ground sets aiming. firstAim is fixed one second after aiming
		// began, while lastAim moves with each held frame.
		if(inputShoot && grounded) {
			lastAim = Time.time + 1;
			if(!aiming) firstAim = Time.time + 1;
			aiming = true;
		}


		// shooting
		if(!inputShoot) {
			// A shot fires when shoot is released, only if the player is grounded, has aimed for
			// over a second and holds a direction.
			if(aiming && grounded && firstAim < Time.time && inputXRaw != 0) {
				if(playerStats.GetBolts() <= 0) {
					Debug.Log("asdfsdf");
					transform.audio.PlayOneShot(shootEmptySound, effect);
				}
				else {
					// Right fires along +x. Left on the last level uses a z offset of 2 and
					// direction 0.
					if(inputXRaw > 0) {
						boltAngle.eulerAngles = new Vector3(0, 0, -90);
						boltPos = new Vector3(2, 2.5f, 0);
						boltDir = 1;
					}
					else if(inputXRaw < 0 && lastLevel) {
						boltAngle.eulerAngles = new Vector3(90, 0, 0);
						boltPos = new Vector3(0.5f, 2.5f, 2);
						boltDir = 0;
					}
					else if(inputXRaw < 0) {
						boltAngle.eulerAngles = new Vector3(0, 0, 90);
						boltPos = new Vector3(-2, 2.5f, 0);
						boltDir = -1;
					}
					
					activeBolt = (GameObject)Instantiate(bolt, transform.position + boltPos, boltAngle);
					((BoltController)activeBolt.GetComponent(typeof(BoltController))).Direction(boltDir);
					
					transform.audio.PlayOneShot(shootSound, effect);
					playerStats.BoltUsed();
				}
			}
			
			aiming = false;
		}
	}

	public virtual void Killed (bool status) {
		killed = status;
	}

	public virtual void Hit () {
		Debug.Log("got hit");
		
		Instantiate(Resources.Load("items/parsys_cloud"), transform.position, Quaternion.identity);
		
		transform.audio.PlayOneShot(gotHitSound, effect);
		// Resetting lastInput drops a held run back to walkSpeed for runAfter seconds.
		lastInput = Time.time;
	}


	public virtual void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "raft") {
			// Caches the raft's controller and speed on entry. OnTriggerStay then polls its
			// direction while the player overlaps it.
			platformController = (PlatformController)col.gameObject.GetComponent(typeof(PlatformController));
			platformSpeed = platformController.GetSpeed();
		}
	}

	public virtual void OnTriggerStay (Collider col) {
		if (col.gameObject.tag == "raft") {
			inputPlatform = platformController.GetOutput();
		}
	}

	public virtual void OnTriggerExit (Collider col) {
		if (col.gameObject.tag == "raft") {
			platformSpeed = 0;
		}
	}



	// some getters
	public virtual float GetSpeed () {
		return inputX * moveSpeed;
	}

	public virtual float GetRealSpeed () {
		return realMoveSpeed;
	}

	public virtual bool GetApex () {
		return reachedApex;
	}

	public virtual bool GetJumping () {
		return jumping;
	}

	public virtual bool GetLand () {
		return didLand;
	}

	public virtual float GetAiming () {
		// While aiming, returns the raw horizontal input; otherwise returns AIM_HOME, which
		// PlayerAnimation compares against.
		return aiming ? inputXRaw : PlayerAnimation.AIM_HOME;
	}
}
