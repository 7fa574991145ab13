/*
 * Plays the game the way a player would. Each test loads a scene, places the player with Place,
 * runs frames with keys held or mouse values given, then checks scene objects, the sounds heard,
 * the save file or the active scene. A frame is 0.02 seconds of game time at time scale 1, so
 * Run(30) covers 0.6 seconds. The positions and frame counts depend on where objects stand in the
 * scenes, so moving scene objects means redoing these numbers.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each thing the player does, started as the player starts it.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Start_Game from the menu must delete an existing save, load build index 1, set the time
    /// scale back to 1 from the 0 set here, and hide the cursor. Quit only needs to set
    /// Application.quitting.
    /// </summary>
    [Fact]
    public void Menu_StartsANewGame_ShowsCredits_GoesBack_AndQuits()
    {
        Load(0);
        File.WriteAllText(SavePath, "old save");
        Time.timeScale = 0;
        Assert.True(Program.Click("Start_Game"));
        Assert.False(File.Exists(SavePath));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);

        Load(0);
        Program.Click("ToCredits");
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
        Program.Click("Load_Menu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Program.Click("Quit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void Walking_Accelerates_Turns_TiltsTheCamera_AndJumps()
    {
        Load(1);
        PlayerController p = Scenes.player;
        // Thirty frames of W (0.6 s) must bring the walk exactly to walkingSpeed and carry the
        // player past z 1.
        Run(30, KeyCode.W);
        Assert.Equal(p.walkingSpeed, p.currentWalkingSpeed);
        Assert.True(p.transform.position.z > 1);

        // Ten frames with mouse X at 5 must end at a yaw of 100 degrees. The last argument of
        // Assert.Equal compares to one decimal place.
        Program.Run(new KeyCode[0], 10, 5, 0);
        Assert.Equal(100, p.transform.localEulerAngles.y, 1);
        // Sixty frames of mouse Y at -1 must leave the pitch in the narrow band from 80 to 82.01,
        // so the test expects the tilt to stop near a limit.
        Program.Run(new KeyCode[0], 60, 0, -1);
        Assert.InRange(p.cam.transform.localEulerAngles.x, 80, 82.01f);

        // Space is held for one frame only, and ten more frames (0.2 s) must lift the player above
        // y 1.5.
        Run(1, KeyCode.Space);
        Run(10);
        Assert.True(p.transform.position.y > 1.5f);
    }

    [Fact]
    public void Walking_PushesARigidbody_AndSlidesOffAWallInTheAir()
    {
        Load(1);
        // Walking left (A) from x -1.2 must push the crate, giving it a velocity toward -x.
        Place(new Vector3(-1.2f, 1, 2));
        Run(30, KeyCode.A);
        Assert.True(Find("Crate").GetComponent<Rigidbody>().velocity.x < 0);

        // From y 3.9, pressing D for 5 frames and then letting go for 10 must lower x, so the
        // player slides back off the wall.
        Place(new Vector3(3.2f, 3.9f, 6));
        Run(5, KeyCode.D);
        float x = Scenes.player.transform.position.x;
        Run(10);
        Assert.True(Scenes.player.transform.position.x < x);
    }

    [Fact]
    public void StepSounds_FollowTheZones()
    {
        Load(1);
        Run(120, KeyCode.W);
        // Walking 120 frames (2.4 s) crosses the ground zones. Skip(1) drops the first step sound,
        // and the first three distinct sounds after it must be grass, wood and dirt, in that
        // order.
        string[] steps = heard.Where(n => n == "stepDirt" || n == "grassStep" || n == "woodStep").ToArray();
        Assert.Equal(new[] { "grassStep", "woodStep", "stepDirt" }, steps.Skip(1).Distinct().Take(3));
        Assert.Equal("stepDirt", Scenes.player.GetCurrentStepSound());
    }

    [Fact]
    public void Fear_FromAScaryZone_SlowsTheWalk_AndDistortsTheView()
    {
        Load(1);
        // Two frames at z 11.6 must raise fear to about 4, retag Scary as Untagged, play its three
        // sounds and distort the lens.
        Place(new Vector3(0, 1, 11.6f));
        Run(2);
        Assert.Equal(4, Scenes.player.fear, 1);
        Assert.Equal("Untagged", Find("Scary").tag);
        Assert.Contains("voice", heard);
        Assert.Contains("corner", heard);
        Assert.Contains("panic", heard);
        Assert.True(Scenes.player.cam.GetComponent<Visuals>().lensDistortion.intensity.value > 0);

        // Fifty frames of W are one second. Ending short of z -2, less than 3 units from -5, is
        // how the test detects the slowed walk.
        Place(new Vector3(0, 1, -5));
        Run(50, KeyCode.W);
        Assert.True(Scenes.player.transform.position.z < -2);
    }

    [Fact]
    public void LampAndArm_SwayWithWalkingAndTurning_AndSettleBack()
    {
        Load(1);
        Transform lamp = Scenes.player.GetLampTransform(), arm = Scenes.player.arm.transform;
        Vector3 rest = lamp.localPosition, armRest = arm.localPosition;
        Run(30, KeyCode.W);
        Assert.True(Vector3.Distance(lamp.localPosition, rest) > 0.02f);
        Assert.True(Vector3.Distance(arm.localPosition, armRest) > 0.02f);
        // Mouse X at 3 for ten frames must swing the lamp's yaw negative. eulerAngles wraps into 0
        // to 360, so -5 degrees reads as 355, inside the 180 to 359 range.
        Program.Run(new KeyCode[0], 10, 3, 0);
        Assert.InRange(lamp.localEulerAngles.y, 180, 359);

        // Three hundred idle frames (6 s) must settle the lamp within 0.001. Because of the same
        // wrap, the yaw check accepts values just above 0 or just under 360.
        Run(300);
        Assert.True(Vector3.Distance(lamp.localPosition, rest) < 0.001f);
        Assert.True(lamp.localEulerAngles.y < 0.1f || lamp.localEulerAngles.y > 359.9f);
    }

    [Fact]
    public void Interaction_HighlightsTurnsAndTakesTheItem()
    {
        Load(1);
        Place(new Vector3(0, 1, 17));
        Run(1);
        Assert.True(Scenes.highlight.active);
        Assert.Same(Scenes.key.transform, Scenes.highlight.transform.parent);

        // Holding Mouse0 while moving the mouse must turn the key and leave the player's yaw at 0.
        Program.Run(new[] { KeyCode.Mouse0 }, 5, 2, 0);
        Assert.NotEqual(0, Scenes.key.transform.localEulerAngles.y);
        Assert.Equal(0, Scenes.player.transform.localEulerAngles.y);

        // E takes the key. Once the key object is destroyed it reads as false through Object's
        // bool conversion.
        Run(1, KeyCode.E);
        Assert.Contains("cellarKey", GameManager.instance.keyList);
        Assert.False(Scenes.key);
        Assert.False(Scenes.highlight.active);
    }

    [Fact]
    public void Story_KeyGatedZoneWaitsForTheKey_AndOnSightZoneReactsToTheActivator()
    {
        Load(1);
        Place(new Vector3(2.5f, 1, 24));
        // Three frames in the key-gated zone without the key must leave the door standing.
        Run(3);
        Assert.True(Scenes.door.activeSelf);

        // CollectKey is called directly, and one more frame must open the door and raise fear to
        // about 4.
        Scenes.player.CollectKey("cellarKey");
        Run(1);
        Assert.False(Scenes.door.activeSelf);
        Assert.Equal(4, Scenes.player.fear, 1);

        Place(new Vector3(0, 1, 38));
        Run(2);
        Assert.True(Scenes.cutscene.activeSelf);
    }

    [Fact]
    public void Saving_NeedsTheKey_AndWritesTheState()
    {
        Load(1);
        Place(new Vector3(0, 1, 20.6f));
        // Without the key, the save point at z 20.6 writes no file.
        Run(2);
        Assert.False(File.Exists(SavePath));

        // Collecting the same key twice must still leave a single entry in the saved keyList.
        Scenes.player.CollectKey("cellarKey");
        Scenes.player.CollectKey("cellarKey");
        // The player steps away to z 17 and back, so the save point is entered again before the
        // file is read.
        Place(new Vector3(0, 1, 17));
        Run(2);
        Place(new Vector3(0, 1, 20.6f));
        Run(2);
        SaveGame save = Read();
        Assert.Equal(20.6f, save.posZ, 2);
        Assert.Equal(new[] { "cellarKey" }, save.keyList);
        Assert.True(save.rain);
        Assert.Equal("stepDirt", save.currentStepSound);
        Assert.Equal(new[] { true, true, false, false }, save.StoryState);
    }

    /// <summary>
    /// The save is XML for SaveGame. The using declaration closes the stream when the method
    /// returns.
    /// </summary>
    SaveGame Read()
    {
        using FileStream file = File.OpenRead(SavePath);
        return (SaveGame)new XmlSerializer(typeof(SaveGame)).Deserialize(file);
    }

    [Fact]
    public void Loading_TheRetryPutsBackTheSave()
    {
        Load(1);
        Scenes.player.CollectKey("cellarKey");
        // Visiting z 7 and 14, then switching off the rain and the door, builds the state the
        // retry must restore.
        Place(new Vector3(0, 1, 7));
        Run(2);
        Place(new Vector3(0, 1, 14));
        Run(2);
        Find("Rain").SetActive(false);
        Scenes.door.SetActive(false);
        Place(new Vector3(0, 1, 20.6f));
        Run(2);

        // Unlike the menu's Start_Game, the DeathUI retry must keep the save file and restore
        // position, key, door, rain, zone colliders and step sound from it.
        Find("DeathUI").GetComponent<ButtonControl>().Start_Game();
        Run(2);
        Assert.True(File.Exists(SavePath));
        Assert.Equal(20.6f, Scenes.player.transform.position.z, 2);
        Assert.True(GameManager.instance.HasKey("cellarKey"));
        Assert.False(Scenes.door.activeSelf);
        Assert.False(Find("Rain").activeSelf);
        Assert.False(Find("Whisper").GetComponent<BoxCollider>().enabled);
        Assert.True(Find("MusicBox").GetComponent<BoxCollider>().enabled);
        Assert.Equal("woodStep", Scenes.player.GetCurrentStepSound());
    }

    [Fact]
    public void Enemy_PatrolsChasesAndSearchesTheLastSeenPlace()
    {
        Load(1);
        Transform enemy = Scenes.enemy.transform;
        float top = 0, bottom = 100;
        // Over 300 frames, top keeps the farthest z. bottom starts recording only after top passes
        // 28.5, so it is the lowest z on the way back. For example, top 29, bottom 21 and a final
        // z of 23 pass.
        for (int i = 0; i < 300; i++)
        {
            Run(1);
            top = System.Math.Max(top, enemy.position.z);
            bottom = top > 28.5f ? System.Math.Min(bottom, enemy.position.z) : bottom;
        }
        Assert.True(top > 28.5f && bottom < 21.5f && enemy.position.z > bottom + 1);
        Assert.Contains("puppetStep", heard);

        Scenes.door.SetActive(false);
        Vector3 seen = new Vector3(2, 1, 24);
        // With the door off, standing at (2, 1, 24) for 20 frames must draw the enemy within 7
        // units.
        Place(seen);
        Run(20);
        float near = Vector3.Distance(enemy.position, seen);
        Assert.True(near < 7);

        // With the door back, 40 more frames must bring the enemy at least 2 units closer to that
        // place and keep it at x below 8.
        Scenes.door.SetActive(true);
        Run(40);
        Assert.True(Vector3.Distance(enemy.position, seen) < near - 2);
        Assert.True(enemy.position.x < 8);
    }

    [Fact]
    public void Death_TheKillOpensTheDeathScreen_WhichClosesAndRetries()
    {
        Load(1);
        // Facing 180 at (10, 1, 21.2), five frames must be enough for the kill. The player is
        // disabled, the camera moves under PlayerHead, and the enemy's animator is in its front
        // state.
        Place(new Vector3(10, 1, 21.2f), 180);
        Run(5);
        Assert.Contains("kill", heard);
        Assert.False(Scenes.player.enabled);
        Assert.Equal("PlayerHead", Scenes.player.cam.transform.parent.name);
        Assert.True(Scenes.enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("front"));

        // After 110 more frames the death screen is up with time scale 0, which makes
        // Time.deltaTime 0.
        Run(110);
        Assert.True(Scenes.deathScreen.activated);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("DeathUI").activeSelf);
        Assert.True(Scenes.deathScreen.uiCamera.activeSelf);
        Assert.False(Scenes.player.gameObject.activeSelf);

        Assert.True(Program.Click("Deactivate"));
        Assert.False(Scenes.deathScreen.activated);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Scenes.player.gameObject.activeSelf);
        Assert.True(Scenes.player.cam.gameObject.activeSelf);
    }

    [Fact]
    public void ZoneSounds_Trigger_Deactivator_AndMusicBox()
    {
        Load(1);
        // The whisper zone at z 13.6 plays once and must have its collider disabled afterward.
        Place(new Vector3(0, 1, 13.6f));
        Run(2);
        Assert.Contains("whisper", heard);
        Assert.False(Find("Whisper").GetComponent<BoxCollider>().enabled);

        Place(new Vector3(0, 1, 2));
        Run(2);
        Place(new Vector3(0, 1, 28));
        // After 110 frames at z 28, the music box and scrape must have played and the creeper must
        // be below z 35. The rain goes off within 100 more frames.
        Run(110);
        Assert.Contains("musicbox", heard);
        Assert.Contains("scrape", heard);
        Assert.True(Find("Creeper").transform.position.z < 35);
        Run(100);
        Assert.False(Find("Rain").activeSelf);
    }

    [Fact]
    public void AnimationSounds_Variation_Events_PlaySwitch_AndAnimationEnd()
    {
        Load(1);
        SoundVariation wind = Find("Wind").GetComponent<SoundVariation>();
        Run(1);
        Assert.InRange(wind.GetComponent<AudioSource>().pitch, 0.8f, 1.2f);
        // Over 300 frames the chime, break and gate sounds must come in exactly this order, and
        // the wind's SoundVariation must end disabled.
        Run(300);
        Assert.Equal(new[] { "chime0", "chime2", "gateOpen", "break", "chime1" },
            heard.Where(n => n.StartsWith("chime") || n == "break" || n == "gateOpen"));
        Assert.False(wind.enabled);
    }

    [Fact]
    public void Endings_TheEndingZone_AndTheCutscene_LoadTheCredits()
    {
        Load(1);
        // Reaching (-10, 1, 10) must load build index 2 within two frames.
        Place(new Vector3(-10, 1, 10));
        Run(2);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        Load(1);
        // At z 38 the cutscene must stop the music and remove the player. 210 frames (4.2 s)
        // later, all five cues must have played in order and Credits must be active.
        Place(new Vector3(0, 1, 38));
        Run(3);
        Assert.False(GameManager.instance.music.isPlaying);
        Assert.False(Scenes.player);
        Run(210);
        Assert.Equal(new[] { "cue0", "cue1", "cue2", "cue3", "cue4" }, heard.Where(n => n.StartsWith("cue")));
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Visuals_AnimatorProfile_DepthOfField_AndFace()
    {
        Load(1);
        PostProcessProfile profile = Find("PostFX").GetComponent<PostProcessVolume>().profile;
        // The vignette is set to 1 from outside, and one frame must bring it back to 0.4.
        profile.TryGetSettings(out Vignette vignette);
        vignette.intensity.value = 1;
        Run(1);
        Assert.Equal(0.4f, vignette.intensity.value);
        Visuals visuals = Scenes.player.cam.GetComponent<Visuals>();
        visuals.setDepthOfField(2.5f);
        Assert.Equal(2.5f, visuals.depthOfField.focusDistance.value);
        // The face's texture offset must lie in -1 to 1 and not be a whole number.
        Vector2 offset = Find("Face").GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex");
        Assert.InRange(offset.x, -1f, 1f);
        Assert.NotEqual(System.MathF.Round(offset.x), offset.x);
    }

    [Fact]
    public void Ambient_TheAnimalRunsAndGoes_TheSphereFollows()
    {
        Load(1);
        GameObject crow = Find("Crow");
        // After 100 frames (2 s) the crow must be at z 20 to one decimal and the wisp within 0.1
        // of the lamp. Sixty frames later the crow must read as destroyed.
        Run(100);
        Assert.Equal(20, crow.transform.position.z, 1);
        Assert.True(Vector3.Distance(Find("Wisp").transform.position, Scenes.player.GetLampTransform().position) < 0.1f);
        Run(60);
        Assert.False(crow);
    }

    /// <summary>
    /// FlipTriangle reverses the order inside each group of three indices, so 0 1 2 3 4 5 becomes 2
    /// 1 0 5 4 3. It is checked for byte, ushort, uint and int arrays.
    /// </summary>
    [Fact]
    public void FlipTriangle_ReversesEachTriangle_ForEveryIndexType()
    {
        Assert.Equal(new[] { 2, 1, 0, 5, 4, 3 }, new byte[] { 0, 1, 2, 3, 4, 5 }.FlipTriangle());
        Assert.Equal(new[] { 2, 1, 0 }, new ushort[] { 0, 1, 2 }.FlipTriangle());
        Assert.Equal(new[] { 2, 1, 0 }, new uint[] { 0, 1, 2 }.FlipTriangle());
        Assert.Equal(new[] { 2, 1, 0 }, new[] { 0, 1, 2 }.FlipTriangle());
    }
}
