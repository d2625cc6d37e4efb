using UnityEngine;

/// <summary>
/// Kills the "rabbit" character on contact, running the death reaction and game-over screen at most
/// once per instance.
/// </summary>
public class DeadTrigger : MonoBehaviour
{
    // Reference to the rabbit object to access its properties
    Player rabbit;
    private bool animationPlayed;

    /// <summary>
    /// Retrieve the "rabbit" game object from the scene and get the
    /// Player component.
    /// </summary>
    void Start()
    {
        rabbit = GameObject.Find("rabbit").GetComponent<Player>();
        animationPlayed = false;
    }

    /// <summary>
    /// This method is called when another collider hits the game
    /// object this script is attached to. If it is the rabbit, the rabbit
    /// dies and the game over screen is shown.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "rabbit")
        {
            // Set on every touch, even after the goal, so isDead is raised before the goal check
            // below.
            rabbit.isDead = true;
            if (!rabbit.hasReachedGoal && !animationPlayed)
            {
                rabbit.emotions.die(0);
                // Guards against repeat deaths when the rabbit re-enters the trigger.
                animationPlayed = true;
                Animator gameOverScreenAnimator = GameObject.Find("GameOverCanvas").GetComponent<Animator>();
                gameOverScreenAnimator.SetTrigger("gameOver");
                // Only the HUD child named by goctrlName is hidden, so other overlays keep their
                // state.
                Canvas HUDcurrentCanvas = GameObject.Find("HUDCanvas/" + rabbit.goctrlName).GetComponent<Canvas>();
                HUDcurrentCanvas.enabled = false;
            }
        }
    }
}
