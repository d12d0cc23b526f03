// The game's three scenes, built in code from blank placeholders (no art), with the components and
// inspector values the scripts expect: 0 = title, 1 = level one, 2 = level two.
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Video;

public static class Scenes
{
    /// <summary>
    /// Maps build indices to scene builders; SceneManager.LoadScene then runs one with
    /// Engine.loading set, so no Awake or OnEnable runs until the whole scene exists and every
    /// reference below is filled in.
    /// </summary>
    public static void Register()
    {
        Engine.Register(0, Title);
        Engine.Register(1, LevelOne);
        Engine.Register(2, LevelTwo);
    }

    static void Title()
    {
        var title = new GameObject("Title Manager").AddComponent<TitleManager>();
        // Program.Run sends a typed LoadLevel and its index to this component unless TitleManager
        // has a public method of that name, because it tries TitleManager first.
        title.levelManager = new GameObject("Level Manager") { tag = "LevelManager" }.AddComponent<LevelManager>();
        title.mixer = new AudioMixer();
        title.menu = new GameObject("Menu");
        var start = Text("Start Button", "Start", title.menu.transform).gameObject;
        title.settingsButton = Text("Settings Button", "Settings", title.menu.transform).gameObject;
        Text("Quit Button", "Quit", title.menu.transform);
        title.settings = new GameObject("Settings");
        title.backButton = Text("Back Button", "Back", title.settings.transform).gameObject;
        Text("Delete Button", "Delete save data", title.settings.transform);
        // While hidden, its texts stay out of Program.Screen, and because the load wakes only
        // active components, everything under it gets Awake and OnEnable only when SetActive(true)
        // shows the panel.
        title.settings.SetActive(false);
        var events = new GameObject("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<EventSystemController>().firstButton = start;
    }

    // Along +z: opening, snacks, extra life, checkpoint, free camera and zoom triggers, the code pad
    // (4 then 2) and its door, the weight scale, then the gap its bridge spans, a rotator and the
    // level end, all as low as the sunk scale.
    static void LevelOne()
    {
        Level(new Vector3(0, 0.5f, -1.5f));
        var burst = Engine.Prefab(new GameObject("Burst"));
        var opening = Box("Opening Camera", 0, 2, 4);
        opening.transform.rotation = Quaternion.Euler(15, 180, 0);
        opening.AddComponent<Camera>();
        var video = new GameObject("Video").AddComponent<VideoPlayer>();
        video.gameObject.AddComponent<VideoSubtitles>();
        opening.AddComponent<OpeningCameraController>().video = video;

        // Centred at z 7.5 and 27 deep, it spans z -6 to 21, ten units wide, with its top at y 0;
        // the scale carries on from z 21.
        Solid(Box("Floor", 0, -0.5f, 7.5f, 10, 1, 27));
        foreach(var z in new[] { 2f, 4f }) Trigger(Box("Snack", 0, 0, z)).AddComponent<SnackController>().particlesPrefab = burst;
        Trigger(Box("Extra Life", 0, 0.5f, 6)).AddComponent<ExtraLifeController>().particlesPrefab = burst;
        var checkpoint = Trigger(Box("Checkpoint", 0, 0.5f, 8, 10, 2, 1)).AddComponent<CheckpointController>();
        checkpoint.type = CheckpointController.Type.Checkpoint;
        checkpoint.subtitleText = new[] { "Checkpoint reached." };
        checkpoint.subtitleDisplayDuration = new[] { 2 };
        Sound(checkpoint.gameObject, "checkpoint");
        Trigger(Box("Free Camera", 0, 0.5f, 10, 10, 2, 1)).AddComponent<ActivateFreeCamera>();
        Trigger(Box("Zoom Out", 0, 0.5f, 12, 10, 2, 1)).AddComponent<ZoomOutOnEnter>();

        var door = Solid(Box("Door", 0, 1.5f, 18, 10, 3, 1)).AddComponent<ObjectMover>();
        door.cameraStartingPos = new Vector3(0, 4, 12);
        var display = new GameObject("Code Display").AddComponent<CodeDisplayController>();
        display.codeText = Text("Code", "", display.transform);
        // Enter appends each pad's digit and compares at two digits: 4 then 2 gives 42, turns
        // green and fires completionEvent, which calls door.StartAnimation; 2 then 4 gives 24,
        // which is cleared and shown red.
        display.code = "42";
        display.completionEvent = new UnityEvent();
        display.completionEvent.AddListener(door.StartAnimation);
        foreach(var number in new[] { 4, 2 })
        {
            var pad = Trigger(Box("Pad " + number, number == 4 ? -3 : 3, 0.5f, 15, 2, 1, 2)).AddComponent<CodeButtonController>();
            pad.number = number;
            pad.codeDisplay = display;
            pad.numberDisplay = Text("Number", "", pad.transform);
            Sound(pad.gameObject, "beep");
        }

        // Centred at z 26 and 4 deep, it fills z 24 to 28, between the scale's end at 24 and the
        // far floor's start at 28; -13.3 plus moveHeight 12 is -1.3, that floor's centre height.
        var bridge = Solid(Box("Bridge", 0, -13.3f, 26, 10, 1, 4)).AddComponent<ObjectMover>();
        bridge.moveHeight = 12;
        bridge.duration = 2;
        bridge.useCinematicCamera = false;
        // Gets a solid collider to stand on and a trigger three times the box's 0.5 height, 1.5
        // units, so the trigger reaches y 0.5, above the solid top at y 0.
        var scale = Trigger(Solid(Box("Scale", 0, -0.25f, 22.5f, 10, 0.5f, 3)), 3).AddComponent<WeightScaleController>();
        scale.targetWeight = 189;
        scale.weightDisplay = Text("Scale Display", "", scale.transform);
        scale.completionEvent = new UnityEvent();
        scale.completionEvent.AddListener(bridge.StartAnimation);
        Sound(scale.gameObject, "ding");

        // Centred at y -1.3, its top is at -0.8 and it spans z 28 to 44; the 1-tall rotator
        // centred at -0.3 sits on that top.
        Solid(Box("Floor", 0, -1.3f, 36, 10, 1, 16));
        Solid(Box("Rotator", 3, -0.3f, 33)).AddComponent<Rotator>().rotationSpeed = 90;
        End(-0.3f, 40);
    }

    // An intro camera, the soldiers' ending trigger and the level end.
    static void LevelTwo()
    {
        Level(new Vector3(0, 0.5f, 0));
        Solid(Box("Floor", 0, -0.5f, 10, 10, 1, 30));
        var intro = Box("Intro Camera", 0, 6, -8);
        intro.transform.rotation = Quaternion.Euler(20, 0, 0);
        intro.AddComponent<Camera>();
        Sound(intro, "alarm");
        intro.AddComponent<Level2CameraController>();
        var ending = Trigger(Box("Soldiers", 0, 0.5f, 8, 10, 2, 1)).AddComponent<Level2EndingController>();
        ending.cameraStartingPos = new Vector3(-20, 3, 8);
        Sound(ending.gameObject, "march");
        End(0.5f, 16);
    }

    // What both levels share: the managers, the weight label, the end screen, the subtitle bubble,
    // the ball with its prefab and death burst, and the main camera behind the ball.
    static void Level(Vector3 start)
    {
        var manager = new GameObject("Game Manager") { tag = "GameController" }.AddComponent<GameManager>();
        new GameObject("Level Manager") { tag = "LevelManager" }.AddComponent<LevelManager>();
        // Program.Screen lists only enabled texts with some text, so this label stays off the
        // screen until something enables it.
        var label = Text("HUD", "", null);
        label.enabled = false;
        var watcher = label.gameObject.AddComponent<WeightWatcher>();
        watcher.prefix = "Weight: ";
        watcher.suffix = " kg";
        // GameManager.EndLevel activates this; SetActive(true) then wakes the Timer's
        // TimerDisplay, which the load skipped while it was inactive.
        manager.endScreen = new GameObject("End Screen");
        Text("Timer", "", manager.endScreen.transform).gameObject.AddComponent<TimerDisplay>();
        Text("Next Button", "Next", manager.endScreen.transform);
        manager.endScreen.SetActive(false);
        var bubble = new GameObject("Bubble");
        Text("Line", "", bubble.transform);
        new GameObject("Subtitles") { tag = "Subtitle" }.AddComponent<SubtitleGenerator>().subtitlePrefab = Engine.Prefab(bubble);

        // The ball is built live and then removed by Engine.Prefab below, before the load's wake
        // pass, so its own components never run; only the copy made by Instantiate does.
        var prefab = Solid(new GameObject("Ball"));
        prefab.AddComponent<Rigidbody>();
        Sound(prefab, "jump");
        var player = prefab.AddComponent<PlayerController>();
        player.growthPerKilogram = 0.01f;
        player.checkpoint = start;
        var roll = new GameObject("Roll");
        roll.transform.SetParent(prefab.transform, false);
        // Roll is a child before the ball becomes a prefab, so it is copied with it, and
        // Instantiate repoints the copy's audioRoll at the copy's own Roll source.
        player.audioRoll = Sound(roll, "roll");
        var death = new GameObject("Death Burst").AddComponent<ParticlesController>();
        // The death burst keeps the ball prefab and the ball keeps the burst prefab; since neither
        // lies in the other's tree, Instantiate leaves these fields pointing at the templates.
        death.playerPrefab = Engine.Prefab(prefab);
        player.particlesPrefab = Engine.Prefab(death.gameObject);
        // Instantiate while loading does not wake the copy; Load's final pass runs its Awake and
        // OnEnable with the rest of the scene.
        Object.Instantiate(prefab, start, Quaternion.identity).GetComponent<PlayerController>().movable = false;

        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.rotation = Quaternion.Euler(30, 0, 0);
        // With pitch 30, forward is (0, -0.5, 0.866), so six back from the level-one start (0,
        // 0.5, -1.5) is (0, 3.5, -6.7), a distance of 6 for CameraController.Start to measure.
        cam.transform.position = start - cam.transform.forward * 6;
        // Disabled, so Program.Screen lists only the opening or intro camera until something
        // enables this one.
        cam.AddComponent<Camera>().enabled = false;
        cam.AddComponent<CameraController>();
        Sound(cam, "music");
    }

    static void End(float y, float z)
    {
        var end = Trigger(Box("Level End", 0, y, z, 10, 2, 1)).AddComponent<CheckpointController>();
        end.type = CheckpointController.Type.LevelEnd;
        Sound(end.gameObject, "fanfare");
    }

    static GameObject Box(string name, float x, float y, float z, float width = 1, float height = 1, float depth = 1)
    {
        var box = new GameObject(name);
        box.transform.localPosition = new Vector3(x, y, z);
        box.transform.localScale = new Vector3(width, height, depth);
        return box;
    }

    static GameObject Solid(GameObject g)
    {
        g.AddComponent<Collider>();
        return g;
    }

    // A trigger box, as tall as the object times height.
    static GameObject Trigger(GameObject g, float height = 1)
    {
        var trigger = g.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(1, height, 1);
        return g;
    }

    static TMP_Text Text(string name, string text, Transform parent)
    {
        var label = new GameObject(name).AddComponent<TMP_Text>();
        label.transform.SetParent(parent, false);
        label.text = text;
        return label;
    }

    static AudioSource Sound(GameObject g, string clip)
    {
        var source = g.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }
}
