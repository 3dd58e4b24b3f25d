// Scene11: stones dropped on the angry owls. Two owls sit left of the start; the cameras pan right
// (x 17.9) when two are left, to the other two and the door.
using System.Linq;
using UnityEngine;

/// <summary>
/// Create builds every object of Scene11 in code and hands the parts to the components that drive
/// the scene; the stones exist only as inactive templates under Prefabs.
/// </summary>
public static class Scene11Builder
{
    [Scene("Scene11")]
    public static void Create()
    {
        Camera main = Build.Camera();
        // Scene11Camera goes on the main camera itself and is given that camera; Diamonds later
        // gets this component as its cam.
        Scene11Camera focus = main.gameObject.Add<Scene11Camera>(("mainCamera", main));
        Transform gui = Build.Camera("GUI Camera", main: false, y: 20).transform;
        // i - 2.5 gives -1.5, -0.5, 0.5 and 1.5 for i = 1 … 4, so the four diamonds are one unit
        // apart, centred on zero, and all sit under the GUI camera.
        SpriteRenderer[] diamonds = Enumerable.Range(1, 4).Select(i => Build.Sprite(Build.Go("Diamond" + i, i - 2.5f, 24, gui))).ToArray();
        foreach (SpriteRenderer diamond in diamonds)
        {
            // Alpha 0 makes each diamond fully transparent, so none shows until its color is
            // changed.
            diamond.color = new Color(1, 1, 1, 0);
        }
        Build.Go("Diamonds", 0, 24, gui).Add<Diamonds>(("diamonds", diamonds), ("cam", focus));

        GameObject heroine = Build.Go("Heroine", -12, -2);
        Build.Sprite(heroine, 2, 3, 2);
        Animator animator = Build.Animator(heroine, "walk:1", "talk:1", "idle:1");
        GameObject door = Build.Go("Door", 24, -1.5f);
        Transform[] parts = Build.Points("DoorPart", door.transform, 23.4f, -1.5f, 24.6f, -1.5f);
        Build.Go("Scene11").Add<Scene11Controller>(("door", door.Add<Door>(("doorParts", parts))), ("guiCamera", gui),
            ("peppaTransform", heroine.transform), ("peppaAnimator", animator));

        // Values come in pairs: pair i is (perches[2i], perches[2i+1]), so point3 gets (20, 2);
        // two perches lie between x 2 and 5, and two lie between 20 and 23, beside the door at 24.
        float[] perches = { 2, 2, 5, 1, 20, 2, 23, 1 };
        for (int i = 0; i < perches.Length / 2; i++)
        {
            Build.Tappable("point" + (i + 1), perches[2 * i], perches[2 * i + 1], 1.5f, 1.5f, order: 1).Add<AngryOwlPlace>();
        }

        GameObject prefabs = Build.Go("Prefabs");
        prefabs.SetActive(false);
        GameObject[] stones = Enumerable.Range(1, 4).Select(i => Stone("AngryOwl" + i, prefabs.transform)).ToArray();
        // Four spawn points with no parent, all at y -3.5: two at x -3 and -1, and two at x 14 and
        // 16.
        Transform[] spawns = Build.Points("spawn", null, -3, -3.5f, -1, -3.5f, 14, -3.5f, 16, -3.5f);
        Build.Go("AngryOwls").Add<AngryOwlsController>(("targetObjects", stones), ("spawnPoints", spawns));
        Build.Sprite(Build.Go("SelectionIndicator"), 1, 1, 4).gameObject.Add<SelectionIndicator>();
        Build.Go("EasyTouch").Add<EasyTouch>();
    }

    /// <summary>A stone: drawn above the perches, a kinematic body, grown from small when spawned.</summary>
    private static GameObject Stone(string name, Transform parent)
    {
        GameObject stone = Build.Tappable(name, 0, 0, 2, 2, parent, 5);
        stone.transform.localScale = Vector3.one * 0.2f;
        // As a kinematic body, the stone is moved only by code and not by gravity or collisions.
        stone.Add<Rigidbody2D>().isKinematic = true;
        stone.Add<AngryOwl>();
        return stone;
    }
}
