/*
 * Adds narration to the opening video. Update polls the video's playback time, and once it passes
 * 10 seconds it queues six weather-report subtitle lines with the subtitle generator and starts
 * the main camera's audio. It then disables itself, so this happens once per video.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Events;

public class VideoSubtitles : MonoBehaviour
{
    private SubtitleGenerator.Subtitle[] subs = 
        {new SubtitleGenerator.Subtitle("Good morning, Dear and Beloved Leader Kim!", 3), 
         new SubtitleGenerator.Subtitle("It is with uttermost pleasure to announce the dawn of a new day in glorious North Korea!", 5), 
         new SubtitleGenerator.Subtitle("The weather report for this morning: In Seoul, we expect severe rainstorms, gusty wind and no more than 5 °C,", 6),
         new SubtitleGenerator.Subtitle("whereas our glorious capital of Pyongyang faces clear skies and warm temperatures of up to 24 °C!", 6),
         new SubtitleGenerator.Subtitle("We truly live in the best Korea!", 3),
         new SubtitleGenerator.Subtitle("Now go out, Beloved Leader, and start off your morning routine!", 5)};
    private VideoPlayer video;

    void Start()
    {
        video = GetComponent<VideoPlayer>();
    }

    void Update()
    {
        // Checking playback time rather than elapsed game time keeps the subtitles aligned with
        // the video, whenever it actually started.
        if(video.time > 10.0)
        {
            GameObject.FindWithTag("Subtitle").GetComponent<SubtitleGenerator>().Display(subs);
            GameObject.FindWithTag("MainCamera").GetComponent<AudioSource>().Play();
            // Disabling the component stops Update, so the lines are queued only once.
            enabled = false;
        }
    }
}
