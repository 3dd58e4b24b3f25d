/*
 * Plays the Scene10 minigame and the Scene10 door stages through scripts of taps, drags, waits and
 * scene loads. It reads the trace for audio starts, animation triggers and scene loads, and
 * Play.Level for the unlocked level. The minigame test sends twelve visible snow parts into the
 * hat and expects IceHill with level 8. The other tests check that a part counts once and that a
 * pooled clone keeps one swipe handler. They also check that door progress in
 * Scene10Logic.sceneData carries across reloads until IceHill or Escape clears it.
 */
using System.Linq;
using Scene10;
using Scene9;
using UnityEngine;
using Xunit;

public class Scene10Tests
{
    /// <summary>A snow part on screen and free to move.</summary>
    private static string VisiblePart()
    {
        // Returns the name of the first enabled part whose x lies strictly between -7 and 7,
        // because the drag command needs a name. The part is picked anew on every loop pass.
        return Engine.All<Scene9SnowPart>().First(p => p.enabled && Mathf.Abs(p.transform.position.x) < 7).name;
    }

    [Fact]
    public void FillingThePitReachesIceHillWithLevel8()
    {
        Play.Scene("Scene10minigame9", "hard", "seed 1\nwait 9");
        // Twelve drags, each followed by 3 s, must give exactly twelve InputSnowInHat sounds, one
        // per part.
        for (int i = 0; i < 12; i++)
        {
            Host.Run("drag " + VisiblePart() + " Hat\nwait 3");
        }
        Assert.Equal(12, Trace.Lines.Count(line => line.Contains("audio start InputSnowInHat")));
        // The hp-61 to hp-63 voice lines and the IceHill load must all come within 8 s after the
        // last part.
        Host.Command("wait 8");
        Assert.True(Play.Traced("hp-61") && Play.Traced("hp-62") && Play.Traced("hp-63"));
        Assert.True(Play.Traced("scene loaded IceHill"));
        Assert.Equal(8, Play.Level());
        Assert.False(Play.Traced("error:"));
    }

    // A part on its way into the hat, in it, or switched off past the edge is not sent again.
    [Fact]
    public void EachPartCountsOnce()
    {
        Play.Scene("Scene10minigame9", "hard", "seed 1\nwait 17.5\ndrag SnowPart6 Hat\nwait 1");
        Assert.Single(Trace.Lines, line => line.Contains("audio start InputSnowInHat"));

        // In easy mode parts move by taps, so the same part is picked and sent to the hat twice
        // here.
        Play.Scene("Scene10minigame9", "easy", "seed 1\nwait 10\ntap SnowPart2\ntap Hat\ntap SnowPart2\ntap Hat\nwait 1.5");
        Assert.Single(Trace.Lines, line => line.Contains("audio start InputSnowInHat"));

        // Six seconds pass between picking SnowPart1 and tapping the hat, so no InputSnowInHat
        // line may appear at all.
        Play.Scene("Scene10minigame9", "easy", "seed 1\nwait 9\ntap SnowPart1\nwait 6\ntap Hat\nwait 1.5");
        Assert.False(Play.Traced("InputSnowInHat"));
    }

    // With every part out, the pool clones the first one, which takes its single swipe handler along.
    [Fact]
    public void ACloneOfABusyPartHasOneSwipeHandler()
    {
        // Thirteen SpawnOnce calls, one second in, make the pool spawn a clone of SnowPart1. That
        // clone must carry exactly one DragBySwipe.
        Play.Scene("Scene10minigame9", "hard", "wait 1" + string.Concat(Enumerable.Repeat("\ncall SnowPool Scene9SnowPool.SpawnOnce", 13)));
        Assert.Single(Host.Find("SnowPart1(Clone)").GetComponents<Evbelia.DragBySwipe>());
    }

    // sceneData is the game's static progress and outlives Engine.Reset: each test starts it as a first visit.
    [Fact]
    public void ThreeStagesReachIceHillWithLevel9()
    {
        Scene10Logic.sceneData = null;
        // Each visit waits out the 7 s intro, taps that stage's doors, waits 3 s and reloads
        // Scene10. The fourth visit waits 11 s and taps Touch1 to Touch3.
        Play.Scene("Scene10", "easy", "wait 7\ntap Door1\nwait 3\nscene Scene10\nwait 7\ntap Door1\ntap Door2\nwait 3\nscene Scene10\n"
            + "wait 7\ntap Door3\nwait 3\nscene Scene10\nwait 11\ntap Touch1\ntap Touch2\ntap Touch3\nwait 1.5");
        // Door1 is tapped on both the first and the second visit, yet its open trigger fires only
        // once.
        Assert.Single(Trace.Lines, line => line.Contains("anim Door1 trigger OpenTrigg"));
        Assert.Equal(2, Trace.Lines.Count(line => line.Contains("audio start hp-66")));
        Assert.True(Play.Traced("hp-69") && Play.Traced("hp-70"));
        // The level is still 0 after the touches and is set only once Door0 opens.
        Assert.Equal(0, Play.Level());
        Host.Run("tap Door0\nwait 3");
        Assert.True(Play.Traced("anim Door0 trigger OpenTrigg"));
        Assert.EndsWith("scene loaded IceHill", Trace.Lines.Last(line => line.Contains("scene loaded")));
        Assert.Equal(9, Play.Level());
        // Reaching IceHill sets the static progress back to null.
        Assert.Null(Scene10Logic.sceneData);
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void EscapeClearsTheProgress()
    {
        Scene10Logic.sceneData = null;
        Play.Scene("Scene10", "easy", "wait 7\ntap Door1\nwait 3\nscene Scene10\nwait 3\nkey Escape\nwait 1");
        Assert.True(Play.Traced("scene loaded Map"));
        // Clearing the trace keeps only the lines of the new visit. hp-64 must play, and hp-66,
        // traced twice in the test above, must not.
        Trace.Lines.Clear();
        Host.Run("scene Scene10\nwait 7");
        Assert.True(Play.Traced("hp-64"));
        Assert.False(Play.Traced("hp-66"));
    }
}
