/*
 * Checks the scene's decorations after the first frame: two menu followers that pop in and out by
 * scale, a front collider and shadow that track the player's hops, a spinner, and the ground's
 * turn.
 */
using UnityEngine;
using Xunit;

public class DecorationTests : SceneTest
{
    /// <summary>
    /// Follower 1 is hidden at 0.9 s, shown at scale 150 by 1.3 s and hidden again by 3.3 s, when
    /// follower 2 is still hidden; follower 2 shows by 5.3 s.
    /// </summary>
    [Fact]
    public void PeekABoo()
    {
        Begin();
        Transform first = Find("MenuFollower1").transform, second = Find("MenuFollower2").transform;
        Wait(0.9f);
        Assert.Equal(0f, first.localScale.x);
        Wait(0.4f);
        Assert.Equal(150f, first.localScale.x);
        Wait(2f);
        Assert.Equal(0f, first.localScale.x);
        Assert.Equal(0f, second.localScale.x);
        Wait(2f);
        Assert.Equal(150f, second.localScale.x);
    }

    [Fact]
    public void Follow()
    {
        Begin();
        GameScene.Press(KeyCode.UpArrow);
        GameScene.Press(KeyCode.LeftArrow);
        Wait(0.02f);
        // Up then left leaves the player at (3, 0, 3), so the front collider sits one hop ahead in
        // x.
        Assert.Equal(new Vector3(6, 0, 3), Find("frontCollider").transform.position);
        Assert.Equal(new Vector3(3, 0, 0), Find("Shadow").transform.localPosition);
    }

    [Fact]
    public void Spin()
    {
        Begin();
        Wait(0.1f);
        Assert.Equal(12f, Find("Spinner").transform.eulerAngles.y, 3);
    }

    [Fact]
    public void GroundTurn()
    {
        Begin();
        Vector3 angles = Find("Ground").transform.eulerAngles;
        Assert.Equal(-90f, angles.x);
        // Any of three y turns passes.
        Assert.Contains(angles.y, new[] { 0f, 90f, 180f });
    }
}
