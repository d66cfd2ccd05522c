using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh scene from example/, with no saved values.</summary>
public abstract class SceneTest
{
    protected readonly GameScene scene;
    protected GameObject player => scene.player;
    protected movement move => player.GetComponent<movement>();
    protected scoreManager score => player.GetComponent<scoreManager>();
    protected powerupManager powerups => player.GetComponent<powerupManager>();

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        scene = GameScene.Build();
    }

    /// <summary>The first frame: Awake and Start.</summary>
    protected static void Begin() => GameScene.Wait(GameScene.FrameLength);

    protected static void Wait(float seconds) => GameScene.Wait(seconds);

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    protected void Touch(string obj, string other) => GameScene.Enter(Find(obj), GameScene.Thing(other, Find(obj).transform.position));

    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    protected static void Near(float expected, float actual) => Assert.Equal(expected, actual, 2);
}
