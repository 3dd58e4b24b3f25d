using UnityEngine;
using Xunit;

public class Scene3Tests
{
    [Fact]
    public void FlakesOnEveryPlaceReachIceHillWithLevel2()
    {
        // A flake dropped away from the places glides back to where it lay.
        Play.Scene("Scene3", "hard", "wait 12.5\ndrag object1(Clone) 0,-3\nwait 1.2");
        Assert.Equal(new Vector3(2.5f, -3.5f, 0), Host.Find("object1(Clone)").transform.position);

        // The three spawned flakes are not enough: the count holds one more, the flake lying in the scene.
        Host.Run("drag object1(Clone) point1\ndrag object2(Clone) point2\ndrag object3(Clone) point3\nwait 1");
        Assert.False(Play.Traced("owl-nm"));
        Host.Run("drag object4 point4\nwait 2.6");
        Assert.True(Play.Traced("audio start owl-nm"));
        // The door opens and the mouse, freed from the ice, has run to the exit.
        Assert.Equal(0, Host.Find("Ice").GetComponent<SpriteRenderer>().color.a);
        Assert.True(Vector3.Distance(new Vector3(11.43f, -4.72f, 0), Host.Find("IceMouse").transform.position) < 0.01f);
        Host.Command("wait 0.5");
        Assert.True(Play.Traced("scene loaded IceHill"));
        Assert.Equal(2, Play.Level());
        Assert.False(Play.Traced("error:"));
    }
}
