/*
 * Trigger volume that reacts to the player or an ice block according to its configured type. A
 * checkpoint stores a respawn point on the entering object's PlayerController. A level end freezes
 * the camera, plays this object's clip and tells the GameManager to end the level. Non-ending
 * triggers can also show their subtitle lines once, together with their audio clip.
 */
using UnityEngine;

public class CheckpointController : MonoBehaviour
{
    /// <summary>
    /// Paired by index with subtitleDisplayDuration, so entry i is shown for
    /// subtitleDisplayDuration[i] seconds.
    /// </summary>
    public string[] subtitleText;
    [Range(1,10)]
    public int[] subtitleDisplayDuration;
    /// <summary>
    /// Set after the first showing so the subtitles never repeat, even when the player re-enters.
    /// </summary>
    private bool subtitlePlayed = false;

    public enum Type {OnlyTrigger, Checkpoint, LevelEnd};

    public Type type;
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.CompareTag("Player") || collider.gameObject.CompareTag("Iceblock"))
        {
            PlayerController controller = collider.GetComponent<PlayerController>();
            switch(type)
            {
                case Type.Checkpoint: 
                    // The respawn point is one unit above this trigger's position, and each later
                    // checkpoint overwrites it.
                    controller.checkpoint = transform.position + Vector3.up;
                    break;
                case Type.LevelEnd: 
                    // At the level end the camera stops following the player and relative mode is
                    // switched off before the level is ended.
                    CameraController camController = GameObject.FindWithTag("MainCamera").GetComponent<CameraController>();
                    camController.followPlayer = false;
                    camController.allowRelativeCam = false;
                    GameManager gameManager =  GameObject.FindWithTag("GameController").GetComponent<GameManager>();
                    if(audioSource.clip != null)
                    {
                        audioSource.Play();
                    }
                    gameManager.EndLevel();
                    break;
            }

            // Subtitles need matching, non-empty arrays; for example, three texts with two
            // durations show nothing and leave subtitlePlayed false.
            if(type != Type.LevelEnd && !subtitlePlayed && subtitleText.Length == subtitleDisplayDuration.Length && subtitleText.Length != 0)
            {
                var subGen = GameObject.FindWithTag("Subtitle").GetComponent<SubtitleGenerator>();
                SubtitleGenerator.Subtitle[] subtitles = new SubtitleGenerator.Subtitle[subtitleText.Length];
                for(int i = 0; i < subtitles.Length; i++)
                {
                    subtitles[i] = new SubtitleGenerator.Subtitle(subtitleText[i], subtitleDisplayDuration[i]);
                }
                subGen.Display(subtitles);
                
                if(audioSource.clip != null)
                {
                    audioSource.Play();
                }

                subtitlePlayed = true;
            }
        }
    }
}
