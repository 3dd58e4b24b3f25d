/*
 * Plays Scene5's columns. Each of three columns has three segments that turn about y in steps of
 * 120°. A column completes when its segments stand at the angles in Solved. The first test swipes
 * every segment home and expects IceHill with level 4. The second test checks three things. Taps
 * do nothing before the segments are enabled, a tap while a segment turns is lost, and a column
 * completes only once all three segments match.
 */
using UnityEngine;
using Xunit;

public class Scene5Tests
{
    /// <summary>
    /// The solved angle for each part, indexed by part number minus one.
    /// </summary>
    private static readonly float[] Solved = { 0, 240, 120 };

    private static float Angle(string segment)
    {
        // The angle is rounded so that float noise in the Euler angle can't break exact
        // comparisons with multiples of 120.
        return Mathf.Round(Host.Find(segment).transform.localEulerAngles.y);
    }

    [Fact]
    public void ColumnsSwipedFromTheirAnglesReachIceHillWithLevel4()
    {
        Play.Scene("Scene5", "hard", "seed 1\nwait 4.5");
        for (int c = 1; c <= 3; c++)
        {
            for (int p = 1; p <= 3; p++)
            {
                string segment = "Column" + c + "Part" + p;
                // A swipe to the right takes 120° off, one to the left adds 120°.
                float off = Mathf.Repeat(Angle(segment) - Solved[p - 1], 360);
                if (off != 0)
                {
                    Vector3 at = Host.Find(segment).transform.position;
                    // The drag goes two units right when off is 120 and two units left otherwise,
                    // keeping y.
                    Host.Command(string.Format("drag {0} {1},{2}", segment, at.x + (off == 120 ? 2 : -2), at.y));
                    // The 0.6 s wait lets the turn finish before the next swipe, since an input
                    // during a turn is lost.
                    Host.Command("wait 0.6");
                }
            }
        }
        Host.Command("wait 8");
        Assert.True(Play.Traced("Completed: Column3"));
        // hp-43 must be traced exactly once over the whole game, though three columns complete.
        Assert.Single(Trace.Lines, line => line.Contains("audio start hp-43"));
        Assert.True(Play.Traced("scene loaded IceHill"));
        Assert.Equal(4, Play.Level());
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void SegmentTurnsOnlyWhenEnabledAndStillAndColumnCompletesOnlyWhenAllMatch()
    {
        Play.Scene("Scene5", "easy", "seed 1\nwait 1");
        float first = Angle("Column1Part1");
        // One second in, the segments are not yet enabled, so this tap must leave the angle
        // unchanged.
        Host.Run("tap Column1Part1\nwait 0.6");
        Assert.Equal(first, Angle("Column1Part1"));

        // Enabled: a second tap while the segment still turns is lost.
        Host.Run("wait 3\ntap Column1Part1\ntap Column1Part1\nwait 0.6");
        // Only one of the two taps turns the segment, giving first - 120 wrapped into 0 to 360.
        // For example, 0 becomes 240.
        Assert.Equal(Mathf.Repeat(first - 120, 360), Angle("Column1Part1"));

        Host.Find("Column1Part1").transform.localEulerAngles = new Vector3(0, 0, 0);
        Host.Find("Column1Part2").transform.localEulerAngles = new Vector3(0, 240, 0);
        // Part 3 is set to 240 while its solved angle is 120, so the column can't complete until
        // the tap below takes 120 off.
        Host.Find("Column1Part3").transform.localEulerAngles = new Vector3(0, 240, 0);
        Host.Run("wait 0.1");
        Assert.False(Play.Traced("Completed: Column1"));
        Host.Run("tap Column1Part3\nwait 0.6");
        Assert.True(Play.Traced("Completed: Column1"));
        Assert.True(Host.Find("Column1Snowman").activeSelf);
    }
}
