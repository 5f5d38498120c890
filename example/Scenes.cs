// Plays the part of the game's scene files: builds the menu and the game scene out of the game's
// own scripts with their fields set, as the scenes would hold them, then activates them. Prefabs
// stay inactive. The sounds are named clips: there are no sound files.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VoxelImporter;

public static class Scenes
{
    /// <summary>
    /// Each builder sets these when it runs, and Program.cs reads them. After a scene change, the
    /// old ones refer to killed objects, which test false; that is why startButton is false in the
    /// game scene.
    /// </summary>
    public static SceneChoose startButton, playAgain;
    public static VolumeController volume;
    public static Playercontroller player;
    public static UIManagement ui;
    public static StoryManagement story;

    /// <summary>
    /// Holds the root objects made since the last Activate, all inactive, so no Awake runs until
    /// the builder has set every field.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    // The project's layer names and its scenes in build order.
    public static void Install()
    {
        // Layer 8 is the one Prefab gives the small cats and layer 9 the one Monster gives the
        // monsters; the pond's layer 11 has no name.
        Host.layers[8] = "smallcat";
        Host.layers[9] = "Monster";
        // Cleared so that a second Install does not add the builders twice. Index 0 is the menu
        // and 1 the game, which is why both buttons get sceneNum 1.
        Host.scenes.Clear();
        Host.scenes.Add(Menu);
        Host.scenes.Add(Game);
    }

    public static void Menu()
    {
        var menu = Make("Menu");
        startButton = Make("Start", parent: menu).AddComponent<SceneChoose>();
        startButton.sceneNum = 1;
        volume = menu.AddComponent<VolumeController>();
        volume.bgmSlider = Make("BgmSlider", parent: menu).AddComponent<Slider>();
        volume.seSlider = Make("SeSlider", parent: menu).AddComponent<Slider>();
        Activate();
    }

    public static void Game()
    {
        // The ground under the monsters' spawn area, a pond on layer 11 that spawns avoid, and walls.
        Box(Make("Ground", new Vector3(2.5f, -0.5f, 8.5f), tag: "Plane"), new Vector3(110, 1, 110));
        // The ground spans x -52.5 to 57.5 and z -46.5 to 63.5, with its top at y 0, and the
        // pond's top is at y 0.1. The walls' inner faces stand at x -45 and 50 and at z -35 and
        // 52, and each wall is long enough to close the corners.
        Box(Make("Pond", new Vector3(-12, -0.95f, 12), layer: 11), new Vector3(12, 2.1f, 12));
        Box(Make("Wall", new Vector3(-46, 2, 8.5f), tag: "AirBox"), new Vector3(2, 6, 92));
        Box(Make("Wall", new Vector3(51, 2, 8.5f), tag: "AirBox"), new Vector3(2, 6, 92));
        Box(Make("Wall", new Vector3(2.5f, 2, -36), tag: "AirBox"), new Vector3(99, 6, 2));
        Box(Make("Wall", new Vector3(2.5f, 2, 53), tag: "AirBox"), new Vector3(99, 6, 2));

        var playerObject = Make("Player", new Vector3(0, 1.5f, 0), tag: "Player");
        playerObject.AddComponent<Rigidbody>();
        Box(playerObject, new Vector3(1, 1, 1), true);
        var materials = new[] { "cat", "yellow cat", "blue cat", "red cat" }.Select(n => new Material { name = n }).ToArray();
        playerObject.AddComponent<Renderer>().material = materials[0];
        playerObject.AddComponent<Animator>();
        player = playerObject.AddComponent<Playercontroller>();
        // Head is a child, so this position is local: half a unit along the player's own z axis.
        player.head = Make("Head", new Vector3(0, 0, 0.5f), playerObject);
        player.catmaterial = materials;

        var audioObject = Make("AudioController");
        var audio = audioObject.AddComponent<AudioManager>();
        audio.bgmSource = audioObject.AddComponent<AudioSource>();
        audio.seSource = audioObject.AddComponent<AudioSource>();
        // Gives each public AudioClip field a clip named after that field, so the stub's sound
        // lines print names such as eatCatSE.
        foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(audio, new AudioClip { name = field.Name });

        var cameraObject = Make("Main Camera", new Vector3(0, 11.5f, -8), tag: "MainCamera");
        // Pitched 50 degrees down, the camera's forward axis is (0, -0.766, 0.643), so as built
        // the screen centre looks at the ground near (0, 0, 1.65).
        cameraObject.transform.rotation = Quaternion.Euler(50, 0, 0);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraController>().transformLookAt = playerObject.transform;
        cameraObject.AddComponent<TouchExplosion>();

        var voxel = Make("Voxel", new Vector3(8, 0, 20));
        voxel.AddComponent<RigidbodyDisable>();
        for (int i = 0; i < 8; i++)
        {
            // The bits of i give the offset: i = 6 (binary 110) gives local (0, 1.5, 1), which is
            // world (8, 1.5, 21). Together the pieces form a 2 by 2 by 2 block resting on y 0.
            var piece = Make("Piece", new Vector3(i & 1, 0.5f + (i >> 1 & 1), i >> 2 & 1), voxel);
            piece.AddComponent<Rigidbody>();
            Box(piece, new Vector3(1, 1, 1));
            piece.AddComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds { size = new Vector3(1, 1, 1) } };
            piece.AddComponent<RigidbodyEnable>();
        }

        var canvas = Make("Canvas");
        ui = canvas.AddComponent<UIManagement>();
        ui.player = playerObject;
        ui.gameWindow = Make("GameWindow", parent: canvas);
        ui.text = Make("Score", parent: ui.gameWindow).AddComponent<Text>();
        ui.gameOverWindow = Make("GameOverWindow", parent: canvas);
        // As a child, this window stays off when the canvas is activated. Program.cs tests its
        // activeSelf to send Return to play again and to print the final text.
        ui.gameOverWindow.SetActive(false);
        ui.finalText = Make("FinalText", parent: ui.gameOverWindow).AddComponent<Text>();
        playAgain = Make("PlayAgain", parent: ui.gameOverWindow).AddComponent<SceneChoose>();
        playAgain.sceneNum = 1;

        var bigCat = Make("BigCat", new Vector3(-20, 1.5f, 20), tag: "enemy");
        Box(bigCat, new Vector3(2, 2, 2), true);
        bigCat.AddComponent<SelfRotation>().speed = 90;

        var storyObject = Make("StoryController");
        story = storyObject.AddComponent<StoryManagement>();
        story.subtitle = storyObject.AddComponent<Text>();
        story.player = playerObject;
        for (int i = 0; i < 3; i++)
        {
            story.cat[i] = Prefab("SmallCat", "box", 8);
            Box(story.cat[i], new Vector3(1, 1, 1), true);
            story.cat[i].AddComponent<Followmove>().color = i + 1;
        }

        var warnCircle = Prefab("WarnCircle");
        var emptyTarget = Prefab("EmptyTarget");
        var yellow = Monster("MonsterYellow").AddComponent<monsterAIYellow>();
        yellow.Trap = Trap(2);
        yellow.warnCircle = warnCircle;
        yellow.EmptyTarget = emptyTarget;
        yellow.Bullet = Bullet("YellowBullet", "yellowBullet");
        yellow.Bullet.AddComponent<bulletAI>();
        var blue = Monster("Monster").AddComponent<monsterAIBlue>();
        blue.Trap = Trap(3);
        blue.warnCircle = warnCircle;
        blue.warning = Prefab("Warning");
        blue.Bullet = Prefab("Beam", "buleBullet");
        // The box is 20 long on the local x axis and is shifted by 10, so it runs from the beam's
        // origin out to 20 in local units.
        Box(blue.Bullet, new Vector3(20, 1, 1), true).center = new Vector3(10, 0, 0);
        blue.Bullet.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        blue.Bullet.AddComponent<blueBulletAI>();
        var red = Monster("MonsterRed").AddComponent<monsterAIRed>();
        red.Trap = Trap(1);
        red.warnCircle = warnCircle;
        red.EmptyTarget = emptyTarget;
        red.Bullet = Bullet("RedBullet", "redBullet");
        red.Bullet.AddComponent<redBulletAI>();
        story.monster = new[] { yellow.gameObject, blue.gameObject, red.gameObject };
        Activate();
    }

    /// <summary>
    /// The parent is set before localPosition, so at is local for a child and a world position for
    /// a root. A root is turned off and queued for Activate. A child stays active itself but is
    /// inactive in the hierarchy until its root is turned on.
    /// </summary>
    static GameObject Make(string name, Vector3 at = default, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        var o = new GameObject(name) { tag = tag, layer = layer };
        if (parent) o.transform.parent = parent.transform;
        else
        {
            o.SetActive(false);
            roots.Add(o);
        }
        o.transform.localPosition = at;
        return o;
    }

    /// <summary>
    /// Once out of roots, the object stays an inactive root: Host gives it no Awake, Start or
    /// Update, yet the next scene load still kills it.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged", int layer = 0)
    {
        var o = Make(name, tag: tag, layer: layer);
        roots.Remove(o);
        return o;
    }

    static void Activate()
    {
        // Turning a root on wakes its behaviours and those of its active children; their Start
        // runs on the next frame.
        foreach (var o in roots) o.SetActive(true);
        roots.Clear();
    }

    static BoxCollider Box(GameObject o, Vector3 size, bool isTrigger = false)
    {
        var box = o.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    static GameObject Monster(string tag)
    {
        var monster = Prefab(tag, tag, 9);
        monster.AddComponent<Rigidbody>();
        Box(monster, new Vector3(2, 2, 2));
        return monster;
    }

    static GameObject Trap(int color)
    {
        var trap = Prefab("Trap", "Trap");
        Box(trap, new Vector3(1, 1, 1), true);
        trap.AddComponent<TrapController>().collor = color;
        return trap;
    }

    static GameObject Bullet(string name, string tag)
    {
        var bullet = Prefab(name, tag);
        bullet.AddComponent<Rigidbody>().isKinematic = true;
        Box(bullet, new Vector3(0.5f, 0.5f, 0.5f), true);
        return bullet;
    }
}
