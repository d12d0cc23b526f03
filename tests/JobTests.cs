/*
 * Drives the game's scenes through the text commands that Program.Run accepts, and checks the
 * outcome of each job: the menus and settings, the level one opening, rolling and jumping, camera
 * triggers, pickups, lives and checkpoints, puzzles, the level two cutscenes and pausing. The
 * constructor registers the scenes and resets GameManager's statics; xUnit builds a new instance
 * for each test, so this runs before every test. Play swaps Console.Out for a StringWriter so the
 * lines printed by a sequence of commands can be searched or counted. Tests place the ball with
 * PutBall and move time forward with wait commands, then read positions, texts and counters from
 * objects they find by name or tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// The scene and GameManager's statics are global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game played through the example's scenes and commands.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        Scenes.Register();
        GameManager.Reset();
        // Cleared so that QuitEndsTheGame's check of Engine.quit cannot pass because an earlier
        // test already quit.
        Engine.quit = false;
    }

    // Runs the example's commands and returns what they printed.
    static string Play(params string[] commands)
    {
        var output = new StringWriter();
        // The previous writer is kept so the finally block can restore it even if a command
        // throws; otherwise later tests and the runner would keep writing into this StringWriter.
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            // All commands run in order inside one capture, so a test can count sounds across a
            // whole sequence, such as two jumps followed by a wait.
            foreach(var command in commands) Program.Run(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Splitting on part gives one more piece than there are occurrences: "a x b x" split on "x"
    /// gives three pieces, so the count is 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;
    /// <summary>
    /// Gives null when no object in Engine.objects has the name, which the Assert.Null checks on
    /// removed cameras rely on; with duplicates, the first one in the list wins.
    /// </summary>
    static GameObject Named(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
    /// <summary>
    /// A missing object makes this throw a NullReferenceException, so the test fails at the lookup
    /// rather than at its assertion.
    /// </summary>
    static T Find<T>(string name) => Named(name).GetComponent<T>();
    /// <summary>
    /// Looked up by tag on each use, since after a fall the test expects no object tagged Player
    /// for a while and then one at the checkpoint.
    /// </summary>
    static Transform Ball => GameObject.FindWithTag("Player").transform;
    static bool Movable => Ball.GetComponent<PlayerController>().movable;
    static GameManager Manager => Find<GameManager>("Game Manager");
    static CameraController MainCamera => Find<CameraController>("Main Camera");

    // Level one with its opening skipped and the ball rolled back to hand over to the player camera.
    static void LevelOne()
    {
        SceneManager.LoadScene(1);
        // Rolling back with OnMove 0 -1 is what the opening test shows hands over to the following
        // camera; OnMove 0 0 then releases the input before the last wait.
        Play("wait 0.1", "OnSkip 1", "OnMove 0 -1", "wait 0.3", "OnMove 0 0", "wait 1");
    }

    static void PutBall(float x, float z)
    {
        // Zeroing the velocity makes the ball start at rest after each placement, so momentum from
        // earlier commands cannot carry it off the spot it was put on.
        Ball.position = new Vector3(x, 0.5f, z);
        Ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    [Fact]
    public void StartGameResetsAndLoadsLevelOne()
    {
        LevelOne();
        // Lives and weight are changed first, so the 3 and 187 asserted below show that StartGame
        // restored them rather than leaving them alone.
        Manager.LoseLife();
        Manager.GainWeight(5);
        SceneManager.LoadScene(0);
        Assert.Contains("scene loaded: 1", Play("StartGame"));
        Assert.Equal(3, GameManager.GetLives());
        Assert.Equal(187, GameManager.GetWeight());
    }

    [Fact]
    public void LevelSelectLoadsTheLevelButIgnoresZero()
    {
        SceneManager.LoadScene(0);
        // An empty capture means LoadLevel 0 printed nothing at all, not even a scene load.
        Assert.Equal("", Play("LoadLevel 0"));
        Assert.Contains("scene loaded: 2", Play("LoadLevel 2"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        SceneManager.LoadScene(0);
        Assert.Contains("quit", Play("QuitGame"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SettingsAndBackSwapPanelsAndSelectTheirFirstButton()
    {
        SceneManager.LoadScene(0);
        Play("ToSettings");
        Assert.False(Named("Menu").activeSelf);
        Assert.Equal("Back Button", EventSystem.current.currentSelectedGameObject.name);
        Play("Back");
        Assert.False(Named("Settings").activeSelf);
        Assert.Equal("Settings Button", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void SettingsChangeVolumeQualityAndScreen()
    {
        SceneManager.LoadScene(0);
        // The expected -6.0 dB for 0.5 agrees with 20 × log10(0.5) ≈ -6.02 at one decimal;
        // log10(0) has no finite value, and 0 is expected to give -80.0 dB.
        Assert.Contains("mixer: volume -6.0 dB", Play("ChangeVolume 0.5"));
        Assert.Contains("mixer: volume -80.0 dB", Play("ChangeVolume 0"));
        Assert.Contains("quality: level 2", Play("ChangeQuality 2"));
        // The expected text is built before Play runs, so it names the opposite of the fullscreen
        // state that holds before the toggle.
        Assert.Contains("fullscreen " + !Screen.fullScreen, Play("ToggleFullscreen"));
        Assert.Contains("screen: 1920x1080", Play("ChangeResolution 1"));
    }

    [Fact]
    public void DeleteSaveDataOnlyWhileSettingsShow()
    {
        SceneManager.LoadScene(0);
        // While the menu panel shows, the command prints nothing; after ToSettings, the same
        // command deletes the data and reloads scene 0.
        Assert.Equal("", Play("OnDeleteSaveData"));
        string output = Play("ToSettings", "OnDeleteSaveData");
        Assert.Contains("save data deleted", output);
        Assert.Contains("scene loaded: 0", output);
    }

    [Fact]
    public void OpeningBacksOffShowsSubtitlesAndHandsOverOnceTheBallRollsBack()
    {
        SceneManager.LoadScene(1);
        var opening = Named("Opening Camera").transform;
        float z = opening.position.z;
        Play("wait 10.5");
        // After 10.5 s, the opening camera is expected to have moved more than 2 units toward +z.
        Assert.True(opening.position.z > z + 2);
        Assert.Contains("Good morning", Program.Screen());
        Play("OnSkip 1");
        Assert.True(Find<Camera>("Main Camera").enabled);
        // Right after the skip, the main camera is on but not following yet; following starts only
        // once the ball is rolled back.
        Assert.False(MainCamera.followPlayer);
        Play("OnMove 0 -1", "wait 0.5");
        Assert.True(MainCamera.followPlayer);
        Assert.True(Find<TMP_Text>("HUD").enabled);
    }

    [Fact]
    public void BallRollsAndJumpsOncePerCooldownAndGrowsWithWeight()
    {
        LevelOne();
        float z = Ball.position.z;
        Play("OnMove 0 1", "wait 1", "OnMove 0 0");
        Assert.True(Ball.position.z > z + 1);
        // One second of rolling is expected to raise the roll sound above half volume.
        Assert.True(Ball.GetComponent<PlayerController>().audioRoll.volume > 0.5f);
        // A second press within 0.2 s is dropped; one after it, made midair, fires on landing.
        Assert.Equal(1, Count(Play("OnJump 1", "OnJump 1", "wait 2"), "sound: jump"));
        Assert.Equal(2, Count(Play("OnJump 1", "wait 0.3", "OnJump 1", "wait 2"), "sound: jump"));
        Manager.GainWeight(10);
        Play("wait 1");
        // Reads the current weight rather than assuming one, so the check holds however much
        // weight the roll added; at 197 kg it expects 1 + 10 × 0.01 = 1.1, compared to two
        // decimals.
        Assert.Equal(1 + (GameManager.GetWeight() - 187) * 0.01f, Ball.localScale.x, 2);
    }

    [Fact]
    public void FreeCameraTurnsWithLookOnlyPastItsTriggerAndMovementFollows()
    {
        LevelOne();
        // This first look comes before the ball reaches the free-camera trigger, so relativeCam
        // must stay off.
        Play("OnLook 90 0");
        Assert.False(MainCamera.relativeCam);
        PutBall(0, 10);
        // The short wait lets the ball at z 10 enter the trigger before the look; then forward x
        // above 0.8 and the ball passing x 1 on a forward stick show that movement follows the
        // turned camera.
        Play("wait 0.1", "OnLook 90 0", "OnMove 0 1", "wait 1");
        Assert.True(MainCamera.transform.forward.x > 0.8f);
        Assert.True(Ball.position.x > 1);
    }

    [Fact]
    public void ZoomTriggerEasesTheCameraOutToEight()
    {
        LevelOne();
        PutBall(0, 12);
        Play("wait 2");
        // The precision of 1 compares the ball-to-camera distance to one decimal place after two
        // seconds of easing.
        Assert.Equal(8, (MainCamera.transform.position - Ball.position).magnitude, 1);
    }

    [Fact]
    public void SnackAddsWeightToTheLabelAndTheBall()
    {
        LevelOne();
        PutBall(0, 1.5f);
        Play("wait 1");
        // One snack at z 1.5 takes the weight from 187 to 188 and the scale to 1 + 1 × 0.01 =
        // 1.01.
        Assert.Equal("Weight: 188 kg", Find<TMP_Text>("HUD").text);
        Assert.Equal(1.01f, Ball.localScale.x, 2);
        Assert.NotNull(Named("Burst(Clone)"));
        // Takes the weight to 188 + 126 = 314; the label expected for that weight has the text Pi
        // and two spaces before kg.
        Manager.GainWeight(126);
        Assert.Equal("Weight: Pi  kg", Find<TMP_Text>("HUD").text);
    }

    [Fact]
    public void ExtraLifeAddsOneLife()
    {
        LevelOne();
        PutBall(0, 6);
        Play("wait 0.5");
        // Three lives at the start plus one.
        Assert.Equal(4, GameManager.GetLives());
    }

    [Fact]
    public void FallCostsALifeAndRespawnsAtTheCheckpointUntilNoneRemain()
    {
        LevelOne();
        // Touching the checkpoint at z 8 first sets where the ball comes back.
        PutBall(0, 8);
        Play("wait 0.1");
        PutBall(8, 0);
        Play("wait 2.5");
        // Assumes the extra life at z 6 was not picked up on the way, so one fall from 3 leaves 2.
        Assert.Equal(2, GameManager.GetLives());
        Assert.True(GameObject.FindWithTag("Player") == null);
        Play("wait 4");
        // Compared as two-decimal strings, so tiny float error from the physics steps does not
        // fail the check.
        Assert.Equal(new Vector3(0, 0.5f, 8).ToString(), Ball.position.ToString());
        Assert.Equal(6, (MainCamera.transform.position - Ball.position).magnitude, 1);
        // One life lost by hand (2 → 1) makes the next fall take the last one, and no ball returns
        // even after 7 s.
        Manager.LoseLife();
        PutBall(8, 0);
        Play("wait 7");
        Assert.Equal(0, GameManager.GetLives());
        Assert.True(GameObject.FindWithTag("Player") == null);
    }

    [Fact]
    public void CheckpointSetsTheRespawnPointAndPlaysItsSubtitlesOnce()
    {
        LevelOne();
        PutBall(0, 8);
        string output = Play("wait 1");
        // The stored point is expected 1 unit above where the ball was put (y 0.5 → 1.5).
        Assert.Equal(new Vector3(0, 1.5f, 8), Ball.GetComponent<PlayerController>().checkpoint);
        Assert.Contains("Checkpoint reached.", Program.Screen());
        // Leaving to (3, 5) and coming back must not replay the checkpoint: the combined output of
        // both visits holds one checkpoint sound.
        PutBall(3, 5);
        Play("wait 0.5");
        PutBall(0, 8);
        output += Play("wait 1");
        Assert.Equal(1, Count(output, "sound: checkpoint"));
    }

    [Fact]
    public void LevelEndShowsTheTimeHidesTheWeightAndLoadsTheNextScene()
    {
        LevelOne();
        PutBall(0, 40);
        Play("wait 0.1");
        Assert.False(MainCamera.followPlayer);
        Assert.Equal("Finished in 0:01", Find<TMP_Text>("Timer").text);
        Assert.False(Named("HUD").activeSelf);
        Assert.Contains("scene loaded: 2", Play("LoadLevel 2"));
    }

    [Fact]
    public void SubtitleBatchesPlayOneBubbleAtATimeInArrivalOrder()
    {
        LevelOne();
        var subtitles = Find<SubtitleGenerator>("Subtitles");
        // Two batches are sent back to back; at 0.5 s the first 1 s line shows, at 1.7 s the
        // second has replaced it, and only one bubble object exists.
        subtitles.Display(new[] { new SubtitleGenerator.Subtitle("first", 1) });
        subtitles.Display(new[] { new SubtitleGenerator.Subtitle("second", 1) });
        Play("wait 0.5");
        Assert.Equal("first", Find<TMP_Text>("Line").text);
        Play("wait 1.2");
        Assert.Equal("second", Find<TMP_Text>("Line").text);
        Assert.Single(Engine.objects, g => g.name == "Bubble(Clone)");
    }

    static string Pad(int number)
    {
        // Any number other than 4 steps onto the pad at x 3; moving back to (0, 15) releases the
        // pad so the next call can press again, and only the press's output is returned.
        PutBall(number == 4 ? -3 : 3, 15);
        string output = Play("wait 0.1");
        PutBall(0, 15);
        Play("wait 0.1");
        return output;
    }

    [Fact]
    public void CodePadClearsAWrongCodeAndOpensTheDoorOnTheRightOne()
    {
        LevelOne();
        string output = Pad(2) + Pad(4);
        // The two presses are expected to beep at pitches 0.72 and 0.80.
        Assert.Contains("sound: beep, pitch 0.72", output);
        Assert.Contains("sound: beep, pitch 0.80", output);
        // Entering 2 then 4 is a wrong code: the text is cleared and no temporary camera appears;
        // 4 then 2 leaves 42 and turns the temporary camera on.
        Assert.Equal("", Find<TMP_Text>("Code").text);
        Assert.Null(Named("Temporary Camera"));
        Pad(4);
        Pad(2);
        Assert.Equal("42", Find<TMP_Text>("Code").text);
        Assert.True(Find<Camera>("Temporary Camera").enabled);
    }

    [Fact]
    public void WeightScaleCountsAndRaisesTheBridgeOnlyAtItsTarget()
    {
        LevelOne();
        var display = Find<TMP_Text>("Scale Display");
        PutBall(0, 22.5f);
        Play("wait 0.5");
        // Yellow while counting, then red once the display settles on 187, which is not the
        // target.
        Assert.Equal(Color.yellow, display.color);
        Play("wait 1");
        Assert.Equal("187 kg", display.text);
        Assert.Equal(Color.red, display.color);
        PutBall(0, 20);
        // A stop at z 20 is expected to add 2 kg (187 → 189); GainWeight(2) then gives 191, at
        // which the display turns green and the bridge ends at y -1.3.
        Play("wait 1.5");
        Assert.Equal("189 kg", display.text);
        Manager.GainWeight(2);
        PutBall(0, 22.5f);
        Play("wait 3.5");
        Assert.Equal(Color.green, display.color);
        Assert.Equal(-1.3f, Named("Bridge").transform.position.y, 2);
    }

    [Fact]
    public void ObjectMoverRaisesTheDoorWithTheBallFrozenUntilItEnds()
    {
        LevelOne();
        Find<ObjectMover>("Door").StartAnimation();
        Play("wait 0.1");
        // Within 0.1 s the ball is frozen and the main camera is off; after 5 s the door is at y
        // 5.5, both are restored, and the temporary camera is gone.
        Assert.False(Movable);
        Assert.False(Find<Camera>("Main Camera").enabled);
        Play("wait 5");
        Assert.Equal(5.5f, Named("Door").transform.position.y, 2);
        Assert.True(Movable);
        Assert.True(Find<Camera>("Main Camera").enabled);
        Assert.Null(Named("Temporary Camera"));
    }

    [Fact]
    public void LevelTwoIntroEndsAfterElevenSecondsOrOnSkip()
    {
        SceneManager.LoadScene(2);
        Play("wait 2");
        Assert.Contains("Something is wrong", Program.Screen());
        // The ball is still frozen 11.9 s after the load and free by 12.1 s, with the intro camera
        // removed.
        Play("wait 9.9");
        Assert.False(Movable);
        Play("wait 0.2");
        Assert.True(Movable);
        Assert.True(MainCamera.followPlayer);
        Assert.Null(Named("Intro Camera"));
        SceneManager.LoadScene(2);
        Play("wait 0.5", "OnSkip 1");
        Assert.True(Movable);
    }

    [Fact]
    public void LevelTwoEndingDolliesTheCameraWithTheBallFrozen()
    {
        SceneManager.LoadScene(2);
        Play("wait 0.1", "OnSkip 1");
        PutBall(0, 8);
        Play("wait 0.1");
        // At z 8 the ending starts at once; the subtitle is expected by 3.6 s and control comes
        // back by 12.6 s.
        Assert.False(Movable);
        Assert.True(Find<Camera>("Temporary Camera").enabled);
        Play("wait 3.5");
        Assert.Contains("What are those stupid soldiers", Program.Screen());
        Play("wait 9");
        Assert.True(Movable);
        Assert.True(Find<Camera>("Main Camera").enabled);
    }

    [Fact]
    public void PauseStopsTheBallOnlyWhilePausableAndSkipActsOnlyInACutscene()
    {
        SceneManager.LoadScene(1);
        Play("wait 0.1", "OnPause 1");
        // During the opening cutscene, OnPause leaves the game unpaused.
        Assert.False(GameManager.IsPaused());
        Play("OnSkip 1", "OnMove 0 -1", "wait 0.5");
        var events = new List<string>();
        Manager.gameEvent.AddListener(events.Add);
        // The listener records any game event; outside a cutscene, neither OnSkip nor the pause
        // that follows may send one.
        Play("OnSkip 1", "OnPause 1");
        Assert.Empty(events);
        Vector3 at = Ball.position;
        Play("wait 1");
        // While paused, the ball must keep exactly the same position for a second; a second
        // OnPause resumes play, and the ball moves again.
        Assert.Equal(at, Ball.position);
        Play("OnPause 1", "wait 0.5");
        Assert.NotEqual(at, Ball.position);
    }

    [Fact]
    public void RotatorTurnsAtItsSpeed()
    {
        SceneManager.LoadScene(1);
        Play("wait 1");
        // After one second, forward x is expected to be -1 to two decimals, so the rotator faces
        // -x.
        Assert.Equal(-1, Named("Rotator").transform.forward.x, 2);
    }
}
