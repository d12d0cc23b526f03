using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Keeps a button selected, so keyboard and pad navigation always has a start.
/// </summary>
public class EventSystemController : MonoBehaviour
{
    public GameObject firstButton;

    void Update()
    {
        if(EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(firstButton);
        }
    }
}
