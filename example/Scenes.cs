/*
 * Builds each scene's objects in code and registers the builders in build order: MainMenu is 0,
 * Level is 1 and Credits is 2. Each builder clears the shared buttons table, and Level also clears
 * the watched list, so Program sees only the current scene's buttons and objects. Private
 * serialized fields are filled by name through Engine.Set. The static fields hand the player,
 * enemy, death screen, highlight, key, door and cutscene to Program's reports. Builders run during
 * a scene load, before any object is woken, so every reference is in place before Awake or Start
 * reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds in code what the game's scenes hold. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Maps a button name to the object whose activeInHierarchy decides whether the button can be
    /// clicked, and to the action the click runs.
    /// </summary>
    public static readonly Dictionary<string, (GameObject ui, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();
    public static readonly List<GameObject> watched = new List<GameObject>();
    public static GameManager manager;
    public static PlayerController player;
    public static EnemyController enemy;
    public static DeathScreen deathScreen;
    public static Highlight highlight;
    public static GameObject key, door, cutscene;

    /// <summary>
    /// Layers 0 and 2 are Unity's built-in Default and Ignore Raycast layers. Layers 8 and 9 are
    /// used here for the player and for items that can be taken.
    /// </summary>
    const int Default = 0, IgnoreRaycast = 2, PlayerLayer = 8, InteractiveLayer = 9;

    public static void Register()
    {
        // The order of these calls fixes the build indexes, so Program's LoadScene(0) opens the
        // menu.
        SceneManager.AddScene("MainMenu", Menu);
        SceneManager.AddScene("Level", Level);
        SceneManager.AddScene("Credits", Credits);
    }

    static void Menu()
    {
        buttons.Clear();
        GameObject menu = Obj("Menu", Vector3.zero);
        ButtonControl control = menu.AddComponent<ButtonControl>();
        CreditsButton credits = menu.AddComponent<CreditsButton>();
        // All three menu buttons share the menu object, so they show and hide together.
        buttons["Start_Game"] = (menu, control.Start_Game);
        buttons["ToCredits"] = (menu, credits.ToCredits);
        buttons["Quit"] = (menu, control.Quit);
    }

    static void Credits()
    {
        buttons.Clear();
        GameObject credits = Obj("Credits", Vector3.zero);
        ButtonControl control = credits.AddComponent<ButtonControl>();
        credits.AddComponent<Text>().text = "Credits";
        buttons["Load_Menu"] = (credits, control.Load_Menu);
        buttons["Quit"] = (credits, control.Quit);
    }

    static void Level()
    {
        buttons.Clear();
        watched.Clear();
        GameObject gm = Obj("GameManager", Vector3.zero);
        AudioManager audio = gm.AddComponent<AudioManager>();
        // Lookups by name through AudioManager.GetAudioClip must match these names; "stepDirt" is
        // also GameManager's starting currentStepSound.
        Engine.Set(audio, "clips", Clips("puppetStep", "corner", "panic", "grassStep", "woodStep", "stepDirt"));
        // The AudioManager and its clips are set before the GameManager is added, and the player,
        // machines and rain are set below. All of them are in place when GameManager.Awake
        // restores a save.
        manager = gm.AddComponent<GameManager>();
        manager.audioManager = audio;
        // Music and rain play when woken because of playOnAwake; their 600-second length keeps
        // them playing for a long run.
        manager.music = Sound(gm, "music", 600, true);
        manager.rain = Watch(Obj("Rain", new Vector3(0, 5, 10)));
        Sound(manager.rain, "rain", 600, true);

        // The floor is 60 by 130 centred at z 30, so its top at y 0 spans z from -35 to 95.
        Box(Obj("Floor", new Vector3(0, -0.5f, 30)), new Vector3(60, 1, 130), false);
        Box(Obj("Wall", new Vector3(4, 2, 6)), new Vector3(0.5f, 4, 32), false);
        // The two walls at x 4 span z -10 to 22 and z 26 to 100, and the 4-unit door at z 24 fills
        // the gap from 22 to 26.
        Box(Obj("Wall", new Vector3(4, 2, 63)), new Vector3(0.5f, 4, 74), false);
        door = Watch(Obj("CellarDoor", new Vector3(4, 2, 24)));
        Box(door, new Vector3(0.5f, 4, 4), false);
        GameObject crate = Obj("Crate", new Vector3(-2.5f, 0.5f, 2));
        Box(crate, Vector3.one, false);
        crate.AddComponent<Rigidbody>();

        // BuildPlayer must come before BuildAmbience, which reads the player's lamp.
        // BuildDeathScreen adds its buttons after the Clear above, so they are the only buttons in
        // Level.
        BuildPlayer();
        BuildZones();
        BuildEnemy();
        BuildDeathScreen();
        BuildAmbience();
    }

    static void BuildPlayer()
    {
        GameObject p = Watch(Obj("Player", new Vector3(0, 1, 0), "Player", PlayerLayer));
        // The CharacterController is passed in, so Box sizes it instead of adding a BoxCollider.
        Box(p, new Vector3(1, 2, 1), false, p.AddComponent<CharacterController>());
        p.AddComponent<AudioSource>();
        // The same component is both Scenes.player and the manager's Player.
        player = manager.Player = p.AddComponent<PlayerController>();
        Animator death = p.AddComponent<Animator>();
        death.runtimeAnimatorController = Controller(State("idle", 1), State("deathFrontPuppet", 2));
        // Disabled, so Engine.Step does not advance the death animation until something enables
        // it.
        death.enabled = false;

        // The camera, lamp, arm and activator are children of the player or camera, so they move
        // with the player.
        GameObject cam = Obj("Camera", new Vector3(0, 1.7f, 0), "MainCamera", PlayerLayer, p.transform);
        cam.AddComponent<Camera>();
        Sound(cam, "voice", 2);
        Visuals visuals = cam.AddComponent<Visuals>();
        Profile(cam, false);
        GameObject lamp = Obj("Lamp", new Vector3(0.3f, 1.4f, 0.5f), "Untagged", PlayerLayer, cam.transform);
        GameObject arm = Obj("Arm", new Vector3(-0.3f, 1.3f, 0.4f), "Untagged", PlayerLayer, cam.transform);

        // A trigger 1.5 ahead of the camera. PlayerArea gets OnTriggerEnter from items and the
        // enemy overlapping it.
        GameObject box = Obj("Activator", new Vector3(0, 1.7f, 1.5f), "Activator", IgnoreRaycast, cam.transform);
        Box(box, new Vector3(1, 1, 2), true);
        PlayerArea area = box.AddComponent<PlayerArea>();
        highlight = Obj("Highlight", Vector3.zero).AddComponent<Highlight>();
        highlight.gameObject.AddComponent<MeshFilter>();
        Engine.Set(area, "highlight", highlight);

        Engine.Set(player, "visuals", visuals);
        Engine.Set(player, "activatorBox", area);
        Engine.Set(player, "lamp", lamp.AddComponent<Lamp>());
        player.arm = arm.AddComponent<Arm>();
    }

    /// <summary>
    /// Zones are laid along z in front of the player, who starts at z 0: RainStop at 2, Grass 4,
    /// Wood 7, Dirt 10, Scary 13, Whisper 15, the key at 19, the save point at 22, the cellar at
    /// 24, the music box at 28, the cutscene zone at 40. With the default depth of 2, Grass covers
    /// z 3 to 5.
    /// </summary>
    static void BuildZones()
    {
        Zone("Grass", new Vector3(0, 1, 4), "GrassArea");
        Zone("Wood", new Vector3(0, 1, 7), "WoodArea");
        Zone("Dirt", new Vector3(0, 1, 10), "DirtArea");
        SoundDeactivator rainStop = Zone("RainStop", new Vector3(0, 1, 2)).AddComponent<SoundDeactivator>();
        rainStop.soundSource = manager.rain.GetComponent<AudioSource>();
        rainStop.toDeactivate = manager.rain;
        Zone("Scary", new Vector3(0, 1, 13), "Scary");

        GameObject whisper = Zone("Whisper", new Vector3(0, 1, 15));
        Sound(whisper, "whisper", 3);
        whisper.AddComponent<SoundTrigger>();
        // GameManager.SetSoundStates restores the whisper's BoxCollider enabled flag from this
        // machine's entry 0.
        manager.soundTriggers = Machine("SoundTriggers", whisper);

        key = Watch(Obj("Key", new Vector3(0, 1.5f, 19), "Untagged", InteractiveLayer));
        Box(key, new Vector3(0.4f, 0.4f, 0.4f), false);
        key.AddComponent<MeshFilter>().mesh = new Mesh { name = "key" };
        // Taking the key passes "cellarKey" to the player's CollectKey.
        Engine.Set(key.AddComponent<Interactive>(), "key", "cellarKey");

        SaveTrigger save = Zone("SavePoint", new Vector3(0, 1, 22)).AddComponent<SaveTrigger>();
        save.keyRequired = true;
        save.key = "cellarKey";

        // Sized 2 by 3 by 4 at x 2.5, it covers x 1.5 to 3.5 and z 22 to 26, just in front of the
        // door.
        GameObject cellar = Zone("CellarZone", new Vector3(2.5f, 1, 24), "Untagged", new Vector3(2, 3, 4));
        Story(cellar, door, false, "cellarKey", false, true);

        GameObject musicBox = Zone("MusicBox", new Vector3(0, 1, 28));
        Sound(musicBox, "musicbox", 30);
        musicBox.AddComponent<SoundTrigger>();
        manager.musicTriggers = Machine("MusicTriggers", musicBox);
        GameObject creeper = Watch(Obj("Creeper", new Vector3(-3, 1, 36)));
        Sound(creeper, "scrape", 0.5f);
        creeper.AddComponent<MusicBoxPuzzle>().musicBox = musicBox;

        cutscene = Watch(Obj("Cutscene", new Vector3(0, 1, 44)));
        // Inactive at load, and Engine.Wake skips inactive objects, so the cutscene's scripts do
        // not wake with the scene.
        cutscene.SetActive(false);
        GetThePlayer getThePlayer = cutscene.AddComponent<GetThePlayer>();
        Engine.Set(getThePlayer, "source", Sound(cutscene, "cue0", 1));
        Engine.Set(getThePlayer, "clips", Clips("cue0", "cue1", "cue2", "cue3", "cue4"));
        AnimatorState scene = State("cutscene", 4, new EndingABehaviour());
        // Events at 0.5, 1.0, 1.5, 2.0 and 2.5 seconds call Play0 to Play4, all within the
        // 4-second state.
        for (int i = 0; i < 5; i++)
            scene.events.Add(new AnimationEvent { time = 0.5f + i * 0.5f, function = "Play" + i });
        cutscene.AddComponent<Animator>().runtimeAnimatorController = Controller(scene);
        GameObject cutsceneZone = Zone("CutsceneZone", new Vector3(0, 1, 40));
        Story(cutsceneZone, cutscene, true, "", true, false);

        // A save stores story states by index, with the cellar at 0 and the cutscene zone at 1, so
        // changing this order would restore each state onto the wrong story.
        manager.storyMachine = Machine("StoryMachine", cellar, cutsceneZone);
        Zone("Ending", new Vector3(-10, 1, 10), "Untagged", new Vector3(2, 3, 6)).AddComponent<Ending>();
    }

    static void BuildEnemy()
    {
        GameObject e = Obj("Puppet", new Vector3(10, 1, 20), "Enemy", Default);
        // A trigger, so the activator box can report the enemy being in sight.
        Box(e, new Vector3(1, 2, 1), true);
        e.AddComponent<NavMeshAgent>();
        e.AddComponent<AudioSource>();
        // Idle is the first state and so the default; CharacterAnimator.Walk triggers "walk".
        e.AddComponent<Animator>().runtimeAnimatorController = Controller(State("idle", 1), State("walk", 1));
        enemy = e.AddComponent<EnemyController>();
        enemy.walkPoints = new[] { Obj("WalkPoint", new Vector3(10, 1, 20)), Obj("WalkPoint", new Vector3(10, 1, 30)) };
        enemy.head = Obj("Head", new Vector3(10, 2, 20), "Untagged", Default, e.transform);
        GameObject face = Obj("Face", new Vector3(10, 2, 20.2f), "Untagged", Default, enemy.head.transform);
        face.AddComponent<MeshRenderer>();
        face.AddComponent<FaceGenerator>();
        Engine.Set(enemy, "playerHead", Obj("PlayerHead", new Vector3(10, 1.8f, 20.6f), "Untagged", Default, e.transform).transform);
        Engine.Set(enemy, "killEffect", Sound(Obj("KillSound", new Vector3(10, 1, 20), "Untagged", Default, e.transform), "kill", 2));
        // Each name is used both for the object and for the EnemyController field that receives
        // its Rigidbody.
        foreach (string part in new[] { "bodyRigidBody", "RArmRigidBody", "LArmRigidBody" })
            Engine.Set(enemy, part, Obj(part, new Vector3(10, 1.5f, 20), "Untagged", Default, e.transform).AddComponent<Rigidbody>());
        // Starts in "static". CharacterAnimator.Kill swaps this controller in and triggers "front"
        // or "behind".
        Engine.Set(enemy, "staticAnimController", Controller(State("static", 1), State("front", 2, new KillingBehaviour()), State("behind", 2, new KillingBehaviour())));
    }

    static void BuildDeathScreen()
    {
        GameObject d = Obj("DeathScreen", Vector3.zero);
        deathScreen = d.AddComponent<DeathScreen>();
        d.AddComponent<Animator>().runtimeAnimatorController = Controller(State("closed", 1), State("open", 1), State("close", 1));
        Sound(d, "deathScreen", 3);
        GameObject ui = Watch(Obj("DeathUI", Vector3.zero));
        // Hidden and watched. The buttons below point at this object, so they can be clicked only
        // while the death UI is shown.
        ui.SetActive(false);
        ButtonControl control = ui.AddComponent<ButtonControl>();
        Engine.Set(deathScreen, "ui", ui);
        Engine.Set(deathScreen, "title", ui.AddComponent<Text>());
        deathScreen.uiCamera = Obj("UICamera", Vector3.zero);
        deathScreen.uiCamera.SetActive(false);
        GameObject visuals = Obj("DeathVisuals", Vector3.zero);
        visuals.SetActive(false);
        Profile(visuals, false);
        Engine.Set(deathScreen, "visuals", visuals.AddComponent<Visuals>());
        // Gives GameManager.OpenDeathScreen its target.
        Engine.Set(manager, "deathScreen", deathScreen);
        buttons["Start_Game"] = (ui, control.Start_Game);
        buttons["Load_Menu"] = (ui, control.Load_Menu);
        buttons["Deactivate"] = (ui, deathScreen.Deactivate);
    }

    static void BuildAmbience()
    {
        GameObject crow = Watch(Obj("Crow", new Vector3(-5, 3, 15)));
        Animal animal = crow.AddComponent<Animal>();
        Engine.Set(animal, "speed", 2.5f);
        Engine.Set(animal, "time", 3f);

        GameObject wisp = Obj("Wisp", new Vector3(0, 2, -1));
        wisp.AddComponent<Rigidbody>();
        // Reads the lamp that BuildPlayer set, so that method must already have run.
        Engine.Set(wisp.AddComponent<Sphere>(), "toFollow", player.GetLampTransform().gameObject);

        GameObject fx = Obj("PostFX", Vector3.zero);
        Profile(fx, true);
        VisualAnimator animator = fx.AddComponent<VisualAnimator>();
        animator._vignette = 0.4f;
        animator._saturation = -30;

        GameObject wind = Obj("Wind", new Vector3(-8, 2, 20));
        Sound(wind, "wind", 10, true);
        SoundVariation variation = wind.AddComponent<SoundVariation>();
        Engine.Set(variation, "minPitch", 0.8f);
        Engine.Set(variation, "maxPitch", 1.2f);
        Engine.Set(variation, "timer", true);
        Engine.Set(variation, "time", 3f);

        GameObject chimes = Obj("Chimes", new Vector3(-3, 2, 8));
        Sound(chimes, "chime0", 1);
        SoundAnimation sounds = chimes.AddComponent<SoundAnimation>();
        Engine.Set(sounds, "audioClips", Clips("chime0", "chime1", "chime2", "break"));
        Engine.Set(sounds, "audioClipNumber", 1);
        AnimatorState swing = State("swing", 5);
        swing.events.Add(new AnimationEvent { time = 1, function = "Play0" });
        swing.events.Add(new AnimationEvent { time = 2, function = "Play2" });
        // Unlike the other events, the event at 4 seconds has a value, so it sets a field named
        // "play" on the chimes' scripts instead of calling a method.
        swing.events.Add(new AnimationEvent { time = 3, function = "PlayBreak" });
        swing.events.Add(new AnimationEvent { time = 4, function = "play", value = true });
        chimes.AddComponent<Animator>().runtimeAnimatorController = Controller(swing);

        GameObject gate = Obj("Gate", new Vector3(-3, 1, 30));
        Sound(gate, "gateOpen", 2);
        AnimatorState opening = State("opening", 2);
        // After the 2-second "opening" state, the animator moves on to "done" by itself.
        opening.next = "done";
        gate.AddComponent<Animator>().runtimeAnimatorController = Controller(opening, State("done", 1));
        gate.AddComponent<OnAnimationEndSound>();
    }

    /// <summary>
    /// The position is set before the parent is attached.
    /// </summary>
    static GameObject Obj(string name, Vector3 position, string tag = "Untagged", int layer = Default, Transform parent = null)
    {
        GameObject o = new GameObject(name) { tag = tag, layer = layer };
        o.transform.position = position;
        o.transform.SetParent(parent);
        return o;
    }

    static GameObject Watch(GameObject o)
    {
        watched.Add(o);
        return o;
    }

    /// <summary>
    /// Zones are triggers on the Ignore Raycast layer, 6 by 3 by 2 unless a size is given.
    /// </summary>
    static GameObject Zone(string name, Vector3 position, string tag = "Untagged", Vector3? size = null)
    {
        GameObject zone = Obj(name, position, tag, IgnoreRaycast);
        Box(zone, size ?? new Vector3(6, 3, 2), true);
        return zone;
    }

    static void Box(GameObject o, Vector3 size, bool trigger, Collider collider = null)
    {
        collider = collider ?? o.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = trigger;
    }

    static AudioClip Clip(string name, float length = 1) => new AudioClip(name, length);

    static AudioClip[] Clips(params string[] names) => Array.ConvertAll(names, n => Clip(n));

    /// <summary>
    /// playOnAwake defaults to false here, so only sources built with true start when the scene
    /// wakes.
    /// </summary>
    static AudioSource Sound(GameObject o, string clip, float length, bool playOnAwake = false)
    {
        AudioSource source = o.AddComponent<AudioSource>();
        source.clip = Clip(clip, length);
        source.playOnAwake = playOnAwake;
        return source;
    }

    static void Story(GameObject zone, GameObject objects, bool setTo, string key, bool onSight, bool toScare)
    {
        Story story = zone.AddComponent<Story>();
        Engine.Set(story, "objects", objects);
        Engine.Set(story, "setTo", setTo);
        Engine.Set(story, "key", key);
        // keyRequired follows from the key, so a story built with "" needs no key.
        Engine.Set(story, "keyRequired", key != "");
        Engine.Set(story, "onSight", onSight);
        Engine.Set(story, "toScare", toScare);
    }

    static StoryMachine Machine(string name, params GameObject[] entries)
    {
        StoryMachine machine = Obj(name, Vector3.zero).AddComponent<StoryMachine>();
        machine.storyMachine = entries;
        return machine;
    }

    /// <summary>
    /// False adds lens distortion, vignette and depth of field; true also adds motion blur, bloom
    /// and colour grading.
    /// </summary>
    static void Profile(GameObject o, bool all)
    {
        PostProcessProfile profile = o.AddComponent<PostProcessVolume>().profile;
        profile.AddSettings<LensDistortion>();
        profile.AddSettings<Vignette>();
        profile.AddSettings<DepthOfField>();
        if (!all)
            return;
        profile.AddSettings<MotionBlur>();
        profile.AddSettings<Bloom>();
        profile.AddSettings<ColorGrading>();
    }

    static AnimatorState State(string name, float length, params StateMachineBehaviour[] behaviours) =>
        new AnimatorState { name = name, length = length, behaviours = new List<StateMachineBehaviour>(behaviours) };

    static RuntimeAnimatorController Controller(params AnimatorState[] states) =>
        new RuntimeAnimatorController { states = new List<AnimatorState>(states) };
}
