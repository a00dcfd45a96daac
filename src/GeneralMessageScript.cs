/*
 * Shows a floating text that rises up to a tenth of the screen height, fades over the last 66% of
 * the given time, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralMessageScript : MonoBehaviour
{
    public RectTransform rectTransform;
    public Text textComponent;


    float moveStep = 0.7f;
    Color textColor;
    float fadeStep = 1;
    bool isMoving = false;
    float timeFadeStart;
    float time;
    float stopDistance;
    float distance;

    public void ShowMessage(string text, float position_y, float time)
    {
        textComponent.text = text;

        rectTransform.offsetMin = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;

        stopDistance = Screen.height / 10f;
        timeFadeStart = time * 0.66f;
        this.time = time;

        // The per-frame decrement assumes about 45 frames per second. With time 3, fading starts
        // at 1.98 s left, and each frame removes 1 / (1.98 * 45), about 0.011 alpha.
        fadeStep = 1 / (timeFadeStart * 45);

        isMoving = true;
    }

    void Update()
    {
        if (!isMoving)
            return;

        // The rise stops once distance reaches stopDistance, while the countdown and the fade go
        // on.
        if (distance < stopDistance)
        {
            transform.Translate(0, moveStep * Time.deltaTime, 0);
            distance += moveStep * Time.deltaTime;
        }

        time -= Time.deltaTime;

        if (time < timeFadeStart)
        {
            textColor = textComponent.color;
            textColor.a -= fadeStep;
            textComponent.color = textColor;
        }

        if (time <= 0)
        {
            Destroy(gameObject);
        }
    }
}
