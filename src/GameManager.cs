/*
 * Keeps weight, lives and pause in static fields, so they outlive scene loads and every instance
 * shares them; Reset sets them back to 187, 3 and unpaused with timeScale 1. Instance methods
 * change the counts and pass each new value to valueChanged under the key weight or lives, and
 * gameEvent carries end, skip and endCutscene. Skip input is announced only between
 * SetCutscenePlaying(true) and SetCutscenePlaying(false).
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

/// <summary>
/// Keeps weight and lives across scenes, announces their changes and the game's events, and
/// handles the skip and pause inputs.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static bool pausable = true;
    // 187 is the weight PlayerController maps to size 1.
    private static int weight = 187;
    private static int lives = 3;
    private static bool paused = false;
    private bool cutscenePlaying = false;

    public GameObject endScreen;
    public UnityEvent<string> gameEvent = new UnityEvent<string>();
    public UnityEvent<string, int> valueChanged = new UnityEvent<string, int>();

    public static void Reset()
    {
        weight = 187;
        lives = 3;
        paused = false;
        Time.timeScale = 1f;
    }

    public static int GetWeight()
    {
        return weight;
    }

    public static int GetLives()
    {
        return lives;
    }

    public static bool IsPaused()
    {
        return paused;
    }

    public void GainWeight(int amount)
    {
        weight += amount;
        valueChanged.Invoke("weight", weight);
    }

    public void GainLife()
    {
        lives++;
        valueChanged.Invoke("lives", lives);
    }

    public void LoseLife()
    {
        lives--;
        valueChanged.Invoke("lives", lives);
    }

    public void SetCutscenePlaying(bool playing)
    {
        cutscenePlaying = playing;
        if(!playing)
        {
            gameEvent.Invoke("endCutscene");
        }
    }

    public void EndLevel()
    {
        endScreen.SetActive(true);
        gameEvent.Invoke("end");
    }

    void OnSkip(InputValue value)
    {
        if(cutscenePlaying)
        {
            gameEvent.Invoke("skip");
        }
    }

    void OnPause(InputValue value)
    {
        if(pausable)
        {
            // Each OnPause flips the state while pausable is set; a timeScale of 0 stops
            // FixedUpdate and scaled time until the next press.
            paused = !paused;
            Time.timeScale = paused ? 0f : 1f;
        }
    }
}
