/*
 * Spawns one-shot particle effects for the rest of the game through the static Instance that Awake
 * sets. Each named effect method hands its prefab to playAt, which copies it at the given
 * position, plays the copy and destroys it two seconds later. The head elixir effect is different:
 * it is one system already in place that is only started and stopped.
 */
using UnityEngine;

public class ParticleEffectsHelper : MonoBehaviour {
	public static ParticleEffectsHelper Instance;

	public ParticleSystem breakingWoodPrefab;
	public ParticleSystem breakingBurnedWoodPrefab;
	public ParticleSystem breakingStonePrefab;
	public ParticleSystem breakingBurnedStonePrefab;
	public ParticleSystem breakingGlassPrefab;
	public ParticleSystem breakingCartonPrefab;
	public ParticleSystem breakingBurnedCartonPrefab;
	public ParticleSystem explosionPrefab;
	public ParticleSystem stoneDustPrefab;
	public ParticleSystem groundDustPrefab;

	public ParticleSystem headElixir;

	void Awake () {
		// A later helper's Awake replaces this one, and a call made before any Awake finds
		// Instance null.
		Instance = this;
	}

	public void BreakingWood (Vector3 position) {
		playAt(breakingWoodPrefab, position);
	}

	public void BreakingBurnedWood (Vector3 position) {
		playAt(breakingBurnedWoodPrefab, position);
	}

	public void BreakingStone (Vector3 position) {
		playAt(breakingStonePrefab, position);
	}

	public void BreakingBurnedStone (Vector3 position) {
		playAt(breakingBurnedStonePrefab, position);
	}

	public void BreakingGlass (Vector3 position) {
		playAt(breakingGlassPrefab, position);
	}

	public void BreakingCarton (Vector3 position) {
		playAt(breakingCartonPrefab, position);
	}

	public void BreakingBurnedCarton (Vector3 position) {
		playAt(breakingBurnedCartonPrefab, position);
	}

	public void Explosion (Vector3 position) {
		playAt(explosionPrefab, position);
	}

	public void jumpDown (Vector2 position, int kind) {
		// 0 is a landing on stone, any other kind on the ground.
		playAt(kind == 0 ? stoneDustPrefab : groundDustPrefab, new Vector3(position.x, position.y, 0f));
	}

	public void headElixirParticle (bool play) {
		if (!headElixir) return;
		if (play) {
			headElixir.Play();
		} else {
			headElixir.Stop();
		}
	}

	private void playAt (ParticleSystem prefab, Vector3 position) {
		// An unassigned prefab makes the effect a silent no-op.
		if (!prefab) return;
		ParticleSystem ps = Instantiate(prefab, position, Quaternion.identity);
		ps.Play();
		// The copy lives two seconds, whatever the effect's own length.
		Destroy(ps.gameObject, 2f);
	}
}
