/*
 * Both collision and trigger contacts go to collect, which acts once and only for a Player named
 * "rabbit" outside level editor mode. This object's name picks the effect, the player announces it
 * and gains the powerup, and the powerup is destroyed.
 */
using UnityEngine;

/// <summary>
/// powerup_poo, powerup_elixir and powerup_magicBall; the rabbit collects each once on touch.
/// </summary>
public class Powerup : IDraggable {
	private bool isCollected = false;

	void Start () {
		base.Start();
	}

	void OnCollisionEnter2D (Collision2D other) {
		collect(other.gameObject);
	}

	void OnTriggerEnter2D (Collider2D other) {
		collect(other.gameObject);
	}

	private void collect (GameObject other) {
		if (isCollected || other.name != "rabbit") return;

		Player player = other.GetComponent<Player>();
		if (player == null || player.isLevelEditorMode) return;

		if (gameObject.name.Contains("powerup_poo")) {
			player.sayCollectingElemenText(2);
			player.ActivatePowerUpJumpHigher(true);
		} else if (gameObject.name.Contains("powerup_elixir")) {
			player.sayCollectingElemenText(1);
			player.ActivatePowerUpWallCracker(true);
		} else if (gameObject.name.Contains("powerup_magicBall")) {
			player.sayCollectingElemenText(0);
			player.ActivatePowerUpBomb();
		} else {
			// An unrecognised name leaves isCollected false and the object in place.
			return;
		}

		isCollected = true;
		Destroy(gameObject);
	}
}
