/*
 * Scene14 must not have loaded Map 4 s in, and must have loaded it by 7 s.
 */
using Xunit;

public class Scene14Tests
{
    [Fact]
    public void QueenArrivesAndMapLoads()
    {
        Play.Scene("Scene14", "easy", "wait 4");
        Assert.False(Play.Traced("scene loaded Map"));
        Host.Command("wait 3");
        Assert.True(Play.Traced("scene loaded Map"));
    }
}
