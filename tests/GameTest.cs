/*
 * Resets the static engine state before each test: the scene manager, persistentDataPath set to
 * the test's folder, the quit flag, and input with no keys or mouse movement. It also hooks a
 * handler that adds the clip name of each sound played to heard. Parallel runs are off for the
 * assembly because this state is static, so one test would overwrite another's.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game's scenes from the example in a save folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dir = Directory.CreateTempSubdirectory("game-test").FullName;
    protected readonly List<string> heard = new List<string>();
    protected string SavePath => dir + "/SaveData.dat";

    protected GameTest()
    {
        SceneManager.Reset();
        Application.persistentDataPath = dir;
        Application.quitting = false;
        Input.Set(new KeyCode[0], 0, 0);
        AudioSource.played += Heard;
        Scenes.Register();
    }

    void Heard(AudioSource source) => heard.Add(source.clip.name);

    protected void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    protected static void Run(int frames, params KeyCode[] keys) => Program.Run(keys, frames);

    protected static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    protected static void Place(Vector3 position, float facing = 0)
    {
        Scenes.player.transform.position = position;
        Scenes.player.transform.rotation = Quaternion.Euler(0, facing, 0);
    }

    public void Dispose()
    {
        // played is a static event, so the handler must be removed here or a finished test would
        // keep recording into its own list.
        AudioSource.played -= Heard;
        Directory.Delete(dir, true);
    }
}
