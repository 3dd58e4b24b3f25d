// Scene3: the heroine brings snowflakes to the ice column; when every place holds one, the column
// opens and StaticManager ends the level (IceHill, level 2).
using UnityEngine;

public static class Scene3Builder
{
    [Scene("Scene3")]
    public static void Create()
    {
        Build.Camera();
        GameObject easyTouch = Build.Go("EasyTouch");
        easyTouch.Add<EasyTouch>();
        easyTouch.SetActive(false);
        Build.Go("SelectionIndicator").Add<SelectionIndicator>();
        Build.Go("StaticManager").Add<StaticManager>(("_levelToUnlock", 2));

        GameObject heroine = Build.Go("Heroine", -10, -2.5f);
        Build.Sprite(heroine, 2, 3, 2);
        Build.Animator(heroine, "walk", "talk", "pickUp", "takeFlake", "takeFlake2", "idle");
        Transform hand = Build.Go("Hand", -9.5f, -2.2f, heroine.transform).transform;
        GameObject fake1 = Build.Go("FakeFlake1", -4, -3.3f);
        GameObject fake2 = Build.Go("FakeFlake2", -3.8f, -3.3f);
        Build.Sprite(fake1, 0.6f, 0.6f, 3);
        Build.Sprite(fake2, 0.6f, 0.6f, 3);

        // The column: sand, door dust and the door that slides open; the places for the flakes on it.
        GameObject column = Build.Go("IceColumn", 0, 0.5f);
        Build.Sprite(column, 4, 6);
        GameObject door = Build.Go("Door", 0, -2, column.transform);
        Build.Sprite(door, 2, 2.5f);
        column.Add<IceColumn>(("sand", new[] { Build.Go("Sand1", -2, 3).Add<ParticleSystem>(), Build.Go("Sand2", 2, 3).Add<ParticleSystem>() }),
            ("doorParticles", Build.Go("DoorParticles", 0, -3).Add<ParticleSystem>()), ("door", door.transform));
        foreach (Transform point in Build.Points("point", column.transform, -1, 2, 1, 2, -1, 0.5f, 1, 0.5f))
        {
            Build.Sprite(point.gameObject, 1, 1, 1);
            point.gameObject.Add<BoxCollider2D>();
            point.gameObject.Add<SnowFlakePlace>();
        }
        GameObject mouse = Build.Go("IceMouse", -1.5f, -2.3f);
        Build.Sprite(Build.Go("Ice", -1.5f, -2.3f, mouse.transform), 1, 1, 2);

        // Three flakes are spawned; the fourth lies in the scene, as SnowFlakeController counts one more.
        GameObject prefabs = Build.Go("Prefabs");
        prefabs.SetActive(false);
        GameObject[] flakes = { Flake("object1", prefabs.transform), Flake("object2", prefabs.transform), Flake("object3", prefabs.transform) };
        Flake("object4", null).transform.position = new Vector3(7, -3.5f, 0);
        Build.Go("SnowFlakeController").Add<SnowFlakeController>(("targetObjects", flakes),
            ("spawnPoints", Build.Points("spawn", null, 2.5f, -3.5f, 4, -3.5f, 5.5f, -3.5f)));

        Build.Go("Scene3Controller").Add<Scene3Controller>(("easyTouch", easyTouch), ("peppaTransform", heroine.transform), ("peppaHand", hand),
            ("peppaAnimator", heroine), ("fakeFlake1", fake1.transform), ("fakeFlake2", fake2.transform), ("column", column),
            ("mouse", mouse.Add<IceMouse>(("ice", mouse.transform.GetChild(0).GetComponent<SpriteRenderer>()))), ("door", door));
    }

    /// <summary>A snowflake piece: sprite above the places, collider, kinematic body.</summary>
    private static GameObject Flake(string name, Transform parent)
    {
        GameObject flake = Build.Tappable(name, 0, 0, 0.8f, 0.8f, parent, 5);
        flake.Add<Rigidbody2D>().isKinematic = true;
        flake.Add<SnowFlake>();
        return flake;
    }
}
