/*
 * Pressure plate that checks the player's weight. Entering eases the plate down 0.8 units over one
 * second, and meanwhile the display shows a rising reading proportional to how far it has sunk.
 * When it is fully down, a weight at or above targetWeight finishes the scale for good: green
 * text, a sound and completionEvent. Otherwise the reading turns red, and leaving raises the plate
 * and shows the target again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WeightScaleController : MonoBehaviour
{
    /// <summary>
    /// Once true, triggers and Update stop reacting, so completionEvent fires only once.
    /// </summary>
    private bool finished = false;
    [Header("Colors")]
    public Color insufficientAmountColor = Color.red;
    public Color calculatingColor = Color.yellow;
    public Color completionColor = Color.green;

    public TMP_Text weightDisplay;
    public int targetWeight;
    public UnityEngine.Events.UnityEvent completionEvent;    
    
    [HideInInspector]
    public float startY;
    [HideInInspector]
    public float distance;
    [HideInInspector]
    public float pushedDownY;

    private bool updateWeight = false;

    public void Start()
    {
        startY = transform.localPosition.y;
        distance = 0.8f;
        pushedDownY = startY - distance;
        weightDisplay.text = MakeString(targetWeight);
    }

    void Update()
    {
        if(updateWeight && !finished)
        {
            weightDisplay.color = calculatingColor;
            // Fraction of the 0.8-unit travel covered: at 0.4 down and weight 200 the display
            // reads 100.
            float percent = (startY - transform.localPosition.y) / distance;
            int currentWeight = Mathf.RoundToInt(GameManager.GetWeight() * percent);
            weightDisplay.text = MakeString(currentWeight);
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player") && !finished)
        {
            updateWeight = true;
             
            // Cancelling first lets a quick exit or re-entry reverse the plate from wherever it
            // is.
            LeanTween.cancel(gameObject);
            LeanTween.moveLocalY(gameObject, pushedDownY, 1.0f).setEaseOutQuad().setOnComplete(OnScaleDown);
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if(other.gameObject.CompareTag("Player") && !finished)
        {
            updateWeight = true;
            LeanTween.cancel(gameObject);
            LeanTween.moveLocalY(gameObject, startY, 1.0f).setEaseInExpo().setOnComplete(OnScaleUp);
        }
    }

    private string MakeString(int weightNumber)
    {
        string weight = "";
        // Pads to three digits: 7 becomes "007 kg" and 42 becomes "042 kg".
        if(weightNumber < 100) weight += "0";
        if(weightNumber < 10) weight += "0";
        weight += weightNumber + " kg";

        return weight;
    }

    private void OnScaleDown()
    {
        updateWeight = false;
        weightDisplay.text = MakeString(GameManager.GetWeight());
        weightDisplay.color = insufficientAmountColor;

        // Compared against the weight at the moment the plate bottoms out, not when the player
        // entered.
        if(GameManager.GetWeight() >= targetWeight)
        {
            finished = true;
            weightDisplay.color = completionColor;
            GetComponent<AudioSource>().Play();
            completionEvent.Invoke();
        }
    }

    private void OnScaleUp()
    {
        updateWeight = false;
        weightDisplay.color = insufficientAmountColor;
        weightDisplay.text = MakeString(targetWeight);
    }
}
