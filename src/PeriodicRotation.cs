/*
 * Turns the object about Z by speed degrees each physics step until about degrees have been
 * turned, then snaps it back to startAngle.
 */
using UnityEngine;

public class PeriodicRotation : MonoBehaviour
{

    public float degrees;
    float angleSoFar;
    public float speed;
    public float startAngle;

    bool isRotating;

    public void StartRotation()
    {
        isRotating = true;
    }

    public void StopRotation()
    {
        isRotating = false;
        angleSoFar = 0;
        transform.localRotation = Quaternion.Euler(0, 0, startAngle);
    }

    void FixedUpdate()
    {
        if (isRotating)
        {
            // The check runs before the angle is added, so one step overshoots: degrees 90 and
            // speed 10 give ten steps, 100 degrees in all, before the reset.
            if (angleSoFar <= degrees)
            {
                transform.Rotate(0, 0, speed);
                angleSoFar += Mathf.Abs(speed);
            }
            else
            {
                isRotating = false;
                angleSoFar = 0;
                transform.localRotation = Quaternion.Euler(0, 0, startAngle);
            }
        }
    }
}
