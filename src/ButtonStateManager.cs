/*
 * Gives a UI element press feedback. Pointer down shrinks targetRect by scaleFactor, so 0.85 turns
 * scale 1 into 0.85. Pointer up plays the button sound, restores the scale and calls onClickUp
 * with upActionParameter. A radio button skips OnClickDown. When it is released within 20 pixels
 * of where it was pressed, it stays shrunk as the selected one, and its listed neighbours go back
 * to their own saved scales.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;

public class ButtonStateManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public RectTransform targetRect;
    public float scaleFactor = 0.85f;
    public bool playButtonSound = true;
    public UnityEvent OnClickDown;
    public bool returnOriginalScale = true;
    [NonSerialized]
    public Vector3 originalScale;

    public object upActionParameter;
    public Action<object> onClickUp;

    public bool radioButton;
    public List<ButtonStateManager> radioNeighbours = new List<ButtonStateManager>();
    Vector2 pointerDownPosition;
    float minPositionDistance = 20;

    void Awake()
    {
        if (targetRect == null &&
             GetComponent<RectTransform>() != null)
            targetRect = GetComponent<RectTransform>();

        // The scale is saved once here, so targetRect must be set or present by now. All later
        // presses scale relative to this value.
        originalScale = targetRect.localScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (targetRect == null) return;

        targetRect.localScale = originalScale * scaleFactor;

        if (radioButton)
        {
            pointerDownPosition = eventData.position;
        }
        else
        {
            if (OnClickDown != null)
                OnClickDown.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (targetRect == null) return;

        if (playButtonSound)
            AudioManager.PlaySound(Sounds.Button, 1);

        // A release that moved 20 pixels or more counts as a drag and takes the plain restore path
        // below.
        if (radioButton &&
            Vector2.Distance(eventData.position, pointerDownPosition) < minPositionDistance)
        {
            foreach (var neighbour in radioNeighbours)
            {
                neighbour.targetRect.localScale = neighbour.originalScale;
            }
        }
        else
        if (returnOriginalScale)
            targetRect.localScale = originalScale;

        if (onClickUp != null)
            onClickUp(upActionParameter);
    }
}
