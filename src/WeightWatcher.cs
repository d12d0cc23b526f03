/*
 * On-screen weight readout. It writes prefix, weight and suffix into its text and updates whenever
 * the GameManager reports a weight change, growing by 0.5 each time and easing back to normal
 * scale. Game events hide it at the end (unless stayOnEndScreen is set) or show it again after the
 * end cutscene.
 */
using UnityEngine;
using TMPro;

public class WeightWatcher : MonoBehaviour
{
    private GameManager gameManager;
    public string prefix;
    public string suffix;
    public bool stayOnEndScreen;

    private TMP_Text text;

    void Start()
    {
        gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        text = GetComponent<TMP_Text>();
        text.text = prefix + GameManager.GetWeight() + suffix;
        gameManager.valueChanged.AddListener(UpdateText);
        gameManager.gameEvent.AddListener(ToggleDisplay);
    }

    void UpdateText(string valueName, int value)
    {
        if(valueName.Equals("weight"))
        {
            text.text = prefix + value + suffix;
            // At this one value the number is replaced by the literal text in the code.
            if(value == 314)
            {
                text.text = prefix + "Pi " + suffix;
            }
            // Each change adds a pop that Update eases away at 10% of the remaining difference per
            // frame.
            transform.localScale += Vector3.one * 0.5f;
        }
    }

    void Update()
    {
        Vector3 currentScale = transform.localScale;
        transform.localScale = Vector3.Lerp(currentScale, Vector3.one, 0.1f);
    }

    private void ToggleDisplay(string eventName)
    {
        if(eventName.Equals("end") && !stayOnEndScreen)
        {
            gameObject.SetActive(false);
        }
        else if(eventName.Equals("endCutscene"))
        {
            text.enabled = true;
            // Starting from zero scale lets Update grow the re-shown text back to full size.
            transform.localScale = Vector3.zero;
        }
    }
}
