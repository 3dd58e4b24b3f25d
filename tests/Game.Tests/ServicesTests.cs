/*
 * Checks shared services in the Tools scene. These are AudioController sequences, stops and
 * playing state, and MapController.UnlockLevel keeping the highest level. Also covered are
 * SceneLoader fading around a switch and reporting the current scene, and KeyListener passing
 * Escape to subscribers. Line gives the index of the first trace line holding a text, or -1 when
 * there is none.
 */
using System;
using System.Collections.Generic;
using OBTAVEL_Prototype;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    private static int Line(string text) => Trace.Lines.FindIndex(l => l.Contains(text));

    [Fact]
    public void SequenceReturnsItsLengthAndPlaysInTurn()
    {
        Play.Scene("Tools", "hard");
        // With 1 s clips and a 0.5 s gap, 1 + 0.5 + 1 + 0.5 + 1 = 4 s. So hp-2 starts at 1.5 s,
        // between the 1.4 s and 1.6 s checks, and hp-3 starts at 3 s.
        Assert.Equal(4f, AudioController.PlaySound(new[] { "hp-1", "hp-2", "hp-3" }, 0.5f, AudioController.StreamGroup.VOICE), 3);
        Host.Command("wait 1.4");
        Assert.False(Play.Traced("audio start hp-2"));
        Host.Command("wait 0.2");
        Assert.True(Play.Traced("audio start hp-2 1.00s"));
        Host.Command("wait 1.5");
        Assert.True(Play.Traced("audio start hp-3"));
    }

    [Fact]
    public void IsSoundPlayingFollowsStopAndTheClipsEnd()
    {
        Play.Scene("Tools", "hard");
        Assert.False(AudioController.IsSoundPlaying("hp-1"));
        AudioController.PlaySound("hp-1");
        AudioController.PlaySound("hp-2");
        Assert.True(AudioController.IsSoundPlaying("hp-1"));
        // Stopping hp-1 leaves hp-2 playing. After 1.1 s, hp-2 has reached its end on its own.
        AudioController.StopSound("hp-1");
        Assert.False(AudioController.IsSoundPlaying("hp-1"));
        Assert.True(AudioController.IsSoundPlaying("hp-2") && Play.Traced("audio stop hp-1"));
        Host.Command("wait 1.1");
        Assert.False(AudioController.IsSoundPlaying("hp-2"));
    }

    [Fact]
    public void UnlockLevelKeepsTheHighest()
    {
        // A lower unlock after a higher one leaves the higher level, and a higher one raises it.
        Play.Scene("Tools", "hard", "call Boot MapController.UnlockLevel 5\ncall Boot MapController.UnlockLevel 3");
        Assert.Equal(5, Play.Level());
        Host.Command("call Boot MapController.UnlockLevel 6");
        Assert.Equal(6, Play.Level());
    }

    [Fact]
    public void SwitchFadesAndCurrentSceneFollows()
    {
        Play.Scene("Tools", "hard", "call Boot SceneLoader.GetCurrentScene\nscene Scene14\nwait 1");
        Assert.True(Play.Traced("Boot SceneLoader.GetCurrentScene = Tools"));
        Assert.Equal(Scenes.Scene14, SceneLoader.Instance.GetCurrentScene());
        // 'fade out' must come before the Scene14 load line. Because Line returns -1 when a text
        // is missing, the lower bound of 0 also requires the fade to be traced at all.
        Assert.InRange(Line("fade out"), 0, Line("scene loaded Scene14") - 1);
        Assert.True(Play.Traced("fade in"));
    }

    [Fact]
    public void EscapeReachesKeyListenersSubscribers()
    {
        List<KeyCode> keys = new List<KeyCode>();
        Action<KeyCode> listener = keys.Add;
        // The event is static, so the handler is removed in finally, keeping it out of later tests
        // even if the scene throws.
        KeyListener.OnKeyPressed += listener;
        try
        {
            Play.Scene("Tools", "hard", "key Escape\nwait 0.5");
        }
        finally
        {
            KeyListener.OnKeyPressed -= listener;
        }
        Assert.Equal(new[] { KeyCode.Escape }, keys);
    }
}
