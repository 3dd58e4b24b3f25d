// Scene2: the climbing cutscene. The hippo fails to climb the rock, walks to the ice, takes it in
// its hand and Scene2minigame1 loads.
using UnityEngine;

public static class Scene2Builder
{
    [Scene("Scene2")]
    public static void Create()
    {
        Build.Camera();
        GameObject hippo = Build.Go("Hippo", -6, -2);
        Animator animator = Build.Animator(hippo, "look_up:1", "walkLookUp:1", "rock:1.5", "walk:1", "take_sn:0.5");
        Transform handSlot = Build.Go("HandSlot", -5.4f, -1.6f, hippo.transform).transform;
        // The ice lies where the hand comes to be when the hippo stands at the take position.
        GameObject ice = Build.Go("IcePart", 3.6f, -1.6f);
        Build.Go("Cutscene").Add<CutScene2Controller>(("_hippyAnim", animator), ("_climbPosition", Build.Go("ClimbPosition", -2, -2).transform),
            ("_takeIcePosition", Build.Go("TakeIcePosition", 3, -2).transform), ("_hipHandSlot", handSlot), ("_icePart", ice.transform));
    }
}
