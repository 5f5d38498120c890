using UnityEngine;
using Xunit;

// The engine stand-in's scene is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game scene as the example builds it, built anew for each test, and what the tests put in it.
static class Game
{
    // The scene after its first frame.
    public static Playercontroller Load()
    {
        Host.Clear();
        Scenes.Install();
        Scenes.Game();
        Host.Frame();
        return Scenes.player;
    }

    // A trigger box with this tag where the player is.
    public static GameObject Touch(string tag, Vector3 offset = default)
    {
        var thing = new GameObject(tag) { tag = tag };
        thing.transform.position = Scenes.player.transform.position + offset;
        thing.AddComponent<BoxCollider>().isTrigger = true;
        return thing;
    }

    // A small cat of the story's prefab where the player is.
    public static GameObject Cat(int color) =>
        GameObject.Instantiate(Scenes.story.cat[color - 1], Scenes.player.transform.position, Quaternion.identity);

    public static Vector3 Moved(Transform transform, float seconds, params KeyCode[] keys)
    {
        var from = transform.position;
        Host.Press(keys);
        Host.Run(seconds);
        return transform.position - from;
    }

    public static void Near(Vector3 expected, Vector3 actual, float within = 0.1f) =>
        Assert.True(Vector3.Distance(expected, actual) < within, $"{actual} is not {expected}");
}
