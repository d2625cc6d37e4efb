/*
 * When the rabbit enters this trigger, plays its die emotion with argument 1 and sets
 * hasReachedChasm. Both are undone when the rabbit leaves.
 */
using UnityEngine;

public class ChasmTrigger : MonoBehaviour
{

    Player rabbit;
    private bool animationPlayed;

    // Start is called before the first frame update
    void Start()
    {
        rabbit = GameObject.Find("rabbit").GetComponent<Player>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "rabbit" && !animationPlayed)
        {
            animationPlayed = true;
            rabbit.emotions.die(1);
            rabbit.hasReachedChasm = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Clearing animationPlayed here lets the die emotion play again if the rabbit re-enters.
        if (other.name == "rabbit")
        {
            rabbit.hasReachedChasm = false;
            animationPlayed = false;
        }
    }

}
