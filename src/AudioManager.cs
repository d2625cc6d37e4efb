using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public void Play2DClipAtPoint(AudioClip clip)
    {
        GameObject tempGO = new GameObject("TempAudio"); // create the temp object
        AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
        aSource.clip = clip; // define the clip

        // Volume follows the AudioSource on the object named "rabbit" when one exists, so one-shot
        // sounds track that source's level; otherwise full volume.
        if(GameObject.Find("rabbit"))
        {
            aSource.volume = GameObject.Find("rabbit").GetComponent<AudioSource>().volume;
        }
        else
        {
            aSource.volume = 1;
        }

        // A spatialBlend of 0 plays the clip fully 2D, so the camera position does not change its
        // loudness.
        aSource.spatialBlend = 0;
        aSource.Play(); // start the sound
        // The temporary object removes itself once the clip has had time to finish.
        Destroy(tempGO, clip.length); // destroy object after clip duration
    }
}
