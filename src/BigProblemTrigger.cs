/*
 * Plays the rabbit's enter sound or leave sound, chosen by isEnterBigProblem, the first time the
 * rabbit enters this trigger.
 */
using UnityEngine;

public class BigProblemTrigger : MonoBehaviour
{
    public bool isEnterBigProblem;
    public bool isLeavingBigProblem;
    private bool played = false;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "rabbit" && !played)
        {
            // played is never cleared, so each trigger plays its sound at most once.
            played = true;
            if(isEnterBigProblem)
            {
                GameObject.Find("rabbit").GetComponent<Player>().playEnterBigProblemSound();
            }
            else
            {
                GameObject.Find("rabbit").GetComponent<Player>().playLeaveBigProblemSound();
            }

        }
    }

}
