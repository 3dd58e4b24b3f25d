// IceHill: the hippo's hill clip plays while the camera follows the hippo inside the limits; when the
// hill clip has run, CutsceneOnHill.nextScene loads.
using HillScene;
using UnityEngine;

public static class IceHillBuilder
{
    [Scene("IceHill")]
    public static void Create()
    {
        // The limits give a camera range of x -1.11 … 21.11 and y -1 … 5 (size 5, 16:9).
        Transform left = Build.Go("LimitLeft", -10, -6).transform;
        Transform right = Build.Go("LimitRight", 30, 10).transform;
        // The hippo starts at the top left of the hill, beyond the range on both axes.
        GameObject hippo = Build.Go("Hippo", -8, 6);
        Animation hill = hippo.Add<Animation>(("clip", new AnimationClip("on_hill", 6)));
        Build.Camera("Camera").gameObject.Add<CutsceneOnHill>(("limitLeft", left), ("limitRight", right), ("target", hippo.transform), ("hippaOnHillAnim", hill));
    }
}
