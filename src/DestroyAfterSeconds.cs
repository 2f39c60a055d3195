/*
 * Schedules its own object's removal DestroySeconds after it wakes.
 */
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    public float DestroySeconds = 2f;

    private void Awake()
    {
        Destroy(gameObject, DestroySeconds);
    }
}
