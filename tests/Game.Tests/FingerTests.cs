/*
 * Plays the tutorial finger on Scene5 after the scene's own tutorial has stopped. Each test builds
 * a FingerTutorial from Tap and Swipe gestures and runs set waits. It then compares the finger's
 * position with the gesture targets and reads its active flag. Loops on a gesture repeat that
 * gesture, loops on the tutorial repeat its whole list, and -1 loops until Stop hides the finger
 * where it stands.
 */
using OBTAVEL_Tutorials;
using UnityEngine;
using Xunit;

public class FingerTests
{
    private static Transform Finger => Host.Find("Finger").transform;

    private static bool FingerOn(Transform target)
    {
        // A 0.01 tolerance, because the finger's position is reached by motion over time.
        return Vector3.Distance(target.position, Finger.position) < 0.01f;
    }

    /// <summary>Scene5 after its own tutorial has stopped, with a tap point and the two waypoints.</summary>
    private static (Transform tap, Transform from, Transform to) Scene5()
    {
        Play.Scene("Scene5", "hard", "wait 6");
        return (Host.Find("Column1Part1").transform, Host.Find("Waypoint1").transform, Host.Find("Waypoint2").transform);
    }

    [Fact]
    public void ActionLoopsRepeatTheGestureAndListLoopsRepeatTheList()
    {
        var (tap, from, to) = Scene5();
        // A tap pass takes 0.8 s and a swipe pass 1.1 s: one list pass is 2.7 s.
        new FingerTutorial(new Tap(tap).SetLoops(2), new Swipe(from, to)).SetLoops(2).Play();
        // At 1 s the second tap pass, which runs from 0.8 to 1.6 s, is under way.
        Host.Run("wait 1");
        Assert.True(FingerOn(tap));
        Host.Run("wait 1.4");
        Assert.True(FingerOn(to));
        // At 3.2 s the second list pass, which started at 2.7 s, is in its first tap.
        Host.Run("wait 0.8");
        Assert.True(FingerOn(tap));
        // Two list passes end at 5.4 s, so the finger is still shown at 5.2 s and hidden by 5.6 s.
        Host.Run("wait 2");
        Assert.True(Finger.gameObject.activeSelf);
        Host.Run("wait 0.4");
        Assert.False(Finger.gameObject.activeSelf);
    }

    [Fact]
    public void StopHidesAFingerThatLoopsForever()
    {
        var (_, from, to) = Scene5();
        // Both the swipe and the list loop forever, so only Stop can end this tutorial.
        var tutorial = new FingerTutorial(new Swipe(from, to).SetLoops(-1)).SetLoops(-1);
        tutorial.Play();
        // 10.2 s is several swipe passes in, and the finger must still be shown.
        Host.Run("wait 10.2");
        Assert.True(Finger.gameObject.activeSelf);
        tutorial.Stop();
        // The position is read right after Stop, so the check below proves Stop leaves the finger
        // in place and does more than hide it.
        Vector3 stopped = Finger.position;
        Host.Run("wait 2");
        Assert.False(Finger.gameObject.activeSelf);
        Assert.Equal(stopped, Finger.position);
    }
}
