using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is one launch: empty PlayerPrefs, the log captured, and at the end the game quit and
// every static of the game's scripts (events, GameConstants, singletons) back to its start value.
public abstract class SceneTest : IDisposable
{
    private readonly StringWriter log = new StringWriter();
    private readonly string prefsFile = Path.GetTempFileName();

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        Console.SetOut(TextWriter.Synchronized(log));
        ConsoliAds.Instance.productName = "Game";
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    public void Dispose()
    {
        Host.Quit();
        File.Delete(prefsFile);
        foreach (FieldInfo field in typeof(GameConstants).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly))
        {
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
    }

    protected static GameObject Make(string name, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(active);
        return gameObject;
    }

    // The enemy of the example's scene, under a parent, three units above the ground.
    protected static EnemyAI Enemy()
    {
        GameObject scene = Make("Scene");
        Program.Ground(scene);
        EnemyAI ai = Program.Enemy(Program.Child(scene, "EnemyRoot"));
        ai.transform.position = new Vector3(0, 3, 0);
        return ai;
    }

    // The example's HUD, activated; it drains a quarter of the timer a second.
    protected static GpUiManager Hud()
    {
        GameObject scene = Make("Scene", false);
        Program.Sound(scene);
        GpUiManager ui = Program.Hud(scene);
        ui.timeDecreaseAmount = 0.25f;
        ui.staminaIncreaseAmount = 0.5f;
        ui.staminaDecreaseAmount = 1f;
        scene.SetActive(true);
        return ui;
    }
}
