/*
 * Moves a 2D platformer character through a CharacterController, reading horizontal and jump input
 * from the keyboard and from values posted in GameManager's player info. Each Update runs only
 * while GameManager.isPlaying is set. It buffers jump presses, smooths horizontal speed, applies
 * gravity, and starts a jump when grounded within the buffer window. It then carries the character
 * with an attached moving platform, calls Move and derives velocity from the real displacement.
 * Inverse gravity swaps ground for ceiling throughout, and GameManager flips gravity, jump height
 * and the movement flags from outside.
 */
using UnityEngine;
using Zenject;
using com.syderex.LightMemory;

namespace com.syderex.LightMemory {
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("2D Platformer/Controller2D")]
	
public class Controller2D : MonoBehaviour {
	/// <summary>
	/// Shared with the touch UI: Update reads and clears the posted direction and jump values, and
	/// the character freezes while its isPlaying is false.
	/// </summary>
	[Inject]
	private GameManager im_GameManager;
	
	[Inject]
	private SoundManager im_SoundManager;

	/// <summary>
	/// Its scale is set each Update to (-2,2,2) or (2,2,2) to face the move direction.
	/// </summary>
	public GameObject playerModel;
	public Transform spawnPoint;
	
	/// <summary>
	/// Holds movement tuning and runtime state; Awake replaces this object with a fresh instance,
	/// so serialized values are reset to these defaults except walkSpeed, which becomes 1.4.
	/// </summary>
	[System.Serializable]
	public class PlatformerControllerMovement{
		public float verticalSpeed;
		public float walkSpeed = 1.0f;
		public float runSpeed = 2.0f;
		public float inAirControlAcceleration = 1.2f;
		public float gravity = 20.0f;
		public float maxFallSpeed = 10.0f;
		public float speedSmoothing = 10.0f;
		public float rotationSmoothing = 10.0f;
		[System.NonSerialized]
		public float speed;
		[System.NonSerialized]
		public Vector3 direction = Vector3.zero;
		[System.NonSerialized]
		public bool isMoving = false;
		[System.NonSerialized]
		public CollisionFlags collisionFlags;
		[System.NonSerialized]
		public Vector3 velocity;
		[System.NonSerialized]
		public Vector3 inAirVelocity = Vector3.zero;
		[System.NonSerialized]
		public float hangTime;
		
		/// <summary>
		/// Toggled by GameManager.ChangePlayerGravity together with the sign of gravity and jump
		/// height; while set, the ceiling counts as ground.
		/// </summary>
		public bool isInverseGravity;
		public bool isInverseHorizontal;
		public bool isBigBody;
	}
	public PlatformerControllerMovement movement;
	
	[System.Serializable]
	public class PlatformerControllerJumping{
		public bool enabled = true;
		public float height = 2.5f;
		public float extraHeight = 0.0f;
		public float doubleJumpHeight = 2.1f;
		/// <summary>
		/// This is the minimum gap after the last jump started before ApplyJumping considers
		/// another.
		/// </summary>
		[System.NonSerialized]
		public float repeatTime = 0.04f;
		/// <summary>
		/// This is the buffer window: a press up to 0.15 s before touching ground still triggers
		/// the jump.
		/// </summary>
		[System.NonSerialized]
		public float timeout = 0.15f;
		/// <summary>
		/// Starts at -10 so no press is pending at startup; DidJump sets it back to -10 to use up
		/// the press.
		/// </summary>
		[System.NonSerialized]
		public float lastButtonTime = -10f;
		[System.NonSerialized]
		public bool jumping = false;
		[System.NonSerialized]
		public bool doubleJumping = false;
		[System.NonSerialized]
		public bool canDoubleJump;
		[System.NonSerialized]
		public float lastTime = -1f;
		[System.NonSerialized]
		public bool reachedApex;
		[System.NonSerialized]
		public float lastStartHeight;
	}
	public PlatformerControllerJumping jump;
	
	
	private CharacterController controller;
	/// <summary>
	/// This is the platform the character rides, set in OnControllerColliderHit. The two points
	/// below record where the character sat on it after the last Move, in local and world space.
	/// </summary>
	private Transform activePlatform;
	private Vector3 activeLocalPlatformPoint;
	private Vector3 activeGlobalPlatformPoint;
	private Vector3 lastPlatformVelocity = Vector3.zero;
	
	private bool areEmittersOn = false;
	private bool canJump;
	private float lastJumpTime;
	/// <summary>
	/// This offset is added per conveyor-belt hit, 0.01 units to the right by default;
	/// SetConveyorBeltMovingDistance sets its sign.
	/// </summary>
	private Vector3 conveyorBeltMovingDistance = new Vector3(0.01f,0,0);
	private float mLastMoveSoundAt;
	
	public bool canControl = true;
	public bool canMove = true;
	public Vector3 lastPosition;

	// Use this for initialization
	void Awake () {
		movement = new PlatformerControllerMovement();
		movement.walkSpeed = 1.4f;
		// Sets the facing before any input; it is kept until horizontal input arrives.
		movement.direction = transform.TransformDirection(Vector3.forward);
		controller = GetComponent< CharacterController >();
	}
	
	/// <summary>
	/// Computes movement.direction and the smoothed movement.speed from this frame's input.
	/// Keyboard input overrides the touch value, and direction changes only while moving, so the
	/// character keeps its last facing when input stops.
	/// </summary>
	void UpdateSmoothedMovementDirection () {
		float v = 0.0f;
		// The touch value is reset to 0 once read, so each posted direction drives one frame;
		// UITouchPadController posts it again every frame a pad is held.
		if ( canControl && im_GameManager.GetPlayerInfoDirection() != 0) {
			v = im_GameManager.GetPlayerInfoDirection();
			im_GameManager.SetPlayerInfoDirection(0);
		}
		
		// Keyboard input
		if (Input.GetAxisRaw("Horizontal") != 0) {
			v = Input.GetAxisRaw("Horizontal");
		}

		// Without control, input is dropped and the speed below eases toward 0 instead of stopping
		// at once.
		if (!canControl){
			v = 0;
									
			if (!IsJumping() && IsMoving() 
				){
			}
		} 
		
		// Is the player moving
		movement.isMoving = Mathf.Abs(v) > 0.0f;
		
		// Invert horizontal movement
		if (movement.isInverseHorizontal) {
			// Inversion comes after isMoving is set, so it flips the direction of travel without
			// changing whether the character moves.
			v = -v;
		}
		
		if (movement.isMoving) {
			movement.direction = new Vector3(v, 0, 0);
		}					
		
		// Sound
		if(IsGrounded() && movement.isMoving == true && (Time.time - mLastMoveSoundAt) > 0.5f)
		{
			// Plays the footstep sound at most every 0.5 s while grounded and moving.
			im_SoundManager.PlaySound(ESoundFX.sound_walk, false);
			mLastMoveSoundAt = Time.time;
		}
		
		// Smooth the speed based on the current target direction
		float curSmooth = movement.speedSmoothing * Time.deltaTime;
		
		// Choose target speed
		float targetSpeed = Mathf.Min (Mathf.Abs(v), 1.0f);							
		// Example: full input with walkSpeed 1.4 and runSpeed 2.0 gives 2.8, and 4.2 while
		// jumping.
		targetSpeed *= movement.walkSpeed;
		targetSpeed *= movement.runSpeed;
		
		if (IsJumping()) {
			targetSpeed *= 1.5f;
		}
		
		// Eases speed toward the target exponentially. With speedSmoothing 10 and a 0.02 s frame,
		// speed moves 20% of the way, so from 0 toward 2.8 it reaches 0.56 after one frame.
		movement.speed = Mathf.Lerp (movement.speed, targetSpeed, curSmooth);		

	}
	
	/// <summary>
	/// Pins z to 0 so CharacterController moves and collisions never push the character off the 2D
	/// plane.
	/// </summary>
	void FixedUpdate() {

		transform.position = new Vector3(transform.position.x,transform.position.y,0); 
	}

	
	/// <summary>
	/// Starts a jump only when every guard passes: control on, repeatTime elapsed since the last
	/// jump, not already jumping under normal gravity, and grounded. Under inverse gravity it also
	/// needs at least 1 s since the last jump. Then a buffered press within timeout is required.
	/// </summary>
	void ApplyJumping (){
		if (!canControl) {
			return;
		}
      
		if (jump.lastTime + jump.repeatTime > Time.time) {
			return;
		}
        
		if ((!movement.isInverseGravity && jump.jumping)){
			return;
		}
       
        if (!IsGrounded()) {
			return;
		}

		if ((movement.isInverseGravity && (Time.time < jump.lastTime + 1f)))
			{
				// Timeout or "occupied"
				return;
			}
		// Prevent jumping too fast after each other
		
		if (jump.enabled && Time.time < jump.lastButtonTime + jump.timeout) {
			
			im_SoundManager.PlaySound(ESoundFX.sound_jump, false);
			
			lastJumpTime = Time.time;
			// Sets the launch speed; DidJump, reached through SendMessage on this GameObject,
			// marks the jump as started and uses up the press.
			movement.verticalSpeed = CalculateJumpVerticalSpeed (jump.height);
			
			SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
		}
		

	}
	
	
	/// <summary>
	/// Integrates vertical speed; it is skipped while the level is not playing, so vertical speed
	/// is held rather than reset.
	/// </summary>
	void ApplyGravity ()
	{   
		if (!im_GameManager.isPlaying)
		{
			return;
		}
		// Apply gravity
		if(movement.isInverseGravity)
		{
			// The apex is where vertical speed stops heading away from the ground: at or above 0
			// here under inverse gravity, at or below 0 in the normal branch.
			if(jump.jumping && !jump.reachedApex && movement.verticalSpeed >= 0)
			{
				jump.reachedApex = true;
			}
		}
		else
		{
			if (jump.jumping && !jump.reachedApex && movement.verticalSpeed <= 0f)
					{
					jump.reachedApex = true;
					}
			}
			
			
		if(movement.isInverseGravity)
		{
			// Here gravity holds a negative value (ChangePlayerGravity negates it), so subtracting
			// it accelerates upward. Min caps that upward speed at maxFallSpeed. Example: gravity
			// -20 at dt 0.02 adds +0.4 per frame. The ceiling is the ground here (IsGrounded).
			if (IsGrounded())
			{
				movement.verticalSpeed = 0.0f;
				jump.canDoubleJump = false;
			}
			else
			{
				movement.verticalSpeed -= movement.gravity * Time.deltaTime;
			}
			
			movement.verticalSpeed = Mathf.Min(movement.verticalSpeed, movement.maxFallSpeed);
		}
		else
		{
			// Standing zeroes vertical speed so it does not keep building while on the floor.
			if (controller.isGrounded)
				{
					movement.verticalSpeed = 0.0f;
					jump.canDoubleJump = false;
				}
				else
				{
					movement.verticalSpeed -= movement.gravity * Time.deltaTime;
				}
			
			// Caps falling speed. Example: gravity 20 at 0.02 s per frame subtracts 0.4 per frame,
			// reaching the -10 cap after 25 airborne frames.
			movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);
		}
		
	}
	

	/// <summary>
	/// Derives launch speed for a height from v = sqrt(2hg): height 2.5 and gravity 20 give 10.
	/// </summary>
	float CalculateJumpVerticalSpeed (float targetJumpHeight)
	{
		// From the jump height and gravity we deduce the upwards speed for the character to reach at the apex.
		if(movement.isInverseGravity)
		{
			// ChangePlayerGravity negates both height and gravity, so the product stays positive,
			// e.g. 100, and the minus sign sends the jump downward, away from the ceiling.
			return -Mathf.Sqrt(2 * targetJumpHeight * movement.gravity);
		}
		else
		{
			return Mathf.Sqrt(2 * targetJumpHeight * movement.gravity);
		}
	}
	
	
	void DidJump () 
	{ 
		jump.jumping = true;
		jump.reachedApex = false;
		jump.lastTime = Time.time;
		jump.lastStartHeight = transform.position.y;
		// Resets the buffered press so ApplyJumping's timeout check fails until a new press is
		// recorded.
		jump.lastButtonTime = -10;
	}
	
	
	void UpdateEffects ()
	{
		bool emit = areEmittersOn;
		
		// Emitters run only while jumping with positive vertical speed; they are looked up and
		// toggled only when this state changes, not every frame.
		areEmittersOn = jump.jumping && movement.verticalSpeed > 0;
		if (emit != areEmittersOn)
		{
			ParticleEmitter[] emitters = gameObject.GetComponentsInChildren<ParticleEmitter>();
			for (int i = 0; i < emitters.Length; ++i)
			{
				emitters[i].emit = areEmittersOn;
			}
		}
	}
	
	/// <summary>
	/// Order within a frame matters: gravity runs before jumping, because for a grounded character
	/// ApplyGravity zeroes vertical speed and would cancel a jump speed set earlier in the same
	/// frame.
	/// </summary>
	void Update () {
		if (!im_GameManager.isPlaying) {return;}
		
		// Holding X calls ExchangePlayer every frame; its 1 s cooldown limits how often swaps
		// happen.
		if (canControl && Input.GetKey(KeyCode.X)) {
			im_GameManager.ExchangePlayer();
		}
		
	
		// Jump
		if(canControl)
		{
			// Records the press time instead of jumping at once; ApplyJumping acts on it while it
			// is within timeout.
			if (Input.GetButtonDown ("Jump")||Input.GetKeyDown(KeyCode.UpArrow)) {
			jump.lastButtonTime = Time.time;
			canJump = false;
			}
		}
		
		// A touch jump is posted as 1 and cleared here, so it buffers exactly one press.
		if (canControl && im_GameManager.GetPlayerInfoJump() == 1) {
			jump.lastButtonTime = Time.time;
			im_GameManager.SetPlayerInfoJump(0);
			canJump = false;
		}

		
		UpdateSmoothedMovementDirection();
			
		// Apply gravity
		// - extra power jump modifies gravity
		// - controlledDescent mode modifies gravity
		ApplyGravity ();
		
		// Apply jumping logic
		ApplyJumping ();
		
		
		// Moving platform support
		if (activePlatform != null && !IsJumping())
		{
			// Follows the platform by mapping last frame's platform-local point to world again and
			// adding the difference. Example: a platform that moved 0.1 right shifts the character
			// 0.1 and gives a platform velocity of 5 at 0.02 s per frame.
			var newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
			var moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
			transform.position = transform.position + moveDistance;
			lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Time.deltaTime;
		}
		else
		{
			lastPlatformVelocity = Vector3.zero;
		} 

		// Save lastPosition for velocity calculation.
		lastPosition = transform.position;
				
		// Calculate actual motion
		Vector3 currentMovementOffset = movement.direction * movement.speed + new Vector3(0, movement.verticalSpeed, 0) + movement.inAirVelocity; 
				
		// We always want the movement to be framerate independent.  Multiplying by Time.deltaTime does this.
		currentMovementOffset *= Time.deltaTime;
		
		// Move our character!
		movement.collisionFlags = controller.Move (currentMovementOffset);
		
		// Calculate the velocity based on the current and previous position.  
		// This means our velocity will only be the amount the character actually moved as a result of collisions.
		movement.velocity = (transform.position - lastPosition) / Time.deltaTime;

		// Moving platforms support
		if (activePlatform != null) 
		{
			// Recorded after Move so next frame's platform delta starts from where the character
			// actually ended.
			activeGlobalPlatformPoint = transform.position;
			activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
		}

		//Player Move Direction
		if(playerModel != null){
				// Facing follows the stored direction, which keeps its sign while idle, so the
				// model stays mirrored after moving left.
				if(movement.direction.x < 0){
					playerModel.transform.localScale = new Vector3(-2,2,2);
				}
			else{
					playerModel.transform.localScale = new Vector3(2,2,2);
				}
			}
		
		if (IsGrounded()) {
			movement.inAirVelocity = Vector3.zero;
			
			// On landing, the jump flags clear once, DidLand is broadcast, and direction is
			// rebuilt from horizontal motion. Since inAirVelocity was just zeroed, that motion is
			// direction times speed; a squared magnitude of 0.01 or less keeps the old direction.
			if (jump.jumping || jump.doubleJumping) {
				
				jump.jumping = false;
				jump.doubleJumping = false;
				jump.canDoubleJump = false;
				
				SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
				
				// Restore horizontal velocity
				Vector3 tempAirVelocity = movement.direction * movement.speed + movement.inAirVelocity;
				
				if (tempAirVelocity.sqrMagnitude > 0.01f) {
					movement.direction = tempAirVelocity.normalized;
				}
			}
		}		
		
		
	// Under inverse gravity this reset runs every frame, grounded or not, so in-air velocity never
	// builds up there.
	if (movement.isInverseGravity)
		{
			movement.inAirVelocity = Vector3.zero;
			// Restore horizontal velocity
			Vector3 tempAirVelocity = movement.direction * movement.speed + movement.inAirVelocity;
				
				if (tempAirVelocity.sqrMagnitude > 0.01f) {
					movement.direction = tempAirVelocity.normalized;
				}
		}
		
		
		
		UpdateEffects ();
		
	}

	/// <summary>
	/// Decides platform attachment from each collision during Move. Hits while moving upward are
	/// ignored, and an object not tagged MovingPlatform detaches the current platform.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit)
	{
			// Prevent Attaching when Jumping vs. Conveyor-Platform
	if (hit.moveDirection.y > 0.01f) 
		return;
		if (!hit.gameObject.CompareTag("MovingPlatform")) {
			activePlatform = null;
			return;
		}
		Debug.Log("Hit moving platform..." + hit.gameObject.name)   ;     
		
		// Prevent Attaching when colliding below the platform.
		if(hit.moveDirection.y < -0.9f && hit.normal.y > 0.9f ||
		hit.moveDirection.x < -0.5f && hit.normal.x > 0.5f ) 
		{
			// Attaches when landing on top (moving down onto an upward normal) or when pushing
			// left into a face pointing right.
			activePlatform = hit.collider.transform; 
		}
		
		// Check Conveyor Belt
		if (hit.gameObject.name == "ConveyorBelt")
		{
			// This is only reached for objects tagged MovingPlatform. Each such hit nudges the
			// character 0.01 units, so the belt carries it a little per collision.
			transform.position = transform.position + conveyorBeltMovingDistance;
		}
	}
	
	public void SetConveyorBeltMovingDistance(bool isRightDirection )
	{	
		conveyorBeltMovingDistance = isRightDirection? new Vector3(0.01f,0,0) : new Vector3(-0.01f,0,0);		
	}
	
	public float GetSpeed ()
	{
		return movement.speed;
	}
	
	public Vector3 GetVelocity ()
	{
		return movement.velocity;
	}
	
	public bool IsMoving ()
	{
		return movement.isMoving;
	}
	
	public bool IsJumping ()
	{
		return jump.jumping;
	}
	
	bool IsDoubleJumping ()
	{
		return jump.doubleJumping;
	}
	
	bool canDoubleJump (){
		return jump.canDoubleJump;
	}
	
	bool IsTouchingCeiling ()
	{
		// Reads flags from the last Move, so calls made in Update before Move see the previous
		// frame's collisions.
		return (movement.collisionFlags & CollisionFlags.Above) != 0;
	}
	
	Vector3 GetDirection ()
	{
		return movement.direction;
	}

	
	public Vector3 GetDirection2 ()
	{
		return movement.direction;
	}

	public float GetHangTime ()
	{
		return movement.hangTime;
	}
	
	void Reset ()
	{
		// Unity calls Reset when the component is added or reset in the editor; DoExchangePlayer
		// finds players by this Player tag.
		gameObject.tag = "Player";
	}
	

	public void SetControllable (bool controllable)
	{
		canControl = controllable;
	}
	
	/// <summary>
	/// Under inverted gravity the player stands against the ceiling, so touching it counts.
	/// </summary>
	public bool IsGrounded(){
		
		return movement.isInverseGravity ? IsTouchingCeiling() : controller.isGrounded;
	}
}

}
