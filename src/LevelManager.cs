using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// -1 quits; any other index loads that scene.
    /// </summary>
    public void LoadLevel(int index)
    {
        if(index == -1)
        {
            Application.Quit();
        }
        else
        {
            SceneManager.LoadScene(index);
        }
    }
}
