using System.Linq;
using HillScene;
using OBTAVEL_Prototype;
using UnityEngine;
using Xunit;

public class CutsceneTests
{
    [Fact]
    public void Scene1ReachesScene2()
    {
        Play.Scene("Scene1", "easy", "wait 21");
        Assert.Equal("Queen", Host.Find("Crowd1").transform.parent.name);
        Host.Command("wait 20");
        InOrder("n-1", "n-2", "n-3", "laugh", "hp-1", "ji-1", "hp-2", "ji-2", "hp-3", "sq-1", "hp-4", "hp-5", "sq-2",
            "fade out", "InputSnowInHat", "hp-6", "scene loaded Scene2");
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void Scene2ReachesMinigameWithIceInHand()
    {
        // failed_climb starts at 3.03; the next line waits the rock clip's 1.5 s.
        Play.Scene("Scene2", "easy", "wait 4.4");
        Assert.False(Play.Traced("hp-8"));
        Host.Command("wait 2.6");
        Assert.Equal("HandSlot", Host.Find("IcePart").transform.parent.name);
        Host.Command("wait 5");
        InOrder("hp-7", "WalkinOnSnow", "failed_climb", "hp-8", "hp-9", "StoneFall", "hp-10", "hp-11", "scene loaded Scene2minigame1");
        Assert.False(Play.Traced("error:"));
    }

    [Fact]
    public void IceHillGoesToNextSceneWithCameraInLimits()
    {
        // As a level's end does; on a fresh start it holds MainMenu.
        CutsceneOnHill.nextScene = Scenes.Map;
        Play.Scene("IceHill", "easy", "wait 1");
        // The hippo stands beyond the left and top limits: the camera stops half a view inside them.
        Vector3 camera = Host.Find("Camera").transform.position;
        Assert.Equal(-10 + 5 * 1920f / 1080, camera.x, 2);
        Assert.Equal(10 - 5, camera.y, 2);
        // The hill clip runs 6 s, then the fade.
        Host.Command("wait 4.9");
        Assert.False(Play.Traced("scene loaded Map"));
        Host.Command("wait 1");
        Assert.True(Play.Traced("scene loaded Map"));
        Assert.Equal(3, Trace.Lines.Count(line => line.Contains("audio start ep-")));
    }

    [Fact]
    public void Scene13ReachesScene0WithStickInHand()
    {
        Play.Scene("Scene13", "easy", "wait 9.5");
        Transform stick = Host.Find("Stick").transform;
        Assert.Equal("Hand", stick.parent.name);
        Assert.True(stick.position.x > 14);
        InOrder("InputCrystals", "Queen trigger wakeUp");
        Host.Command("wait 1");
        Assert.True(Play.Traced("scene loaded Scene0"));
    }

    /// <summary>Each text is traced after the one before it.</summary>
    private static void InOrder(params string[] texts)
    {
        int index = -1;
        foreach (string text in texts)
        {
            index = Trace.Lines.FindIndex(index + 1, line => line.Contains(text));
            Assert.True(index >= 0, text + " not traced in order");
        }
    }
}
