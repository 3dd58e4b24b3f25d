// Scene13: the hippo slides in, takes the stick by the sleeping queen, the queen wakes, the hippo
// slides off with it and Scene0 loads.
using UnityEngine;

public static class Scene13Builder
{
    [Scene("Scene13")]
    public static void Create()
    {
        Build.Camera();
        GameObject hippo = Build.Go("Hippo", -12, -2);
        Transform hand = Build.Go("Hand", -11.5f, -1.4f, hippo.transform).transform;
        // The slide eases out towards x 0.3, so the hand is near x 0.5 when the stick is taken.
        GameObject stick = Build.Go("Stick", 0.5f, -1.4f);
        GameObject queen = Build.Go("Queen", 4, -1);
        Build.Go("Cutscene").Add<Scene13>(("peppaTransform", hippo.transform), ("peppahand", hand), ("peppaAnimator", Build.Animator(hippo)),
            ("queenAnimator", Build.Animator(queen)), ("stick", stick.transform));
    }
}
