/*
 * Checks the camera follow, the voxel object's breakable pieces, with their start-up state, a
 * piece thawing when a body hits it and a click that blows pieces away, and FlagTable3's sparse
 * flags.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VoxelImporter;
using Xunit;

public class VoxelTests
{
    [Fact]
    public void TheCameraKeepsItsHorizontalOffsetFromThePlayerAndItsOwnHeight()
    {
        var player = Game.Load();
        var camera = Camera.main.transform;
        var offset = camera.position - player.transform.position;
        var height = camera.position.y;
        // Moving by (3, 5, 4) must shift the camera by 3 and 4 in x and z but leave its height.
        player.transform.position += new Vector3(3, 5, 4);
        Host.Frame();
        var expected = player.transform.position + offset;
        Game.Near(new Vector3(expected.x, height, expected.z), camera.position);
    }

    [Fact]
    public void TheVoxelObjectStartsFrozenWithMassesFromItsMeshesAndAPieceThawsWhenHit()
    {
        Game.Load();
        var voxel = GameObject.Find("Voxel");
        var pieces = voxel.GetComponentsInChildren<Rigidbody>();
        Assert.Equal(8, pieces.Length);
        Assert.All(pieces, piece => Assert.True(piece.isKinematic));
        Assert.All(pieces, piece => Assert.Equal(0.1f, piece.mass, 3));
        // After the first frame no RigidbodyDisable component is left on the voxel.
        Assert.Null(voxel.GetComponent<RigidbodyDisable>());

        var ball = new GameObject("Ball");
        // The ball has a non-kinematic body, so its pair with piece 0 counts in the physics step
        // though both are solid; only that piece thaws.
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<BoxCollider>();
        ball.transform.position = pieces[0].transform.position;
        Host.Frame();
        Assert.False(pieces[0].isKinematic);
        Assert.All(pieces.Skip(1), piece => Assert.True(piece.isKinematic));
    }

    [Fact]
    public void AClickBlowsAwayThePiecesAroundWhereItHitsAndAMissDoesNothing()
    {
        Game.Load();
        var pieces = GameObject.Find("Voxel").GetComponentsInChildren<Rigidbody>();
        var far = new GameObject("Far").AddComponent<Rigidbody>();
        far.isKinematic = true;
        far.gameObject.AddComponent<BoxCollider>();
        far.transform.position = pieces[0].transform.position + new Vector3(14, 0, 0);
        var camera = Camera.main.transform;
        // Pitched to -30 the click leaves every piece frozen; pitched to 50 it blows them all
        // away, while a body 14 units to the side stays frozen.
        camera.rotation = Quaternion.Euler(-30, 0, 0);
        Host.Click(new Vector3(580, 580, 0));
        Host.Frame();
        Assert.All(pieces, piece => Assert.True(piece.isKinematic));

        camera.rotation = Quaternion.Euler(50, 0, 0);
        var before = pieces.Select(p => p.transform.position).ToArray();
        Host.Click(new Vector3(580, 580, 0));
        Host.Run(0.1f);
        Assert.All(pieces, piece => Assert.False(piece.isKinematic));
        Assert.All(pieces, piece => Assert.True(Vector3.Distance(piece.transform.position, before[System.Array.IndexOf(pieces, piece)]) > 1));
        Assert.True(far.isKinematic);
    }

    [Fact]
    public void FlagTable3GrowsOnDemandReadsFalseElsewhereAndVisitsItsFlagsInOrder()
    {
        // Coordinates past 2 must make it grow, and negative or far ones must read false.
        var table = new FlagTable3(2, 2, 2);
        table.Set(0, 0, 63, true);
        table.Set(1, 0, 70, true);
        table.Set(0, 1, 3, true);
        table.Set(0, 0, 65, true);
        table.Set(5, 3, 130, true);
        // Clearing (0, 1, 3) again keeps it out of both Get and AllAction.
        table.Set(0, 1, 3, false);
        Assert.True(table.Get(5, 3, 130));
        Assert.False(table.Get(5, 3, 129));
        Assert.False(table.Get(0, 1, 3));
        Assert.False(table.Get(-1, 0, 63));
        Assert.False(table.Get(0, 0, -2));
        Assert.False(table.Get(9, 0, 0));
        Assert.False(table.Get(0, 0, 500));
        var visited = new List<(int, int, int)>();
        table.AllAction((x, y, z) => visited.Add((x, y, z)));
        Assert.Equal(new[] { (0, 0, 63), (0, 0, 65), (1, 0, 70), (5, 3, 130) }, visited);

        table.Clear();
        Assert.False(table.Get(0, 0, 63));
        table.Set(7, 7, 7, false);
        // table is private, so reflection checks that Clear followed by setting a false flag
        // leaves it unallocated.
        Assert.Null(typeof(FlagTable3).GetField("table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(table));
    }
}
