/*
 * Raises this object by moveHeight over duration seconds when StartAnimation is called. With
 * useCinematicCamera set, it also shows the lift from a temporary camera at cameraStartingPos that
 * creeps 3 units forward, keeping the player frozen and the main camera off until that camera's
 * tween completes.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
    public float moveHeight = 4.0f;
    public float duration = 5f;
    public bool useCinematicCamera = true;
    public Vector3 cameraStartingPos;

    private GameObject cam;
    private GameObject mainCam;
    private GameObject player;

    public void StartAnimation()
    {
        // The target height is taken from the current position, so each call raises the object a
        // further moveHeight.
        LeanTween.moveY(gameObject, transform.position.y + moveHeight, duration).setEaseInQuint();


        if(useCinematicCamera)
        {
            cam = new GameObject("Temporary Camera");
            cam.transform.position = cameraStartingPos;
            cam.AddComponent<Camera>();
            cam.transform.LookAt(transform);
            player = GameObject.FindWithTag("Player");
            player.GetComponent<PlayerController>().movable = false;
            mainCam = GameObject.FindWithTag("MainCamera");
            mainCam.GetComponent<Camera>().enabled = false;

            Vector3 newPos = cam.transform.position + cam.transform.forward * 3;

            // This camera tween shares the lift's duration, so control returns when the lift ends.
            LeanTween.move(cam, newPos, duration).setEaseOutQuad().setOnComplete(DestroyCam);
        }
    }

    private void DestroyCam()
    {
        mainCam.GetComponent<Camera>().enabled = true;
        player.GetComponent<PlayerController>().movable = true;
        Destroy(cam);
    }
}
