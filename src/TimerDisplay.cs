/*
 * Writes the time since level load into this object's text as minutes and zero-padded seconds
 * after a prefix, each time the object is enabled.
 */
using UnityEngine;
using TMPro;

public class TimerDisplay : MonoBehaviour
{
    public string prefix = "Finished in ";
    private TMP_Text timer;
    
    void Awake()
    {
        timer = GetComponent<TMP_Text>();
    }

    void OnEnable()
    {
        // Rounded to whole seconds: 125.4 s gives 2 minutes and 5 seconds, shown as "2:05".
        int totalSeconds = Mathf.RoundToInt(Time.timeSinceLevelLoad);
        int min = totalSeconds / 60;
        int sec = totalSeconds % 60;
        timer.text = prefix;
        timer.text += min + ":";
        timer.text += sec < 10 ? "0" + sec : sec.ToString();
    }

}
