using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows mean frames per second over half-second windows, scaled by timeScale.
/// </summary>
public class FPSMeter : MonoBehaviour
{
    public Text txtFPSMeter;
    private float updateInterval = 0.5F;

    private float accum; // FPS accumulated over the interval
    private int frames; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Per-frame rate is summed, so e.g. frames of 0.02 and 0.01 seconds give (50+100)/2 = 75.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            txtFPSMeter.text = fps.ToString();
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
