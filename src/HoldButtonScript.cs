/*
 * Fires OnClick once the pointer has been held for holdTime seconds. A press starts a coroutine
 * that counts down once per frame end. A release stops that loop, hides the tooltip and passes the
 * release on to a ButtonStateManager on the same object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class HoldButtonScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float holdTime = 1;
    public UnityEvent OnClick;
    ButtonStateManager stateManager;
    bool isPointerDown;
    float timer;

    public GameObject tooltip;

    void Start()
    {
        stateManager = GetComponent<ButtonStateManager>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPointerDown = true;
        timer = holdTime;
        StartCoroutine(HoldHandler());

        if (tooltip != null)
        {
            tooltip.SetActive(true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        timer = 0;

        if (tooltip != null)
        {
            tooltip.SetActive(false);
        }

        if (stateManager != null)
            stateManager.OnPointerUp(null);
    }

    IEnumerator HoldHandler()
    {
        while (isPointerDown)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                OnClick.Invoke();
                // This reuses the release path, which clears isPointerDown so the loop exits and
                // OnClick fires only once per hold.
                OnPointerUp(null);
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
