using UnityEngine;

/// <summary>
/// One side of AI_Navigation.borderColliders: tells the AI while its trigger touches something and
/// when it is left.
/// </summary>
public class AI_BorderCollider : MonoBehaviour
{
    public BorderCollision side;
    public AI_Navigation aiNavigation;

    void OnTriggerStay2D(Collider2D other)
    {
        aiNavigation.BorderCollision(side, other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        aiNavigation.ExitCollision();
    }
}
