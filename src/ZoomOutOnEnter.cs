/*
 * Tells the main camera to zoom out by 8 whenever the player enters this trigger, on every entry.
 */
using UnityEngine;

public class ZoomOutOnEnter : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.CompareTag("Player"))
        {
            CameraController cam = GameObject.FindWithTag("MainCamera").GetComponent<CameraController>();
            cam.ZoomOut(8f);
        }
    }
}
