/*
 * Plays Scene6, where snowballs are dragged onto point1 to point3 or, in easy mode, tapped there
 * through a selection. The tests cover the door tools, the full game to IceHill with level 5 and a
 * run without an age. PuzzleMinigameController.TargetObjectsCount must drop only when a ball lands
 * on an empty place. A ball dropped anywhere else fades through _2dxFX_DesintegrationFX and
 * returns to its start. At reads a world position by name, and Near compares positions within
 * 0.01.
 */
using UnityEngine;
using Xunit;

public class Scene6Tests
{
    private static Vector3 At(string name)
    {
        return Host.Find(name).transform.position;
    }

    private static bool Near(Vector3 point, string name)
    {
        return Vector3.Distance(point, At(name)) < 0.01f;
    }

    [Fact]
    public void SnowballsDraggedOntoThePlacesReachIceHillWithLevel5()
    {
        // The doors that OpenDoors turns, CloseDoors turns back.
        Play.Scene("Scene6", "hard", "call Door Door.OpenDoors\nwait 1.1\ncall Door Door.CloseDoors\nwait 1.1");
        // The rounded y angle modulo 360 must be 0, so DoorLeft is back where it started.
        Assert.Equal(0, Mathf.Round(Host.Find("DoorLeft").transform.eulerAngles.y) % 360);
        // 6.5 s later the balls can be dragged. Each ball goes to its own point, then 2.5 s allows
        // for hp-42 and the load.
        Host.Run("wait 6.5\ndrag SnowBall1(Clone) point1\ndrag SnowBall2(Clone) point2\ndrag SnowBall3(Clone) point3\nwait 2.5");
        Assert.Single(Trace.Lines, line => line.Contains("audio start hp-42"));
        Assert.True(Play.Traced("scene loaded IceHill"));
        Assert.Equal(5, Play.Level());
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void NoAgeChosenEndsTheIntroWithoutError()
    {
        Play.SceneWithoutAge("Scene6", "wait 7");
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void DropAwayOrOnAFullPlaceFadesBackAndOnlyAnEmptyPlaceCounts()
    {
        Play.Scene("Scene6", "hard", "wait 6.5");
        Vector3 start = At("SnowBall2(Clone)");
        // The count starts at three places to fill.
        Assert.Equal(3, PuzzleMinigameController.TargetObjectsCount);

        // SnowBall1 takes point2. SnowBall2, dropped on point2 0.5 s later, finds it full.
        Host.Run("drag SnowBall1(Clone) point2\nwait 0.5\ndrag SnowBall2(Clone) point2\nwait 0.2");
        Assert.True(Near(At("point2"), "SnowBall1(Clone)"));
        Assert.Equal(2, PuzzleMinigameController.TargetObjectsCount);
        // Mid-reset the ball has faded out where it was dropped and can't be picked.
        var fader = Host.Find("SnowBall2(Clone)").GetComponent<_2dxFX_DesintegrationFX>();
        Assert.True(fader.Desintegration > 0.2f);
        // After 1 s the reset is done. The ignored drag has left the ball at its start, fully
        // shown, and the count is still 2.
        Host.Run("drag SnowBall2(Clone) point3\nwait 1");
        Assert.True(Near(start, "SnowBall2(Clone)"));
        Assert.Equal(0f, fader.Desintegration);
        Assert.Equal(2, PuzzleMinigameController.TargetObjectsCount);

        // A drop at (-3, 3), away from every place, also sends the ball back. hp-42 never plays
        // while places are still empty.
        Host.Run("drag SnowBall2(Clone) -3,3\nwait 1.2");
        Assert.True(Near(start, "SnowBall2(Clone)"));
        Assert.False(Play.Traced("hp-42"));
    }

    [Fact]
    public void TapSelectsABallThatATapOnAnEmptyPlaceTakesAndResetPairForgets()
    {
        // Tapping an empty place before any ball is chosen selects nothing.
        Play.Scene("Scene6", "easy", "wait 6.5\ntap point1");
        Assert.Null(SelectionIndicator.Instance.Selected);
        Host.Run("tap SnowBall1(Clone)");
        Assert.Equal(Host.Find("SnowBall1(Clone)").GetComponent<SnowBall>(), SelectionIndicator.Instance.Selected);
        // ResetPair clears the selection, so the tap on point1 after it places nothing and the
        // count stays 3.
        Host.Run("call SnowBallController SnowBallController.ResetPair\ntap point1\nwait 0.5");
        Assert.Null(SelectionIndicator.Instance.Selected);
        Assert.Equal(3, PuzzleMinigameController.TargetObjectsCount);

        // SnowBall1 fills point1. SnowBall2, then sent to that full place, must not end up on it.
        Host.Run("tap SnowBall1(Clone)\ntap point1\ntap SnowBall2(Clone)\ntap point1\nwait 0.5");
        Assert.True(Near(At("point1"), "SnowBall1(Clone)"));
        Assert.False(Near(At("point1"), "SnowBall2(Clone)"));
        Assert.Equal(2, PuzzleMinigameController.TargetObjectsCount);
        Assert.False(Play.Traced("error:"));
    }
}
