/*
 * Keeps the main camera on the rabbit during play and widens the orthographic size once the game
 * starts. Start looks up the rabbit and picks the maximum zoom, either from the rabbit's obstacle
 * length or a fixed value (17 in world 0). Start also seeds the start times and endpoints used by
 * the timed SmoothStep tweens. Each Update places the camera on the rabbit with a horizontal
 * offset that depends on the control side, then lets changeOrthoSize override the height and size.
 * The remaining methods and coroutines move or zoom the camera in small steps toward obstacles
 * that lie above the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    Player rabbit;
    private Vector3 lastDistance = Vector3.zero;
    /// <summary>
    /// Upper bound for the zoom tween. Start may replace it with the rabbit's obstacle length plus
    /// 5, or with 17.
    /// </summary>
    private float MAXORTHOSIZE = 15f;

    private float cameraStartPos;
    private float cameraBasePos;
    private float cameraPos;
    private bool cameraPosStartSet;

    float moveYStartTime;
    float moveYCamPosStart;
    float moveYCamPosEnd;
    float moveYLastRabbitPos;
    float moveDuration;

    float orthoStartTime;
    float orthoSizeStart;
    float orthoSizeEnd;
    float orthoDuration;
    float orthoMinSize;
    
    
    void Start()
    {
        float orthoStart = 0;

        rabbit = GameObject.Find("rabbit").GetComponent<Player>();

        if(rabbit.ZOOMOUTANDFUNSTUFF)
        {
            orthoStart = 5;
            // In this branch the camera's size is left unchanged here, and the tweens start from 5
            // instead.
            MAXORTHOSIZE = rabbit.obstacleNearByLength.y + 5;

        }
        else
        {

            if (GameObject.Find("levelGoal") && GameObject.Find("levelGoal").GetComponent<LevelGoal>().currentWorld == 0)
            {
                MAXORTHOSIZE = 17f;
            }

            orthoStart = MAXORTHOSIZE;

            Camera.main.orthographicSize = orthoStart;
        }
        
        

        // Base height used by moveYDirection whenever the rabbit is below y = 4.
        cameraStartPos = rabbit.transform.position.y - 3;

        moveYStartTime = Time.time;
        moveYCamPosStart = cameraStartPos;
        moveYCamPosEnd = moveYCamPosStart;
        moveYLastRabbitPos = Mathf.Ceil(rabbit.transform.position.y);
        moveDuration = 1.5f;

        orthoStartTime = Time.time;
        orthoSizeStart = orthoStart;
        orthoSizeEnd = orthoStart;
        orthoMinSize = orthoStart;
        orthoDuration = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Leaves the camera untouched whenever the rabbit is missing, the level editor is active,
        // or the editor physics run flag is set.
        if (rabbit == null || rabbit.isLevelEditorMode || (!rabbit.isLevelEditorMode && rabbit.isLevelEditorRunPHY == true))
        {
            return;
        }

        if (rabbit.hasReachedGoal == false && rabbit.isDead == false)
        {
            Vector3 cam = Camera.main.transform.position;
            Vector3 v = rabbit.transform.position;

            // The horizontal offset depends on the stored "GameControlSide" preference (default
            // 1): +1 unit for side 1, −6 units otherwise.
            if(PlayerPrefs.GetInt("GameControlSide",1) == 1)
            {
                v.x = v.x + 1;
            }
            else
            {
                v.x = v.x - 6;
            }

            v.y = v.y - 0.5f; //keep some distance
            v.z = cam.z;

            Camera.main.transform.position = v;

            // Before the game starts, orthoStartTime is kept at the current time, so the 15-second
            // zoom tween begins exactly when isGameStart turns true.
            if (rabbit.isGameStart)
            {
                changeOrthoSize();
            }
            else
            {
                orthoStartTime = Time.time;
            }

            // Keeps 95 percent of the current size, never below 5. Example: size 15 gives 14.25;
            // size 5 stays at 5.
            orthoMinSize = Mathf.Max(5, Camera.main.orthographicSize - (Camera.main.orthographicSize/100) * 5);
        }
        
    }

    void moveYDirection()
    {
        Vector3 cam = Camera.main.transform.position;
        Vector3 newPos;

        Vector3 camPos = Camera.main.transform.position;
        float y = rabbit.transform.position.y;

        // The base height only moves when the rabbit's rounded-up y lands on a new multiple of 4.
        // At y = 7.3, Ceil gives 8, so the base becomes 3.3, once per such step.
        if (Mathf.Approximately(Mathf.Ceil(y) % 4, 0) && !Mathf.Approximately(moveYLastRabbitPos, Mathf.Ceil(y)))
        {
            cameraBasePos = y - 4;
            moveYLastRabbitPos = Mathf.Ceil(y);
        }

        if (rabbit.transform.position.y < 4)
        {
            cameraBasePos = cameraStartPos;
        }

        // A new vertical tween is only planned once the camera has reached the previous end point.
        // Until then the current tween keeps running.
        if (Mathf.Approximately(cam.y, moveYCamPosEnd))
        {
            moveYStartTime = Time.time;
            moveYCamPosStart = cam.y;

            moveYCamPosEnd = (Camera.main.orthographicSize - 5f) + cameraBasePos + 1.5f;
            moveDuration = 1.5f;

            newPos = Camera.main.WorldToViewportPoint(rabbit.transform.position);
            // If the rabbit is outside the view vertically, or falling faster than 8, the camera
            // targets the rabbit's own height. A fast fall uses a 0.3-second catch-up.
            if (newPos.y >= 1f || newPos.y < 0f || (rabbit.GetComponent<Rigidbody2D>().velocity.y < -8f))
            {
                moveYCamPosEnd = rabbit.transform.position.y;

                if (rabbit.GetComponent<Rigidbody2D>().velocity.y < -8f)
                {
                    moveDuration = 0.3f;
                }
                else
                {
                    moveDuration = 1f;
                }
            }

        }

        // Mathf.SmoothStep clamps its fraction to 0..1, so after moveDuration the camera rests at
        // moveYCamPosEnd.
        camPos = new Vector3(cam.x, Mathf.SmoothStep(moveYCamPosStart, moveYCamPosEnd, (Time.time - moveYStartTime) / moveDuration), cam.z);
        Camera.main.transform.position = camPos;
    }

    void changeOrthoSize()
    {
        cameraPos = rabbit.transform.position.y - 0.5f;
        cameraPosStartSet = true;

        orthoSizeEnd = MAXORTHOSIZE;
        orthoDuration = 15;
        // Example: start size 5 and MAXORTHOSIZE 15 give 10 after 7.5 seconds (fraction 0.5) and
        // 15 from 15 seconds on.
        float newSize = Mathf.SmoothStep(orthoSizeStart, orthoSizeEnd, (Time.time - orthoStartTime) / orthoDuration);

        Camera.main.orthographicSize = newSize;

        // Replaces the height Update just set. Over the same 15 seconds the camera rises from 0.5
        // below the rabbit to 4.5 above it.
        float y = Mathf.SmoothStep(cameraPos, cameraPos + 5f, (Time.time - orthoStartTime) / orthoDuration);
        Vector3 cam = Camera.main.transform.position;
        cam.y = y;
        Camera.main.transform.position = cam;

    }

    void zoomInRabbitAtStart()
    {
        //zoom in to rabbit at the start of the game
        Vector3 v = Camera.main.transform.position;

        float y = v.y, x = v.x;
        // Each call moves by fixed 0.1 steps, with no time scaling, until the size falls below 3,
        // y reaches 1.7 and x reaches −2.3.
        if(Camera.main.orthographicSize >= 3)
        {
            Camera.main.orthographicSize = Camera.main.orthographicSize - 0.1f;
        }

        if(v.y > 1.7)
        {
            y = v.y - 0.1f;
        }
        if( v.x > -2.3)
        {
            x = v.x - 0.1f;
        }

        v.y = y;
        v.x = x;

        Camera.main.transform.position = v;
    }

    Vector3 getPosOfObstacleWithFarthestDistance(Vector3[] obstaclesPos)
    {
        Vector3 newPos;
        Vector3 resultPos = Vector3.zero;
        float y = float.NegativeInfinity;

        // Only positions above the top of the viewport count, and the highest of these wins. If
        // there are none, or the array is empty, the result is Vector3.zero.
        foreach (Vector3 pos in obstaclesPos)
        {
            newPos = Camera.main.WorldToViewportPoint(pos);
            if (newPos.y > 1f && pos.y > y)
            {
                y = pos.y;
                resultPos = pos;
            }
        }
        return resultPos;
    }

    public void zoomOutToAllUnseenObstacles(Vector3[] obstaclesPos)
    {
        lastDistance = getPosOfObstacleWithFarthestDistance(obstaclesPos);
    }

    IEnumerator zoomOutToAllUnseenObstaclesRoutine(Vector3 distance)
    {
        Vector3 camPos = Vector3.zero;
        Vector3 newPos = Camera.main.WorldToViewportPoint(distance);
        // Raises the camera and its size by the same small step each frame. It stops when the
        // target enters the view or the size reaches 10.
        while (newPos.y > 1f && Camera.main.orthographicSize < 10)
        {
            float diff = Time.deltaTime * 0.1f;
            camPos = Camera.main.transform.position;
            camPos.y += diff;
            Camera.main.orthographicSize += diff;
            Camera.main.transform.position = camPos;
            newPos = Camera.main.WorldToViewportPoint(distance);

            yield return null;
        }

        yield return null;
    }

    IEnumerator zoomInToNormalRoutine()
    {
        Vector3 camPos = Vector3.zero;

        while(Camera.main.orthographicSize > 5f)
        {
            float diff = Time.deltaTime * 0.06f;
            Camera.main.orthographicSize -= diff;
            Vector3 newPos = Camera.main.WorldToViewportPoint(lastDistance);

            // If shrinking pushes the stored obstacle above the view while it is within 15 units
            // horizontally, the last step is undone and zooming in stops.
            if (newPos.y >= 1f)
            {
                if (Mathf.Abs(lastDistance.x - Camera.main.transform.position.x) < 15f)
                {
                    Camera.main.orthographicSize += diff;
                    camPos = Camera.main.transform.position;
                    Camera.main.transform.position = camPos;
                    break;
                }
            }

            yield return null;
        }

        yield return null;
    }
}
