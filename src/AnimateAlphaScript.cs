/*
 * Fades this object's CanvasGroup alpha in a straight line between 0 and 1 over duration seconds.
 * PlayForward and PlayReverse record the start time and the direction. Update turns the elapsed
 * time into a factor and writes it to the alpha. Start must run first, because it caches the group
 * or adds one that blocks no input.
 */
using UnityEngine;

public class AnimateAlphaScript : MonoBehaviour
{
    const int ShowingDirection = 1;
    const int HidingDirection = -1;

    public float startValue;
    public float endValue;
    public float duration;

    [HideInInspector]
    public float animatedFactor;
    CanvasGroup canvasGroup;
    bool isPlaying;
    float startTime;
    int direction;
    float startFactor;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.ignoreParentGroups = false;
        }
        isPlaying = false;
        animatedFactor = 0;
        direction = ShowingDirection;
    }

    public void PlayForward()
    {
        startTime = Time.time;
        direction = ShowingDirection;
        startFactor = 0;
        isPlaying = true;
    }

    public void PlayReverse()
    {
        startTime = Time.time;
        direction = HidingDirection;
        // A reverse run always starts from fully shown, whatever the current alpha is.
        startFactor = 1;
        isPlaying = true;
    }

    [ContextMenu("Toggle")]
    public void Toggle()
    {
        // This only acts when the fade is at rest at one end; a call while the factor is between 0
        // and 1 does nothing.
        if (animatedFactor <= 0)
        {
            PlayForward();
        }
        else if (animatedFactor >= 1)
        {
            PlayReverse();
        }
    }

    void Update()
    {
        if (isPlaying)
        {
            float elapsed = Time.time - startTime;
            float factor = elapsed / duration;
            // Example: with duration 2 and a reverse run, 0.5 s elapsed gives 1 + 0.25 * -1 =
            // 0.75.
            animatedFactor = startFactor + factor * direction;

            // The factor is left just past the end, for example 1.02, and that is how Toggle sees
            // the run as finished.
            if (animatedFactor > 1)
            {
                canvasGroup.alpha = 1;
                isPlaying = false;
                return;
            }
            else if (animatedFactor < 0)
            {
                canvasGroup.alpha = 0;
                isPlaying = false;
                return;
            }
            canvasGroup.alpha = animatedFactor;
        }
    }

}
