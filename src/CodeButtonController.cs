/*
 * Floor button for entering a code: it shows its digit on start and, when the player touches it,
 * sends the digit to the code display and plays a tone whose pitch rises with the digit.
 */
using UnityEngine;
using TMPro;

public class CodeButtonController : MonoBehaviour
{
    [Range(0,9)]
    public int number = 0;
    public TMP_Text numberDisplay;
    public CodeDisplayController codeDisplay;

    void Start()
    {
        numberDisplay.text = number.ToString();
    }
    
    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.CompareTag("Player"))
        {
            codeDisplay.Enter(number);
            AudioSource source = GetComponent<AudioSource>();
            // The pitch steps by 0.04 per digit, so 0 gives 0.64 and 9 gives exactly 1.0.
            source.pitch = 0.64f + number * 0.04f;
            source.Play();
        }
    }
}
