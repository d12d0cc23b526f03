// The host's part, which Unity plays in the game: it loads the title scene, reads typed commands
// for the input devices and UI clicks, runs the frames and prints the screen after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Console.WriteLine(Screen());
        for(string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            try
            {
                Run(line);
            }
            catch(Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            if(!Engine.quit) Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// "wait S" runs S seconds of frames. A public method of TitleManager or LevelManager is the
    /// click of its button, slider or dropdown; any other word is an input message (OnMove x y,
    /// OnLook x y, OnJump 1, OnSkip 1, OnPause 1) sent to the scene's objects. One frame follows.
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if(words.Length == 0) return;
        var numbers = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        if(words[0] == "wait")
        {
            Engine.Run(numbers[0]);
            return;
        }
        var ui = new MonoBehaviour[] { Find<TitleManager>(), Find<LevelManager>() }.FirstOrDefault(b => b != null && b.GetType().GetMethod(words[0]) != null);
        if(ui != null)
        {
            var method = ui.GetType().GetMethod(words[0]);
            method.Invoke(ui, method.GetParameters().Select((p, i) => Convert.ChangeType(numbers[i], p.ParameterType)).ToArray());
        }
        else
        {
            object value = numbers.Length == 2 ? new Vector2(numbers[0], numbers[1]) : numbers.FirstOrDefault();
            foreach(var g in Engine.objects.ToArray()) if(g.activeInHierarchy) g.SendMessage(words[0], new InputValue(value));
        }
        if(!Engine.quit) Engine.Frame();
    }

    static T Find<T>() where T : Component => Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// The enabled cameras, the selected button, the ball, weight, lives, pause and turning
    /// obstacles, then each visible text.
    /// </summary>
    public static string Screen()
    {
        var live = Engine.objects.Where(g => g.activeInHierarchy).ToList();
        var cameras = live.Where(g => g.GetComponent<Camera>() is Camera c && c.enabled).Select(g => g.name + " at " + g.transform.position);
        var selected = EventSystem.current?.currentSelectedGameObject;
        var ball = GameObject.FindWithTag("Player");
        var lines = new List<string> { $"camera: {string.Join(", ", cameras)} | selected: {(selected == null ? "-" : selected.name)} | ball: "
            + (ball == null ? "-" : ball.transform.position + " size " + ball.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture))
            + $" | weight {GameManager.GetWeight()} | lives {GameManager.GetLives()}" + (GameManager.IsPaused() ? " | paused" : "")
            + string.Concat(live.Where(g => g.GetComponent<Rotator>() != null).Select(g => $" | {g.name} facing {g.transform.forward}")) };
        lines.AddRange(live.Select(g => g.GetComponent<TMP_Text>()).Where(t => t != null && t.enabled && t.text != "").Select(t => $"  {t.gameObject.name}: {t.text}"));
        return string.Join("\n", lines);
    }
}
