/*
 * Checks the player controller against contacts made by Game.Touch, which drops a trigger box on
 * the player so that one Host.Frame delivers the trigger messages. The tests cover steering and
 * key effects, eating big cats, monsters, bullets and traps weighed against the big cat type, the
 * chain of cats and the three-of-a-kind merge. Assert.False on a GameObject passes once it is
 * destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    readonly Playercontroller player = Game.Load();

    [Fact]
    public void KeysSteerTheCatTowardItsHead()
    {
        // With no key the cat heads along +z at about 2 a second; D turns it to +x, and LeftShift
        // then roughly doubles the pace.
        Assert.True(Game.Moved(player.transform, 1).z > 1.8f);
        var moved = Game.Moved(player.transform, 1, KeyCode.D);
        Assert.True(moved.x > 1.8f && moved.z < 0.2f);
        Assert.True(Game.Moved(player.transform, 1, KeyCode.LeftShift).x > 3.6f);
        // The green effect reverses the keys, so W now sends it along -z.
        player.isGreenEffect = true;
        Assert.True(Game.Moved(player.transform, 1, KeyCode.W).z < -1.8f);
        // An AirBox ahead turns it back.
        Game.Touch("AirBox", new Vector3(0, 0, -4));
        Host.Run(2);
        Assert.True(Game.Moved(player.transform, 1).z > 1.8f);
    }

    [Fact]
    public void EatingABigCatScoresThirtyAndTurnsBackToThePlainCat()
    {
        player.bigCatType = 2;
        var bigCat = Game.Touch("enemy");
        Host.Frame();
        Assert.Equal(30, UIManagement.score);
        Assert.Equal(0, player.bigCatType);
        Assert.Same(player.catmaterial[0], player.catrenderer.material);
        Assert.False(bigCat);
    }

    [Theory]
    [InlineData("Monster", 2, 3)]
    [InlineData("MonsterRed", 3, 1)]
    [InlineData("MonsterYellow", 1, 2)]
    public void OnlyTheMatchingBigCatDestroysAMonsterAndItsTrapAndAnyOtherLosesTheLastCat(string tag, int bigCatType, int trapColor)
    {
        Game.Cat(1);
        Game.Cat(2);
        Host.Frame();
        var last = player.box[1];
        // bigCatType % 3 + 1 picks a non-matching type: 2 gives 3, 3 gives 1, 1 gives 2; the
        // monster survives and takes box[1].
        player.bigCatType = bigCatType % 3 + 1;
        var monster = Game.Touch(tag);
        Host.Frame();
        Assert.True(monster);
        Assert.False(last);
        Assert.Single(player.box);

        player.bigCatType = bigCatType;
        var trap = Game.Touch("Trap");
        trap.AddComponent<TrapController>().collor = trapColor;
        Host.Frame();
        monster = Game.Touch(tag);
        // The trap is touched first and only then made the monster's child, so killing the monster
        // must also clear the trap's effect and restore speed 2.
        trap.transform.parent = monster.transform;
        Host.Frame();
        Assert.False(monster);
        Assert.Equal(0, player.bigCatType);
        Assert.Single(player.box);
        Assert.False(player.isRedEffect || player.isGreenEffect || player.isBlueEffect);
        Assert.Equal(2, player.speed, 3);
    }

    [Theory]
    [InlineData("redBullet", 3)]
    [InlineData("buleBullet", 2)]
    [InlineData("yellowBullet", 1)]
    public void ABulletCostsACatOrTheGameButNotTheMatchingBigCat(string tag, int bigCatType)
    {
        Game.Cat(1);
        Host.Frame();
        player.bigCatType = bigCatType;
        // With the matching type the bullet survives and the cat stays; without it the bullet is
        // spent on the cat, and one more bullet with an empty chain ends the game.
        var bullet = Game.Touch(tag);
        Host.Frame();
        Assert.True(bullet);
        Assert.Single(player.box);

        player.bigCatType = 0;
        bullet = Game.Touch(tag);
        Host.Frame();
        Assert.False(bullet);
        Assert.Empty(player.box);
        Assert.False(player.gameover);
        Game.Touch(tag);
        Host.Frame();
        Assert.True(player.gameover);
    }

    [Fact]
    public void TrapsTakeCatsReverseTheKeysAndSlowTheCatUntilItLeaves()
    {
        Game.Cat(1);
        Game.Cat(2);
        Game.Cat(3);
        var traps = new[] { 1, 2, 3 }.Select(collor =>
        {
            var trap = Game.Touch("Trap");
            trap.GetComponent<BoxCollider>().size = new Vector3(100, 10, 100);
            trap.AddComponent<TrapController>().collor = collor;
            return trap;
        }).ToArray();
        Host.Run(2.9f);
        Assert.Equal(3, player.box.Count);
        Assert.True(player.isGreenEffect);
        // The slowdown divides the speed of 2 by 1.5; a cat goes between 2.9 and 3.1 s, then
        // another within the next 3 s.
        Assert.Equal(2 / 1.5f, player.speed, 3);
        Host.Run(0.2f);
        Assert.Equal(2, player.box.Count);
        Host.Run(3);
        Assert.Single(player.box);

        // Lifting the traps ends the overlap, so the exits clear the effect and the slowdown, and
        // no more cats are lost.
        foreach (var trap in traps) trap.transform.position += new Vector3(0, 100, 0);
        Host.Run(4);
        Assert.Single(player.box);
        Assert.False(player.isGreenEffect);
        Assert.Equal(2, player.speed, 3);
    }

    [Fact]
    public void CollectedCatsJoinTheChainAndTrailThePlayerAsItTurns()
    {
        var first = Game.Cat(1);
        Host.Frame();
        var second = Game.Cat(2);
        Host.Frame();
        Assert.Equal(new[] { first, second }, player.box);
        Assert.Equal(20, UIManagement.score);

        Game.Moved(player.transform, 3, KeyCode.D);
        var at = player.transform.position;
        // Heading +x after 3 s, the cats trail 0.5 and 1.5 behind.
        Game.Near(at - new Vector3(0.5f, 0, 0), first.transform.position);
        Game.Near(at - new Vector3(1.5f, 0, 0), second.transform.position);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void ThreeCatsOfOneColourScatterAndMergeIntoTheBigCatOfThatType(int color)
    {
        // Three cats of one colour with another colour between them; e.g. colour 1 gives 1, 2, 1,
        // 1.
        var cats = new[] { Game.Cat(color), Game.Cat(color % 3 + 1), Game.Cat(color), Game.Cat(color) };
        Host.Frame();
        Assert.Equal(color, player.bigCatType);
        var apart = cats.Select(c => Vector3.Distance(c.transform.position, player.transform.position)).ToArray();
        Host.Run(0.2f);
        Assert.All(new[] { 0, 2, 3 }, i => Assert.True(Vector3.Distance(cats[i].transform.position, player.transform.position) > apart[i] + 0.5f));
        // A bullet during the merge takes the last cat, one of the three.
        Game.Touch(new[] { "yellowBullet", "buleBullet", "redBullet" }[color % 3]);
        Host.Run(0.2f);
        // The bullet at color % 3 never matches the new big cat: colour 1 gets buleBullet, which
        // matches type 2. Afterwards only the odd cat remains, following the player directly.
        Assert.Equal(new[] { cats[1] }, player.box);
        Assert.All(new[] { 0, 2, 3 }, i => Assert.False(cats[i]));
        Assert.Same(player.transform, cats[1].GetComponent<Followmove>().targetTf);
        Assert.Same(player.catmaterial[color], player.catrenderer.material);
    }
}
