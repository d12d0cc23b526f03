/*
 * Shows batches of timed subtitle lines in a bubble spawned from subtitlePrefab, one batch at a
 * time. Display queues each batch and starts playback only when idle. HoldSubtitles scales the
 * bubble in, steps through the lines and scales it out, and FinishSubtitles then either starts the
 * next queued batch or marks the generator idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubtitleGenerator : MonoBehaviour
{
    /// <summary>
    /// Stays true from the start of one batch through every queued follow-up, so Display never
    /// starts two bubbles at once.
    /// </summary>
    private bool isPlaying = false;
    private Queue<Subtitle[]> queue = new Queue<Subtitle[]>();
    public GameObject subtitlePrefab;
    private GameObject subObj;

    public class Subtitle
    {
        public string text;
        public int displayDuration;

        public Subtitle(string text, int displayDuration) 
        {
            this.text = text; 
            this.displayDuration = displayDuration;            
        }
    }

    public void Display(Subtitle[] subs) 
    {
        queue.Enqueue(subs);

        if(!isPlaying)
        {
            // Enqueue followed by immediate dequeue keeps a single path for both the idle and busy
            // cases.
            StartCoroutine(HoldSubtitles(queue.Dequeue()));
        }
    }

    IEnumerator HoldSubtitles(Subtitle[] subs)
    {
        isPlaying = true;

        // Place bubble
        subObj = Instantiate(subtitlePrefab, Vector3.zero, Quaternion.identity);
        subObj.transform.SetParent(transform, false);
        var tmp = subObj.transform.GetComponentInChildren<TMPro.TMP_Text>();
        subObj.transform.localScale = Vector3.zero;
        LeanTween.scale(subObj, Vector3.one, 0.5f).setEaseOutBack();

        // Display text
        foreach(var sub in subs)
        {
            tmp.text = sub.text;
            // For durations 3, 4 and 3, the text phase lasts 10 seconds, followed by a 0.5-second
            // scale-out.
            yield return new WaitForSeconds(sub.displayDuration);
        }

        LeanTween.scale(subObj, Vector3.zero, 0.5f).setEaseInBack().setOnComplete(FinishSubtitles);
    }

    void FinishSubtitles()
    {
        // The next batch is only started after the old bubble is gone, so one bubble is visible at
        // a time.
        if (subObj != null) Destroy(subObj);

        if(queue.Count > 0)
        {
            StartCoroutine(HoldSubtitles(queue.Dequeue()));
        }
        else
        {
            isPlaying = false;
        }
    }
}
