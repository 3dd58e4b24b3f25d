// Scene8: the hippo plays tunes on seven stalactites; repeating three of them opens the gates (IceHill, level 7).
using System.Collections.Generic;
using UnityEngine;

public static class Scene8Builder
{
    [Scene("Scene8")]
    public static void Create()
    {
        Build.Camera();
        Scene8Controller controller = Build.Go("Scene8").Add<Scene8Controller>();
        var fields = new List<(string, object)>();
        for (int i = 1; i <= 7; i++)
        {
            // Stalactite1 … Stalactite7 across the ceiling, each with an illuminator, unlit (alpha 0) until played.
            GameObject stalactite = Build.Tappable("Stalactite" + i, -8 + 2 * i, 3, 1, 2, order: 2);
            SpriteRenderer light = Build.Sprite(Build.Go("Illuminator", -8 + 2 * i, 3, stalactite.transform), 1, 2, 3);
            light.color = new Color(1, 1, 1, 0);
            stalactite.Add<ButtonStalactite>(("_gController", controller), ("_stalactiteIlluminators", new List<SpriteRenderer> { light }),
                ("_animator", Build.Animator(stalactite, "shake_and_light:1")), ("_soundName", "note" + i), ("_noteId", i));
            fields.Add(("_note" + i, stalactite));
        }

        GameObject hippo = Build.Tappable("Hippo", -10, -2.5f, 2, 2, order: 1);
        Build.Animator(hippo, "heavy_jump:1", "talk_without_body:1");
        hippo.Add<HippyScene8>(("_sceneController", controller), ("_cameraPunchPower", 0.3f), ("_cameraPunchDuration", 0.5f));

        // The background's right edge is where the camera pans to; the gates and the exit's ice are there.
        GameObject background = Build.Go("Background", 3, 0);
        Build.Sprite(background, 24, 10, -1);
        Transform upperExit = Build.Go("UpperExit", 12, 1).transform;
        Build.Animator(Build.Go("Gates", 12, 1, upperExit), "OpenGates:1");
        Transform lowerExit = Build.Go("LowerExit", 12, -2.5f).transform;
        Build.Sprite(Build.Go("ExitIce", 12, -2.5f, lowerExit), 4, 2);
        fields.AddRange(new (string, object)[] { ("_hippy", hippo), ("_background", background), ("_upperExit", upperExit),
            ("_lowerExit", lowerExit), ("_pButton", Build.Go("PauseButton").Add<PauseButton>()) });
        controller.gameObject.Add<Scene8Controller>(fields.ToArray());
    }
}
