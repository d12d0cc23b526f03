/*
 * Spins this object about the world-aligned Y axis at rotationSpeed degrees per second, turning
 * the other way unless clockwise is set.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float rotationSpeed = 1.0f;
    public bool clockwise;

    void Update()
    {
        transform.Rotate(new Vector3(0, clockwise ? rotationSpeed : rotationSpeed * -1, 0) * Time.deltaTime);
    }
}
