using UnityEngine;
using UnityEngine.UI; // Required when using UI elements.

/// <summary>
/// Pulses an image between its colour and 60% of its alpha, each half taking TimeToFade seconds.
/// </summary>
public class GlowingImage : MonoBehaviour
{

    Image myImage; // Cache
    public float TimeToFade = 0.5f; // The time to fade between Faded and Colour

    float timeCount = 0;

    bool fadeIn;

    Color originalColor, alphaColor; // Original color, alpha color (used for pulsing)

    void Awake()
    {
        myImage = GetComponent<Image>();
        originalColor = myImage.color;
        alphaColor = new Color(originalColor.r, originalColor.g, originalColor.b, originalColor.a * 0.6f);
    }

    void Update()
    {
        if (myImage != null)
        {
            if (fadeIn) // Pulse logic
            {
                // fadeIn starts false, so the first half goes from the faded colour to the
                // original.
                myImage.color = Color.Lerp(originalColor, alphaColor, (timeCount / TimeToFade));
            }
            else
            {
                myImage.color = Color.Lerp(alphaColor, originalColor, (timeCount / TimeToFade));
            }

            // Up date our timer.
            timeCount += Time.deltaTime;

            // Make sure our pulse is in sync.
            if (timeCount >= TimeToFade)
            {
                fadeIn = !fadeIn;
                timeCount = 0;
            }
        }
    }

    public void forceStop()
    {
        if (myImage != null)
        {
            myImage.color = originalColor;
            // Clearing the cached image stops Update and OnDestroy from touching it again.
            myImage = null;
        }
    }

    void OnDestroy()
    {
        if (myImage != null)
            myImage.color = originalColor;
    }
}
