/*
 * Turns off the Animator and puts this object and every active RectTransform under it back to zero
 * offsets, no rotation and unit scale. Any disabled Image on them is enabled again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationResetUI : MonoBehaviour
{
    void ResetAfterAnimation()
    {
        GetComponent<Animator>().enabled = false;

        foreach (RectTransform child in gameObject.GetComponentsInChildren<RectTransform>())
        {
            child.offsetMax = Vector2.zero;
            child.offsetMin = Vector2.zero;
            child.rotation = Quaternion.identity;
            child.localScale = Vector3.one;

            Image img = child.GetComponent<Image>();

            if (img != null && img.enabled == false)
                img.enabled = true;
        }
    }
}
