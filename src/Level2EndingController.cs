/*
 * One-shot ending cutscene for level 2. On the player's first entry it spawns a temporary camera
 * at cameraStartingPos aimed at this trigger, freezes and stops the player and hides the main
 * camera. The temporary camera drifts 40 units forward over 12 seconds, and after 3 seconds two
 * subtitle lines and this object's audio start. When the drift completes, DestroyCam restores the
 * main camera and player control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level2EndingController : MonoBehaviour
{
    private bool alreadyPlayed = false;
    private GameObject cam;
    private GameObject player;
    private GameObject mainCam;
    /// <summary>
    /// World position of the temporary camera; its facing comes from LookAt, so only the position
    /// is configured.
    /// </summary>
    public Vector3 cameraStartingPos;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.CompareTag("Player") && !alreadyPlayed)
        {
            // Set before anything else so re-entering during the cutscene does not spawn a second
            // camera.
            alreadyPlayed = true;
            cam = new GameObject("Temporary Camera");
            cam.transform.position = cameraStartingPos;
            cam.AddComponent<Camera>();
            cam.transform.LookAt(transform);
            player = GameObject.FindWithTag("Player");
            player.GetComponent<PlayerController>().movable = false;
            mainCam = GameObject.FindWithTag("MainCamera");
            mainCam.GetComponent<Camera>().enabled = false;

            // The target lies along the camera's facing after LookAt, so the camera glides toward
            // this trigger.
            Vector3 newPos = cam.transform.position + cam.transform.forward * 40;
            // Both velocities are zeroed because setting movable to false only blocks new input
            // forces, not existing momentum.
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
            player.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            LeanTween.move(cam, newPos, 12f).setEaseInOutQuad().setOnComplete(DestroyCam);
            StartCoroutine(SendSubtitles());
        }
    }

    private void DestroyCam()
    {
        mainCam.GetComponent<Camera>().enabled = true;
        player.GetComponent<PlayerController>().movable = true;
        Destroy(cam);
    }
    
    IEnumerator SendSubtitles()
    {
        // Subtitles start 3 seconds into the 12-second camera move and run independently of it.
        yield return new WaitForSeconds(3f);
        var subGen = GameObject.FindWithTag("Subtitle").GetComponent<SubtitleGenerator>();
        SubtitleGenerator.Subtitle[] subs = 
        {new SubtitleGenerator.Subtitle("What are those stupid soldiers doing here?", 3), 
         new SubtitleGenerator.Subtitle("They are all scheduled for Wednesday's military parade!", 4)};
        GetComponent<AudioSource>().Play();
        subGen.Display(subs);
    }
}
