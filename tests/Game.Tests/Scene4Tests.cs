using UnityEngine;
using Xunit;

public class Scene4Tests
{
    private const string Start = "seed 1\nwait 5.2\n";
    private const string Eyes = "drag owlEye1(Clone) point1\ndrag owlEye2(Clone) point2\nwait 6";

    [Fact]
    public void EyesThenBallsReachIceHillWithLevel3()
    {
        // A ball the owl still holds can't be taken as an eye; an eye dropped away from the owls glides back to its spawn point.
        Play.Scene("Scene4", "hard", Start + "drag Ball1 point1\ndrag owlEye1(Clone) 0,-2\nwait 1.2");
        Assert.False(Play.Traced("InputCrystals"));
        Assert.Equal(new Vector3(3, -3.3f, 0), Host.Find("owlEye1(Clone)").transform.position);

        Host.Run(Eyes);
        Assert.True(Play.Traced("audio start hp-30"));
        Host.Run("drag Ball1 ballPoint1\ndrag Ball2 ballPoint2\nwait 4");
        Assert.True(Play.Traced("audio start hp-33"));
        Assert.True(Play.Traced("scene loaded IceHill"));
        // The icicle's looping sound ends with its scene.
        Assert.True(Play.Traced("audio start RotateWheel 1.00s loop"));
        Assert.False(AudioController.IsSoundPlaying("RotateWheel"));
        Assert.Equal(3, Play.Level());
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void NoAgeChosenEndsTheIntroWithoutError()
    {
        Play.SceneWithoutAge("Scene4", "wait 6");
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void BallRestsWhereItLandsAndGoesBackThere()
    {
        Play.Scene("Scene4", "hard", Start + Eyes);
        Transform ball = Host.Find("Ball1").transform;
        Vector3 landed = ball.position;
        Assert.Equal(-3.5f, landed.y, 2);
        Assert.True(ball.GetComponent<Rigidbody2D>().isKinematic);

        Host.Run("drag Ball1 0,0\nwait 1.2");
        Assert.Equal(landed, ball.position);
    }
}
