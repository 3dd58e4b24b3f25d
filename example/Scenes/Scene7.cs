// Scene7: five light worms wander on the ice; joining them down to one opens the way (IceHill, level 6).
using UnityEngine;

public static class Scene7Builder
{
    [Scene("Scene7")]
    public static void Create()
    {
        Build.Camera();
        Build.Go("EasyTouch").Add<EasyTouch>();
        GameObject hippo = Build.Go("Hippo", -7, -3);
        Build.Sprite(hippo, 2, 2, 1);
        Build.Animator(hippo);
        // The two stalactite rows sit at y 4.5 along the top and y -4.5 along the bottom.
        Transform topStals = Build.Go("TopStalactites", 0, 4.5f).transform;
        Build.Sprite(topStals.gameObject, 18, 1);
        Transform botStals = Build.Go("BottomStalactites", 0, -4.5f).transform;
        Build.Sprite(botStals.gameObject, 18, 1);
        // Two tutorial waypoints, at (-2, 0) and (2, 0), are children of the Tutorial object.
        Transform[] waypoints = Build.Points("waypoint", Build.Go("Tutorial").transform, -2, 0, 2, 0);
        Build.Go("Scene7").Add<Scene7>(("hippo", hippo), ("fakeLight", Build.Go("FakeLight").Add<Light>()),
            ("topStals", topStals), ("botStals", botStals), ("tutorialWaypoints", waypoints));

        // The worm prefab: collider, movement, both inputs, and the eyes' and body's lights.
        GameObject prefabs = Build.Go("Prefabs");
        // Because Prefabs is inactive, the worm template and its lights never run on their own;
        // LightWormsController gets the template as wormPrefab.
        prefabs.SetActive(false);
        GameObject worm = Build.Go("LightWorm", 0, 0, prefabs.transform);
        Build.Sprite(worm, 1, 1, 5);
        worm.Add<CircleCollider2D>();
        worm.Add<LightWormMovement>(("moveSpeed", 0.5f), ("rotationSpeed", 2f), ("distanceRestriction", 1f),
            ("changeTargetDelay", 3f), ("changeTargetDelayRandomness", 1f));
        worm.Add<LightWormDrag>();
        worm.Add<LightWormTap>();
        worm.Add<LightWorm>();
        // Each worm carries three child objects with a Light each: the two eyes and the body.
        foreach (string light in new[] { "EyeLeft", "EyeRight", "Body" })
        {
            Build.Go(light, 0, 0, worm.transform).Add<Light>();
        }

        // The controller gets four light colors (cyan, a yellow, a green and a pink) and a spawn
        // area centred at (0, -0.5), a little below the middle, with size 12 by 5.
        Build.Go("Worms").Add<LightWormsController>(("wormPrefab", worm),
            ("availableLightColors", new[] { Color.cyan, new Color(1, 0.9f, 0.3f), new Color(0.5f, 1, 0.5f), new Color(1, 0.5f, 0.9f) }),
            ("spawnArea", new LightWormArea { center = new Vector2(0, -0.5f), size = new Vector2(12, 5) }));
        Build.Go("TapGame").Add<LightWormTapGame>();
    }
}
