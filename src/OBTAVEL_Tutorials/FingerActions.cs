using DG.Tweening;
using UnityEngine;

/// <summary>
/// One gesture of a finger tutorial. Each pass is built when it starts, so a target transform is
/// read where it stands at that moment. SetLoops repeats the gesture (-1: until Stop); Yoyo runs
/// every second pass backwards.
/// </summary>
public abstract class FingerAction
{
    protected const float PressedScale = 0.8f;

    private int loops = 1;
    private LoopType loopType = LoopType.Restart;

    /// <summary>
    /// False leaves the finger in view when a tutorial ends on this gesture.
    /// </summary>
    public bool HideOnEnd { get; protected set; } = true;

    public FingerAction SetLoops(int loops, LoopType loopType = LoopType.Restart)
    {
        this.loops = loops;
        this.loopType = loopType;
        return this;
    }

    /// <summary>
    /// True once the given number of passes has been shown.
    /// </summary>
    internal bool IsDone(int passes)
    {
        return loops >= 0 && passes >= loops;
    }

    /// <summary>
    /// One pass of the gesture (pass counts from 0), with a short rest at its end.
    /// </summary>
    internal Tween Play(Transform finger, int pass)
    {
        Sequence gesture = DOTween.Sequence();
        Build(gesture, finger, loopType == LoopType.Yoyo && pass % 2 == 1);
        gesture.Append(finger.DOScale(1f, 0.4f));
        return gesture;
    }

    protected abstract void Build(Sequence gesture, Transform finger, bool backwards);

    /// <summary>
    /// Puts the finger, unpressed, on the point where the pass begins.
    /// </summary>
    protected static void Appear(Transform finger, Vector3 point)
    {
        finger.position = point;
        finger.localScale = Vector3.one;
    }

    protected static void Press(Sequence gesture, Transform finger, bool down)
    {
        gesture.Append(finger.DOScale(down ? PressedScale : 1f, 0.2f));
    }
}

/// <summary>
/// Presses on a point or on an object.
/// </summary>
public class Tap : FingerAction
{
    private readonly Transform target;
    private readonly Vector3 point;

    public Tap(Transform target, bool hideOnEnd = true)
    {
        this.target = target;
        HideOnEnd = hideOnEnd;
    }

    public Tap(Vector3 point, bool hideOnEnd = true)
    {
        this.point = point;
        HideOnEnd = hideOnEnd;
    }

    /// <summary>
    /// A tap looks the same backwards.
    /// </summary>
    protected override void Build(Sequence gesture, Transform finger, bool backwards)
    {
        Appear(finger, target ? target.position : point);
        Press(gesture, finger, true);
        Press(gesture, finger, false);
    }
}

/// <summary>
/// Presses on the first point, follows the path through the others and releases on the last.
/// </summary>
public class DragNDrop : FingerAction
{
    private readonly Transform[] path;
    private readonly Vector3[] points;
    private readonly float duration;
    private readonly PathType pathType;

    public DragNDrop(Vector3 from, Vector3 to, float duration)
    {
        points = new[] { from, to };
        this.duration = duration;
        pathType = PathType.Linear;
    }

    public DragNDrop(Transform[] path, float duration = 1.5f, PathType pathType = PathType.CatmullRom)
    {
        this.path = path;
        this.duration = duration;
        this.pathType = pathType;
    }

    protected override void Build(Sequence gesture, Transform finger, bool backwards)
    {
        Vector3[] way = path != null ? System.Array.ConvertAll(path, p => p.position) : (Vector3[])points.Clone();
        if (backwards)
        {
            System.Array.Reverse(way);
        }
        Appear(finger, way[0]);
        Press(gesture, finger, true);
        Vector3[] rest = new Vector3[way.Length - 1];
        System.Array.Copy(way, 1, rest, 0, rest.Length);
        gesture.Append(finger.DOPath(rest, duration, pathType));
        Press(gesture, finger, false);
    }
}

/// <summary>
/// A quick stroke from one object to the other.
/// </summary>
public class Swipe : FingerAction
{
    private readonly Transform from;
    private readonly Transform to;

    public Swipe(Transform from, Transform to)
    {
        this.from = from;
        this.to = to;
    }

    protected override void Build(Sequence gesture, Transform finger, bool backwards)
    {
        Appear(finger, (backwards ? to : from).position);
        Press(gesture, finger, true);
        gesture.Append(finger.DOMove((backwards ? from : to).position, 0.3f));
        Press(gesture, finger, false);
    }
}

/// <summary>
/// Slides the finger from one point to the other over the given time.
/// </summary>
public class Drag : FingerAction
{
    private readonly Vector3 from;
    private readonly Vector3 to;
    private readonly float duration;

    public Drag(Vector3 from, Vector3 to, float duration)
    {
        this.from = from;
        this.to = to;
        this.duration = duration;
    }

    protected override void Build(Sequence gesture, Transform finger, bool backwards)
    {
        Appear(finger, backwards ? to : from);
        gesture.Append(finger.DOMove(backwards ? from : to, duration).SetEase(Ease.Linear));
    }
}
