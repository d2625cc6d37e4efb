/*
 * Draggable glass block whose mass follows its scale and which breaks after enough hits. It swaps
 * to cracked sprites, and on breaking plays a sound, an optional particle effect and removes
 * itself.
 */
using UnityEngine;

public class Glass : IDraggable
{
	public Sprite spriteBrokenglassDestLevel1;
	public Sprite spriteBrokenglassDestLevel2;
	public bool enableParticle;
	public AudioClip breakingGlassSound;

	private float initialMass;
	const float massMultiplier = 5f;

	
	float destructionLevel = 3f;

	//dified on create Default scale == glass3 == 1
	// glass1 == 0.7
	// glass2 == 0.5
	public float defaultScale = 1;

	
	// Use this for initialization
	void Start ()
	{
		// Runs the IDraggable setup first, which finds the rabbit and the editor objects.
		base.Start ();
		initialMass = GetComponent<Rigidbody2D>().mass; 
	}
	
	//1.0 standard size
	//coefficent 2.0 = double size
	//state x mass = 1 * 2.0 = 2
	//if glass object tiny 0.3f => inital mass 1 * (0.3/1) = 0.3
	
	// Update is called once per frame
	void Update ()
	{

		// Recomputed every frame, so scaling in the editor takes effect. Example: initial mass 1,
		// scale 0.3 and defaultScale 1 give 1 × 0.3 × 5 / 1 = 1.5. Any result under 1 is raised to
		// 1.
		GetComponent<Rigidbody2D>().mass= initialMass  * (transform.localScale.x * massMultiplier / defaultScale);   

		if( GetComponent<Rigidbody2D>().mass < 1 ) {
			GetComponent<Rigidbody2D>().mass = 1;                
		}
		
		// From 3, a fast glass hit takes 1, wood or a special structure 0.8 and a fast stone 3.
		// The rabbit or a glassSmasher takes 3 at any speed, so it breaks the glass at once.
		if (destructionLevel <= 2) {
			
			gameObject.GetComponent<SpriteRenderer> ().sprite = spriteBrokenglassDestLevel2;
		}
		if (destructionLevel <= 1) {
			
			gameObject.GetComponent<SpriteRenderer> ().sprite = spriteBrokenglassDestLevel1;
		}
	
		if (destructionLevel <= 0) {
			
			new AudioManager().Play2DClipAtPoint(breakingGlassSound);
			if(enableParticle) ParticleEffectsHelper.Instance.BreakingGlass(gameObject.transform.position);
			
			Destroy (gameObject, 0);
		}
	}
	
	void stopPhysicsIfNotVisible ()
	{
		var viewPos = Camera.main.WorldToViewportPoint(transform.position);
		
		// Only the right and top edges are tested, with a 10% margin beyond the viewport.
		var outOfCamera = (viewPos.x > 1.1f || viewPos.y > 1.1f);
		
		
		
		if (outOfCamera) {
			GetComponent<Rigidbody2D>().Sleep ();
			GetComponent<Rigidbody2D>().isKinematic = true;
			GetComponent<Rigidbody2D>().fixedAngle = true;
		}
		else{
			
			GetComponent<Rigidbody2D>().isKinematic = false;
			GetComponent<Rigidbody2D>().fixedAngle = false;
		}
		
		
		
	}
	
	void OnCollisionEnter2D (Collision2D other)
	{
		if (other.gameObject.tag=="glass") {
			if(other.relativeVelocity.magnitude > 5 ) {
				destructionLevel--;}                                
		}
		
		if (other.gameObject.tag=="wood" || other.gameObject.tag=="specialStructure") {
			
			if(other.relativeVelocity.magnitude > 5) {     
				destructionLevel -= 0.8f;
			}
			
		}
		
		if (other.gameObject.name == "rabbit" || other.gameObject.tag=="glassSmasher") {       
			destructionLevel -= 3;
		}
		
		if (other.gameObject.tag=="stone") {
			if(other.relativeVelocity.magnitude > 5) {            
				destructionLevel -= 3f;	
			}	
		}   
	}
}
