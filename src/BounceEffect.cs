using UnityEngine;

/// <summary>
/// Nudges the object up by 0.04 over time_step seconds, back down, then restores the position and
/// removes itself.
/// </summary>
public class BounceEffect : MonoBehaviour
{
    private float time_step = 0.1f;
    /// <summary>
    /// Final destination position
    /// </summary>
    private Vector3 destination_position = new Vector3(0.04f, 0.04f, 0.04f);
    private double total_time;
    /// <summary>
    /// States. 0 -> Grow/ 1 -> Shrink/ 2 -> Complete
    /// </summary>
    private byte status = 0;
    /// <summary>
    /// original position of game object
    /// </summary>
    Vector3 original_position;

    void Start()
    {
        // Only y is animated.
        original_position = gameObject.transform.position;
        destination_position += original_position;
    }

    void Update()
    {
        if (status == 0)
        {//Smotthly grows using linear interpolation
            gameObject.transform.position = new Vector3(original_position.x, Mathf.Lerp(original_position.y, destination_position.y,
                (float)(total_time / time_step)), gameObject.transform.position.z);
            // Lerp clamps t to 1, so the last frame of each phase lands on its target before the
            // phase changes.
            if (total_time / time_step >= 1)
            {
                total_time = 0;
                status++;
            }

        }
        else if (status == 1)
        {//Smotthly shrinks
            gameObject.transform.position = new Vector3(original_position.x, Mathf.Lerp(destination_position.y, original_position.y,
                (float)(total_time / time_step)), gameObject.transform.position.z);
            if (total_time / time_step >= 1)
            {
                total_time = 0;
                status++;
            }

        }
        else
        {//Destroy Script and reset the position.
            gameObject.transform.position = original_position;
            Destroy(this);
        }
        total_time += Time.deltaTime;
    }

}
