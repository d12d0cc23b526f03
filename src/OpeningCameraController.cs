/*
 * Opening cutscene camera. It pulls back 10 units over 38 seconds while pausing is blocked, and a
 * "skip" event cancels the move, stops the intro video and jumps to the same finish. On finish,
 * the main camera and its music are enabled and the player can move. The cutscene flag stays set
 * and this object lives on until LateUpdate sees the player reach z ≤ -2. At that point the main
 * camera is locked to following with a fixed 30° pitch, and this object destroys itself.
 */
using UnityEngine;
using UnityEngine.Video;

public class OpeningCameraController : MonoBehaviour
{
    private GameManager gameManager;
    /// <summary>
    /// Id of the pull-back tween, kept so a skip can cancel exactly that tween.
    /// </summary>
    private int tween;

    private Transform player;
    private bool watchPlayer;
    private GameObject mainCam;
    public VideoPlayer video;

    void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Transform>();
        // Target point 10 units behind the camera's current facing.
        Vector3 endPos = transform.position - transform.forward * 10;

        GameManager.pausable = false;

        tween = LeanTween.move(gameObject, endPos, 38f).setOnComplete(OnIntroFinished).id;

        gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        gameManager.SetCutscenePlaying(true);
        gameManager.gameEvent.AddListener(OnSkipped);
    }

    void LateUpdate()
    {
        if(watchPlayer)
        {
            // The handoff waits for the player to reach z ≤ -2, so before that the main camera
            // keeps whatever follow settings it already has.
            if(player.position.z <= -2)
            {   
                // End the roulette
                CameraController playerCam = mainCam.GetComponent<CameraController>();
                playerCam.followPlayer = true;
                playerCam.relativeCam = false;
                playerCam.allowRelativeCam = false;
                // Pitched 30° down with no yaw, matching the fixed non-relative view.
                mainCam.transform.rotation = Quaternion.Euler(30f,0f,0f);
                gameManager.SetCutscenePlaying(false);

                // Destroy it 
                Destroy(gameObject);
            }
        }
    }

    void OnIntroFinished()
    {
        mainCam = GameObject.FindWithTag("MainCamera");
        // The music is started only if it is not already playing, so a track started earlier is
        // not restarted.
        if(!mainCam.GetComponent<AudioSource>().isPlaying)
        {
            mainCam.GetComponent<AudioSource>().Play();
        }
        player.GetComponent<PlayerController>().movable = true;
        mainCam.GetComponent<Camera>().enabled = true;
        watchPlayer = true; 
        GameManager.pausable = true;
        GetComponent<Camera>().enabled = false;
    }

    public void OnSkipped(string eventName)
    {
        if(eventName.Equals("skip"))
        {
            // Cancelling first keeps the tween's completion callback from calling OnIntroFinished
            // a second time.
            LeanTween.cancel(tween);
            video.Stop();
            OnIntroFinished();
        }
    }
}
