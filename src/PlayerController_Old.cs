/*
 * Moves a 2D character through its Rigidbody2D from keyboard input: A and D set horizontal
 * velocity and mirror the sprite, W or Space push upward while grounded, and entering a Spikes
 * trigger reloads the Game scene.
 */
using UnityEngine;

public class PlayerController_Old : BaseObjBehaviour {
    public float speedForce = 50f;
    public Vector2 jumpVector;
    public bool isGrounded;
    public Transform grounder;
    public float radiuss;
    public LayerMask groundLayer;
   
    private Rigidbody2D mRigidbody2D;
	private Transform mTransform;

	// Use this for initialization
	void Start () {
		mRigidbody2D = GetComponent<Rigidbody2D>();
		mTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKey(KeyCode.A)) {
				mRigidbody2D.velocity = new Vector2(-speedForce, mRigidbody2D.velocity.y);
				mTransform.localScale = new Vector3(-1f, 1f, 1f);
		} else if (Input.GetKey(KeyCode.D)) {
				mRigidbody2D.velocity = new Vector2(speedForce, mRigidbody2D.velocity.y);
				mTransform.localScale = new Vector3(1f, 1f, 1f);
		} else {
				mRigidbody2D.velocity = new Vector2(0, mRigidbody2D.velocity.y);
		}
		
		
		// Grounded means a circle of radius radiuss at grounder overlaps groundLayer; OnDrawGizmos
		// draws that same circle in the editor.
		isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radiuss, groundLayer);
		
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.Space)) {
			if (isGrounded) {
				// Force mode adds jumpVector on every grounded frame the key is held, so the push
				// builds until the probe leaves the ground.
				mRigidbody2D.AddForce(jumpVector , ForceMode2D.Force);
			}
		}
		
	}
	
		
		void OnTriggerEnter2D(Collider2D other){
			
			if(other.CompareTag("Spikes")){
				 Debug.Log("Dead");
				 Application.LoadLevel("Game");
			}
			
			


		}

	
	void OnDrawGizmos(){
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(grounder.transform.position, radiuss);
		
	}
}
