/*
 * Once the player enters this trigger, the main camera's relative mode is allowed and this
 * component disables itself.
 */
using UnityEngine;

public class ActivateFreeCamera : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.CompareTag("Player"))
        {
            GameObject.FindWithTag("MainCamera").GetComponent<CameraController>().allowRelativeCam = true;
            enabled = false;
        }
    }
}
