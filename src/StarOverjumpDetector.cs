/*
 * Sends the Player back to a star it has jumped past. Update scans the armed stars in starsToCheck
 * and disarms any the player is overshooting. If no jump-back is pending and that star has retries
 * left, it locks finishedJump and calls jumpBackIfStarMissed. didFinishJump starts two timers:
 * after 0.5 s the last star is re-armed, its counter drops and the lock lifts; after 2.5 s, stars
 * left of the player, or right of it when unlocked, are re-armed.
 */
using UnityEngine;
using System.Collections;

public class StarOverjumpDetector : MonoBehaviour {
	private GameObject[] stars;
	private GameObject[] starsToCheck;
	private Player rabbit;
	/// <summary>
	/// Each star index allows 3 jump-backs; reCheckLastOverjumpedStar decrements it.
	/// </summary>
	private int[] overjumpCounter = new int[3] { 3, 3, 3 };
	private int idxLastOverjumpedStar = -1;
	private bool finishedJump = true;
	
	void Start () {
		rabbit = GetComponent<Player>();
		starsToCheck = GameObject.FindGameObjectsWithTag("star");
		stars = GameObject.FindGameObjectsWithTag("star");
	}
	
	void Update () {
		for(int i=0; i<starsToCheck.Length; i++) {
			if(starsToCheck[i] && isInOverjumpRegion(starsToCheck[i].transform.position)) {
				starsToCheck[i] = null;
				if(overjumpCounter[i] > 0 && finishedJump) {
					finishedJump = false;
					idxLastOverjumpedStar = i;
					rabbit.jumpBackIfStarMissed(stars[i]);
				}
			}
		}
	}
	
	IEnumerator getStarsToCheck() {
		yield return new WaitForSeconds(2.5f);
		
		for(int i=0; i<stars.Length; i++) {
			if(stars[i]) {
				if(isLefttFromStar(stars[i].transform.position) || (finishedJump && isRightFromStar(stars[i].transform.position))) {
					starsToCheck[i] = stars[i];
				}
			}
		}
	}
	
	IEnumerator reCheckLastOverjumpedStar() {
		yield return new WaitForSeconds(0.5f);
		if(idxLastOverjumpedStar >= 0) {
			finishedJump = true;
			overjumpCounter[idxLastOverjumpedStar]--;
			starsToCheck[idxLastOverjumpedStar] = stars[idxLastOverjumpedStar];
			idxLastOverjumpedStar = -1;
		}
	}
	
	public void didFinishJump() {
		StartCoroutine(reCheckLastOverjumpedStar());
		StartCoroutine(getStarsToCheck());
	}
	
	public bool isInOverjumpRegion(Vector3 starPosition) {
		if(!isRightFromStar(starPosition)) return false;
		
		float heightDifference = transform.position.y - starPosition.y;
		// Measured from 8 units left of the player: player x 25 and star x 10 give 17, right of
		// the star, distance 7, inside the 2.5 to 12 band.
		float distanceToStar = Mathf.Abs(transform.position.x-8 - starPosition.x);
		
		if(heightDifference < 10 && heightDifference > -5 && distanceToStar > 2.5f && distanceToStar <= 12) {
			return true;
		}
		return false;
	}
	
	bool isLefttFromStar(Vector3 starPosition) {
		return transform.position.x-8 < starPosition.x-2;
	}
	
	bool isRightFromStar(Vector3 starPosition) {
		return transform.position.x-8 > starPosition.x;
	}
}
