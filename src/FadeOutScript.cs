/*
 * Fades an Image's alpha out over time seconds in physics steps, then holds it at 0 and can
 * destroy the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOutScript : MonoBehaviour
{
    public bool destroyAfter;
    public float time;
    public bool startOnAwake;

    float fadeTimer;
    float fadeStep;
    float endValue;
    public Image imageComponent;
    Color tempColor;
    bool isFading;

    void Awake()
    {
        if (startOnAwake)
        {
            gameObject.SetActive(true);
            StartFadeOut();
        }
    }

    public void StartFadeOut()
    {
        gameObject.SetActive(true);
        // The step removes a full alpha of 1 across the run. For example, fixedDeltaTime 0.02 and
        // time 1 give -0.02 per step over 50 steps. A starting alpha below 1 therefore reaches 0
        // early.
        fadeStep = -(Time.fixedDeltaTime / time);
        imageComponent.enabled = true;
        fadeTimer = time;
        endValue = 0;
        isFading = true;
    }

    void FixedUpdate()
    {
        if (!isFading)
            return;

        fadeTimer -= Time.fixedDeltaTime;

        tempColor = imageComponent.color;
        tempColor.a += fadeStep;
        imageComponent.color = tempColor;

        // At the end the alpha is set to the end value and the fade stops.
        if (fadeTimer <= 0)
        {
            isFading = false;
            tempColor = imageComponent.color;
            tempColor.a = endValue;
            imageComponent.color = tempColor;

            if (destroyAfter)
            {
                Destroy(gameObject);
            }
        }
    }
}
