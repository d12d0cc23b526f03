/*
 * Intro cutscene camera for level 2. On start it blocks pausing, marks a cutscene as playing and
 * listens for the GameManager's "skip" event. It then eases into position and, on arrival, plays
 * its audio, queues three subtitle lines and starts an 11-second timer. Either the timer or a skip
 * calls EndIntro, which returns control and the view to the player and destroys this camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Level2CameraController : MonoBehaviour
{
    private GameObject player;
    private GameObject mainCam;
    private GameManager gameManager;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        GameManager.pausable = false;
        gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        gameManager.SetCutscenePlaying(true);
        gameManager.gameEvent.AddListener(OnSkipped);

        // Moves to a local offset over one second; SendSubtitle runs only after the tween
        // completes.
        LeanTween.moveLocal(gameObject, new Vector3(0f, 2.8f, 3.4f), 1f).setEaseOutSine().setOnComplete(SendSubtitle);
    }

    void SendSubtitle()
    {
        GetComponent<AudioSource>().Play();
        SubtitleGenerator controller = GameObject.FindWithTag("Subtitle").GetComponent<SubtitleGenerator>();
        SubtitleGenerator.Subtitle[] subs = 
        {new SubtitleGenerator.Subtitle("Something is wrong, Dear Leader! It is terrible!", 3), 
         new SubtitleGenerator.Subtitle("Your army of robot soldiers has gone crazy! Some evil force must have taken control over them.", 4), 
         new SubtitleGenerator.Subtitle("It is advised to only approach them with the highest of caution!", 3)};
        controller.Display(subs);
        // The timer starts only after the subtitles are queued, so without a skip the intro lasts
        // about one second of movement plus 11 seconds.
        StartCoroutine(OnSubsFinished());
    }

    public void OnSkipped(string eventName)
    {
        if(eventName.Equals("skip"))
        {
            EndIntro();
        }
    }

    IEnumerator OnSubsFinished()
    {
        yield return new WaitForSeconds(11f);
        EndIntro();
    }

    /// <summary>
    /// The main camera is looked up here rather than in Start, so it only has to exist by the time
    /// the intro ends.
    /// </summary>
    private void EndIntro()
    {
        mainCam = GameObject.FindWithTag("MainCamera");
        player.GetComponent<PlayerController>().movable = true;
        mainCam.GetComponent<Camera>().enabled = true;
        mainCam.GetComponent<CameraController>().allowRelativeCam = true;
        mainCam.GetComponent<CameraController>().followPlayer = true;
        GameManager.pausable = true;
        // This camera is switched off before its object is destroyed, and the destruction also
        // stops the pending timer coroutine.
        GetComponent<Camera>().enabled = false;
        gameManager.SetCutscenePlaying(false);
        Destroy(gameObject);
    }
}
