/*
 * Picks a random sound entry or start clip for callers. Each getter indexes one array with
 * Random.Range(0, Length), whose int form excludes the upper bound, so every entry is equally
 * likely.
 */
using UnityEngine;

[System.Serializable]
public class RandomSoundStruct {
	public string animationName;
	public AudioClip[] sounds;
}

public class RandomFunEngine : MonoBehaviour {
	public RandomSoundStruct[] randomSounds;
	public RandomSoundStruct[] touchSounds;
	public RandomSoundStruct[] touchAtForceStopSounds;
	public AudioClip[] startSoundClips;

	public RandomSoundStruct getSound () {
		return pick(randomSounds);
	}

	public RandomSoundStruct getTouchSound () {
		return pick(touchSounds);
	}

	public RandomSoundStruct getTouchAtForceStopSound () {
		return pick(touchAtForceStopSounds);
	}

	public AudioClip getStartSoundClip () {
		return startSoundClips[UnityEngine.Random.Range(0, startSoundClips.Length)];
	}

	private RandomSoundStruct pick (RandomSoundStruct[] group) {
		// An empty array throws, since Range(0, 0) gives 0.
		return group[UnityEngine.Random.Range(0, group.Length)];
	}
}
