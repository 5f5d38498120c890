/*
 * Spawns the story's monster prefabs in front of a player held still and checks which shots appear
 * and when: the shared chase, trap and range rules, the blue beam, the red lob and the yellow
 * ring. It also checks where the story object places new cats and monsters. Shots are found by tag
 * among active scene objects. NewShots runs frames itself, so its seconds add to the time that
 * later asserts count on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MonsterTests
{
    readonly Playercontroller player = Game.Load();

    GameObject Spawn(int type, Vector3 at) => GameObject.Instantiate(Scenes.story.monster[type], at, Quaternion.identity);

    /// <summary>
    /// The tags are matched as they stand, and an inactive shot is not counted.
    /// </summary>
    static GameObject[] Shots() =>
        Host.Scene.Where(o => o.activeSelf && (o.tag == "yellowBullet" || o.tag == "buleBullet" || o.tag == "redBullet")).ToArray();

    // The shots that appear during these seconds.
    static HashSet<GameObject> NewShots(float seconds)
    {
        var before = Shots();
        var seen = new HashSet<GameObject>();
        // Steps about seconds / Time.deltaTime frames, rounding a fractional count up.
        for (int i = 0; i < seconds / Time.deltaTime; i++)
        {
            Host.Frame();
            // Collecting every frame keeps a shot that appears and is gone again within the
            // window.
            seen.UnionWith(Shots());
        }
        seen.ExceptWith(before);
        return seen;
    }

    [Theory]
    [InlineData(0, 2)]
    [InlineData(1, 3)]
    [InlineData(2, 1)]
    public void AMonsterChasesDropsItsTrapAndOnlyThenShootsWithinRangeUntilTheStoryStops(int type, int trapColor)
    {
        player.speed = 0;
        var monster = Spawn(type, new Vector3(0, 1.5f, 30));
        var ai = monster.GetComponent<MonoBehaviour>();
        Assert.Empty(NewShots(1.9f));
        Assert.Empty(monster.GetComponentsInChildren<TrapController>());
        // No shot and no trap for 1.9 s while the monster closes in at 2 units a second along z:
        // 30 - 2 * 1.9 = 26.2.
        Game.Near(new Vector3(0, 1.5f, 30 - 2 * 1.9f), monster.transform.position);
        Host.Run(0.2f);
        // At 2.1 s the trap is a child of the monster, with the colour given for its type: 0 gives
        // 2, 1 gives 3, 2 gives 1.
        Assert.Equal(trapColor, Assert.Single(monster.GetComponentsInChildren<TrapController>()).collor);
        Assert.NotEmpty(NewShots(2));

        // radarRange is set by reflection because the script is only known here as a
        // MonoBehaviour; with a range of 5 the player is out of reach, so the shots must stop.
        ai.GetType().GetField("radarRange").SetValue(ai, 5f);
        // The first window is thrown away so that shots fired just before the change do not count.
        NewShots(2);
        Assert.Empty(NewShots(2));
        ai.GetType().GetField("radarRange").SetValue(ai, 50f);
        Assert.NotEmpty(NewShots(2));

        // StopAttack on the story object ends this monster's shooting, again after one discarded
        // window.
        Scenes.story.gameObject.SendMessage("StopAttack");
        NewShots(2);
        Assert.Empty(NewShots(3));
    }

    [Theory]
    [InlineData(-12)]
    [InlineData(12)]
    public void TheBlueMonsterWarnsThenFiresAGrowingBeamAtThePlayer(float x)
    {
        player.speed = 0;
        var monster = Spawn(1, new Vector3(x, 1.5f, 16));
        Host.Run(2.6f);
        // Instantiate appends (Clone) to the warning prefab's name; its local x axis must point at
        // the player before any shot exists.
        var warning = monster.GetComponentsInChildren<Transform>().Single(t => t.gameObject.name == "Warning(Clone)");
        var toPlayer = player.transform.position - monster.transform.position;
        Game.Near(toPlayer.normalized, warning.rotation * new Vector3(1, 0, 0));
        Assert.Empty(Shots());

        Host.Run(0.46f);
        var beam = Assert.Single(Shots()).transform;
        Assert.Same(monster.transform, beam.parent);
        Game.Near(toPlayer.normalized, beam.rotation * new Vector3(1, 0, 0));
        Host.Run(0.2f);
        Game.Near(new Vector3(4, 4, 4), beam.localScale);
        Assert.True(player.gameover);
    }

    [Fact]
    public void TheRedMonsterLobsBulletsThatHomeOnThePlayerAfterLandingAndEnd()
    {
        player.speed = 0;
        Spawn(2, new Vector3(0, 1.5f, 20));
        Host.Run(3.1f);
        var volley = Shots();
        Assert.InRange(volley.Length, 1, 3);
        Assert.All(volley, bullet => Assert.True(bullet.transform.position.y > 1.6f));
        Host.Run(4.5f);
        Assert.True(player.gameover);
        Host.Run(5);
        // Assert.False on a destroyed object passes through Unity's bool conversion, so every
        // bullet of the volley is gone 5 s later.
        Assert.All(volley, bullet => Assert.False(bullet));
    }

    [Fact]
    public void TheYellowMonsterFiresARingOfStraightBullets()
    {
        player.speed = 0;
        Spawn(0, new Vector3(0, 1.5f, 20));
        Host.Run(3.06f);
        var ring = Shots();
        var from = ring.Select(b => b.transform.position).ToArray();
        Host.Frame();
        // Each step's angle in the x-z plane is shifted into 0 to 360 and rounded, e.g. a step
        // along -z gives atan2(-1, 0) = -90, then 270.
        var angles = ring.Select((b, i) => b.transform.position - from[i])
            .Select(d => System.Math.Round((Mathf.Atan2(d.z, d.x) * Mathf.Rad2Deg + 360) % 360)).OrderBy(a => a);
        Assert.Equal(Enumerable.Range(0, 8).Select(i => i * 45.0), angles);
        Host.Run(1);
        Assert.True(player.gameover);
    }

    [Fact]
    public void TheStoryShowsItsTextAndPutsCatsNearThePlayerAwayFromOtherCatsAndLayer11()
    {
        Scenes.story.gameObject.SendMessage("Show", "小猫们走散了");
        Assert.Equal("小猫们走散了", Scenes.story.GetComponent<Text>().text);

        // Around the player, the pond covers the west up to x + 5 and a small cat the south up to z - 2.
        player.speed = 0;
        var at = player.transform.position;
        var pond = GameObject.Find("Pond").GetComponent<BoxCollider>();
        pond.transform.position = new Vector3(at.x - 20, -0.95f, at.z);
        pond.size = new Vector3(50, 2.1f, 100);
        var other = GameObject.Instantiate(Scenes.story.cat[0], new Vector3(at.x, 1.5f, at.z - 27), Quaternion.identity);
        other.GetComponent<BoxCollider>().size = new Vector3(100, 1, 50);
        for (int i = 0; i < 5; i++)
        {
            // Argument 1 gives a cat of colour 2, which must land 5 to 10 east and 3 to 10 north
            // of the player.
            Scenes.story.gameObject.SendMessage("CatCreator", 1);
            var cat = Host.Scene.Single(o => o.tag == "box" && o.activeSelf && o != other);
            Assert.Equal(2, cat.GetComponent<Followmove>().color);
            Assert.InRange(cat.transform.position.x - at.x, 5, 10);
            Assert.InRange(cat.transform.position.z - at.z, 3, 10);
            Object.Destroy(cat);
            Host.Frame();
        }
    }

    [Fact]
    public void TheStoryPutsMonstersInTheArenaAwayFromOtherMonstersAndLayer11()
    {
        // The pond covers the arena west of x 5, over the player and the big cat, and a monster on
        // the ground the strip up to x 25.
        var pond = GameObject.Find("Pond").GetComponent<BoxCollider>();
        // From centre and size, the pond reaches x = -20 + 25 = 5 and Other reaches x = 15 + 10 =
        // 25.
        pond.transform.position = new Vector3(-20, 1.5f, 8);
        pond.size = new Vector3(50, 7, 100);
        // Layer 9 is the layer the monster query below uses, so Other counts as a monster to keep
        // away from.
        var other = new GameObject("Other") { layer = 9 };
        other.transform.position = new Vector3(15, 0, 8);
        other.AddComponent<BoxCollider>().size = new Vector3(20, 1, 100);
        for (int i = 0; i < 3; i++) Scenes.story.gameObject.SendMessage("MonsterCreator", i);

        var monsters = Host.Scene.Where(o => o.layer == 9 && o.activeSelf && o != other).ToArray();
        Assert.Equal(new[] { "MonsterYellow", "Monster", "MonsterRed" }, monsters.Select(m => m.tag));
        foreach (var monster in monsters)
        {
            Assert.InRange(monster.transform.position.x, 30, 48);
            Assert.InRange(monster.transform.position.z, -33, 50);
        }
    }
}
