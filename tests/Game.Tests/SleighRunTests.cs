using Xunit;

public class SleighRunTests
{
    [Fact]
    public void RunReachesScene19FinalWithLevel13()
    {
        Play.Scene("SleighRun", "hard", "seed 1\nwait 5.3\ndrag Sleigh 0.5,-1.32\nwait 24");
        Assert.False(Play.Traced("scene loaded Scene19Final"));
        Host.Command("wait 1.5");
        Assert.True(Play.Traced("PlayerPrefs lastLevelCompleted = 1"));
        Assert.True(Play.Traced("scene loaded Scene19Final"));
        Assert.Equal(13, Play.Level());
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void DodgedObstacleSpeedsUpToMaxAndHitOneSlowsToBase()
    {
        // Seed 1 sends the first obstacles down lanes -5.5, 2.5 and -1.5; the sleigh waits at -2.32.
        Play.Scene("SleighRun", "hard", "seed 1\nwait 9.3");
        IceHillController hill = IceHillController.Instance;
        Assert.Equal(IceHillController.BASE_SPEED + 10, hill.currMovingSpeed, 2);
        Host.Command("wait 2");
        Assert.Equal(IceHillController.BASE_SPEED, hill.currMovingSpeed, 2);

        // Away from every lane the sleigh dodges them all, up to the maximum speed.
        Host.Run("drag Sleigh 0.5,-1.32\nwait 14");
        Assert.Equal(IceHillController.MAX_SPEED, hill.currMovingSpeed, 2);
    }
}
