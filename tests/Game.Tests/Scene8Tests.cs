/*
 * Plays Scene8, where the hippo plays a tune of stalactite notes that the player taps back. Tune
 * rebuilds the last tune from the trace, and Repeat taps it back. Three right tunes lead to hp-53
 * and IceHill with level 7. A wrong note gives hp-52 and a vibration, and the replayed tune is one
 * note shorter. After a right answer the tune grows back to five notes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Scene8Tests
{
    /// <summary>The stalactites of the last tune played: the notes traced after the last speech.</summary>
    private static string[] Tune() => Trace.Lines.Skip(Trace.Lines.FindLastIndex(line => line.Contains("hp-")))
        .Where(line => line.Contains("audio start note")).Select(line => "Stalactite" + line.Split("audio start note")[1][0]).ToArray();

    /// <summary>Taps the tune; a stalactite tapped again must stop shaking first.</summary>
    private static void Repeat(string[] tune)
    {
        for (int i = 0; i < tune.Length; i++)
        {
            // A note already heard earlier in the tune means the same stalactite is tapped again.
            // Waiting 1.05 s lets it stop shaking.
            if (tune.Take(i).Contains(tune[i]))
            {
                Host.Command("wait 1.05");
            }
            Host.Command("tap " + tune[i]);
        }
    }

    [Fact]
    public void ThreeRightTunesReachIceHillWithLevel7()
    {
        // Every stalactite is unlit until it is first played.
        Play.Scene("Scene8", "hard", "seed 2");
        // Before any wait, every Illuminator renderer has alpha 0.
        Assert.All(Engine.All<SpriteRenderer>().Where(r => r.name == "Illuminator"), r => Assert.Equal(0, r.color.a));
        Host.Command("wait 11.1");
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(5, Tune().Length);
            Repeat(Tune());
            // 8.5 s after the last tap, the hippo has spoken and played the next tune, so Tune
            // reads that one.
            Host.Command("wait 8.5");
        }
        Assert.True(Play.Traced("hp-53"));
        Host.Command("wait 5");
        Assert.True(Play.Traced("scene loaded IceHill"));
        Assert.Equal(7, Play.Level());
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void WrongNoteShortensTheTuneTheHippoReplays()
    {
        Play.Scene("Scene8", "hard", "seed 2\nwait 11.1");
        string[] tune = Tune();
        // Picks the first of Stalactite1 to Stalactite7 that is neither of the tune's first two
        // notes, so it is wrong at step two whatever the seed gives.
        string wrong = Enumerable.Range(1, 7).Select(n => "Stalactite" + n).First(s => s != tune[0] && s != tune[1]);
        // After the wrong note, the Hippo tap and 7 s let the shortened tune play.
        Host.Run($"tap {tune[0]}\ntap {wrong}\nwait 2.5\ntap Hippo\nwait 7");
        Assert.True(Play.Traced("hp-52"));
        Assert.True(Play.Traced("vibrate"));
        Assert.Equal(tune.Take(4), Tune());
        Repeat(Tune());
        Host.Command("wait 8.5");
        Assert.Equal(5, Tune().Length);
    }
}
