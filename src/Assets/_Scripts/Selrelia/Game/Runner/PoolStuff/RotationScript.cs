/*
 * Spins its object about the world up axis at 180 degrees per second.
 */
using UnityEngine;

public class RotationScript:MonoBehaviour
{
    private Transform cachedTransform;

    void Start()
    {
        cachedTransform = transform;
    }

    void Update()
    {
        cachedTransform.eulerAngles += Vector3.up * 180 * Time.deltaTime;
    }
}
