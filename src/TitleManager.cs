/*
 * Title-screen button handlers. They start or load levels after resetting GameManager state,
 * switch between the main and settings panels while setting which button the event system should
 * select, and apply volume, quality, fullscreen and resolution changes. Deleting save data clears
 * all PlayerPrefs and reloads level 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Audio;

public class TitleManager : MonoBehaviour
{
    public GameObject menu;
    public GameObject settings;
    public GameObject backButton;
    public GameObject settingsButton;
    public LevelManager levelManager;
    public AudioMixer mixer;
    public static float volume = 1f;

    public void StartGame()
    {
        GameManager.Reset();
        levelManager.LoadLevel(1);
    }

    /// <summary>
    /// Index 0 is ignored, so this only loads other levels.
    /// </summary>
    public void LoadLevel(int index)
    {
        if(index != 0)
        {
            GameManager.Reset(); 
            levelManager.LoadLevel(index);  
        }
    }

    public void QuitGame()
    {
        levelManager.LoadLevel(-1);
    }

    public void ToSettings()
    {
        settings.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        // Deselecting and then setting firstButton gives the EventSystemController the back button
        // as its starting selection in the settings panel.
        EventSystem.current.GetComponent<EventSystemController>().firstButton = backButton;
        menu.SetActive(false);
    }

    public void Back()
    {
        menu.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.GetComponent<EventSystemController>().firstButton = settingsButton;
        settings.SetActive(false);
    }

    public void ChangeVolume (float f)
    {
        volume = f;
        // Converts the linear slider value to decibels: 1 gives 0 dB and 0.5 about -6 dB. Zero
        // maps to -80 dB because Log10(0) is negative infinity.
        mixer.SetFloat("volume", volume == 0 ? -80f : Mathf.Log10(f) * 20);
    }

    public void ChangeQuality(int index)
    {
        QualitySettings.SetQualityLevel(index);
    }

    public void ToggleFullscreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

    public void ChangeResolution(int index)
    { 
        // The index refers to Screen.resolutions, so it must be a valid index into that array.
        var resolution = Screen.resolutions[index];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    public void OnDeleteSaveData()
    {
        // Only acts while the settings panel is open.
        if(settings.activeSelf)
        {
            PlayerPrefs.DeleteAll();
            GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().LoadLevel(0);
        }
    }
}
