using UnityEngine;

public class GroundHitDectector : MonoBehaviour
{
	void Start ()
	{
		// The particle renderer stays hidden until the first jump, so nothing shows at level
		// start.
		GetComponent<ParticleSystem> ().GetComponent<Renderer>().enabled = false;
	}
	
	void Update ()
	{

	}

	//to prevent bunny collision make objects colliders triggers => use below collision methonds
	void OnTriggerEnter2D (Collider2D other)
	{
		//allowed to pass trough items rabbit is not allowed to land
		if (other.name == "bigProblemTrigger" || other.tag == "star" || other.tag == "magicball" || other.name == "letterTrigger" || other.name 
						== "GroundHitDectector") {
						
						return;
		}
		
		// The rabbit is looked up on every callback rather than cached.
		Player rabbit = GameObject.Find ("rabbit").GetComponent<Player> ();
		
		rabbit.groundHit (other);
	}
	
	//to prevent bunny collision make objects colliders triggers => use below collision methonds
	void OnTriggerStay2D (Collider2D other)
	{
		
		//allowed to pass trough items rabbit is not allowed to land
		if (other.name == "bigProblemTrigger" || other.tag == "star" || other.tag == "magicball" || other.name == "letterTrigger" || other.name 
						== "GroundHitDectector") {
						
						return;
		}
		//presist collition
		Player rabbit = GameObject.Find ("rabbit").GetComponent<Player> ();
		
		rabbit.groundHit (other);
	}
	
	void OnTriggerExit2D (Collider2D other)
	{
		//allowed to pass trough items rabbit is not allowed to land
		if (other.name == "bigProblemTrigger" || other.tag == "star" || other.tag == "magicball" || other.name == "letterTrigger" || other.name 
						== "GroundHitDectector") {
						
						return;
		}
		
		Player rabbit = GameObject.Find ("rabbit").GetComponent<Player> ();
		
		// Leaving any landable trigger clears the ground state, even if another ground trigger
		// still overlaps.
		rabbit.resetGroundHit ();
	}

	public void showJumpParticle ()
	{
		// Stop before Play restarts the burst even if it is already running.
		GetComponent<ParticleSystem> ().GetComponent<Renderer>().enabled = true;
		
		GetComponent<ParticleSystem> ().Stop ();
		GetComponent<ParticleSystem> ().Play ();
	}
}
