/*
 * Plays Scene7, where dragging one LightWorm clone onto another joins them, and each join traces a
 * WormConected sound. The hard test joins five worms down to one. It expects FakeLight at 0.6 and
 * IceHill with level 6 only after a further 5 s. The easy test checks tap mode. Worms counts the
 * live LightWorm objects and Joins counts the join sounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Scene7Tests
{
    private const string Worm = "LightWorm(Clone)";

    private static int Worms() => Engine.All<LightWorm>().Count();

    private static int Joins() => Trace.Lines.Count(line => line.Contains("audio start WormConected"));

    [Fact]
    public void JoiningDownToOneWormReachesIceHillWithLevel6()
    {
        // A drag to the open point (6, -3) joins nothing, so all five worms remain.
        Play.Scene("Scene7", "hard", $"seed 1\nwait 5\ndrag {Worm} 6,-3");
        Assert.Equal(5, Worms());
        for (int i = 0; i < 4; i++)
        {
            // Each pass drags the first LightWorm clone onto the one named with #2. Four joins
            // turn five worms into one.
            Host.Run($"wait 1\ndrag {Worm} {Worm}#2");
        }
        Assert.Equal(4, Joins());
        // The intensity is compared to two decimal places.
        Assert.Equal(0.6f, Host.Find("FakeLight").GetComponent<Light>().intensity, 2);
        Assert.False(Play.Traced("scene loaded IceHill"));
        Host.Command("wait 5");
        Assert.True(Play.Traced("scene loaded IceHill"));
        Assert.Equal(6, Play.Level());
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void TapModeDropsTheWormTappedTwiceAndJoinsOnAnotherTap()
    {
        // Tapping the same worm twice drops it, so no join happens.
        Play.Scene("Scene7", "easy", $"seed 1\nwait 6\ntap {Worm}\ntap {Worm}\nwait 1");
        Assert.Equal(0, Joins());
        Host.Run($"tap {Worm}\ntap {Worm}#2\nwait 1.5");
        Assert.Equal(1, Joins());
        Assert.Equal(4, Worms());
        // The joined worm has grown to 1.45 in x, compared to two decimals.
        Assert.Equal(1.45f, Host.Find(Worm).transform.localScale.x, 2);
    }
}
