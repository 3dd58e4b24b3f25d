/*
 * Plays Scene11, where stones are the AngryOwl clones and point1 to point4 are the places on the
 * owls. A stone dropped at (0, -1) must return to its spawn point. Dropping all four on their
 * points must light the four Diamond sprites and load IceHill with level 10. A run with no age
 * chosen must end its intro with no error line.
 */
using UnityEngine;
using Xunit;

public class Scene11Tests
{
    [Fact]
    public void StonesOnEveryOwlReachIceHillWithLevel10()
    {
        // A stone dropped away from the owls goes back to its spawn point and counts for nothing.
        Play.Scene("Scene11", "hard", "seed 1\nwait 6.5\ndrag AngryOwl1(Clone) 0,-1\nwait 1.2");
        // Assert.Equal goes through Vector3.Equals, which compares exactly rather than with the
        // approximate ==, so the stone must be exactly back at (-3, -3.5, 0).
        Assert.Equal(new Vector3(-3, -3.5f, 0), Host.Find("AngryOwl1(Clone)").transform.position);

        Host.Run("drag AngryOwl1(Clone) point1\nwait 1\ndrag AngryOwl2(Clone) point2\nwait 4.5\n"
            + "drag AngryOwl3(Clone) point3\ndrag AngryOwl4(Clone) point4\nwait 0.5");
        for (int i = 1; i <= 4; i++)
        {
            // An alpha above 0 means the diamond has begun to show.
            Assert.True(Host.Find("Diamond" + i).GetComponent<SpriteRenderer>().color.a > 0);
        }
        Host.Command("wait 2");
        Assert.True(Play.Traced("scene loaded IceHill"));
        Assert.Equal(10, Play.Level());
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void NoAgeChosenEndsTheIntroWithoutError()
    {
        Play.SceneWithoutAge("Scene11", "wait 7");
        Assert.False(Play.Traced("error:"));
    }
}
