using UnityEngine;
using TMPro;

/// <summary>
/// Collects the digits of the code pads. At the code's length the right code locks the display
/// and fires completionEvent once; a wrong one clears it for a new try.
/// </summary>
public class CodeDisplayController : MonoBehaviour
{
    private bool finished = false;
    [Header("Colors")]
    public Color wrongCodeColor = Color.red;
    public Color enteringColor = Color.yellow;
    public Color completionColor = Color.green;

    public TMP_Text codeText;
    public string code;
    public UnityEngine.Events.UnityEvent completionEvent;

    public void Enter(int number)
    {
        if(finished)
        {
            return;
        }

        codeText.text += number;
        codeText.color = enteringColor;

        if(codeText.text.Length == code.Length)
        {
            if(codeText.text.Equals(code))
            {
                finished = true;
                codeText.color = completionColor;
                completionEvent.Invoke();
            }
            else
            {
                codeText.text = "";
                codeText.color = wrongCodeColor;
            }
        }
    }
}
