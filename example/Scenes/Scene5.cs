// Scene5: three columns of three segments (Column1Part1 … Column3Part3, top down); a tap (easy) or a
// swipe (hard) turns a segment 120°. A solved column builds its snowman; all solved open the door.
using UnityEngine;

public static class Scene5Builder
{
    [Scene("Scene5")]
    public static void Create()
    {
        Build.Camera();
        Build.Go("EasyTouch").Add<EasyTouch>();
        Animator hippo = Build.Go("Hippo", -7, -3).Add<Animator>();
        GameObject[] columns = new GameObject[3];
        for (int c = 0; c < 3; c++)
        {
            columns[c] = Column("Column" + (c + 1), -4 + 4 * c);
        }
        GameObject door = Build.Go("Door", 7.5f, 0);
        Transform[] doorParts = { Build.Go("DoorLeft", 7, 0, door.transform).transform, Build.Go("DoorRight", 8, 0, door.transform).transform };
        door.Add<Door>(("doorParts", doorParts));
        Transform[] waypoints = Build.Points("Waypoint", null, -4, 0, -2, 0);
        Build.Go("Scene5").Add<Scene5>(("hippo", hippo), ("columns", columns), ("door", door), ("tutorialWaypoints", waypoints));
    }

    /// <summary>A column at x with its three segments, its particles and its (hidden) snowman.</summary>
    private static GameObject Column(string name, float x)
    {
        GameObject snowman = Build.Go(name + "Snowman", x, 0);
        // Belly, torso and head lie on the ground and stack up at the points above.
        Transform[] parts = Build.Points(name + "Ball", snowman.transform, x - 1, -4, x + 1, -4, x, -4.5f);
        Transform[] points = Build.Points(name + "BallPoint", snowman.transform, x, -2, x, -1, x, 0);
        GameObject spine = Build.Go(name + "SpineSnowman", x, -1);
        spine.SetActive(false);
        snowman.Add<Snowman>(("belly", parts[0]), ("torso", parts[1]), ("head", parts[2]), ("bellyAssemblePoint", points[0]),
            ("torsoAssemblePoint", points[1]), ("headAssemblePoint", points[2]), ("assembleTime", 1f), ("spineSnowman", spine));
        snowman.SetActive(false);

        GameObject column = Build.Go(name, x, 0);
        GameObject[] segments = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            segments[i] = Build.Go(name + "Part" + (i + 1), x, 1.5f - 1.5f * i, column.transform);
            segments[i].Add<BoxCollider2D>().size = new Vector2(1.4f, 1.4f);
            segments[i].Add<MeshRenderer>();
        }
        ParticleSystem particles = Build.Go(name + "Particles", x, 0, column.transform).Add<ParticleSystem>();
        particles.loop = false;
        column.Add<Column>(("blankMaterial", new Material()), ("snowman", snowman), ("columnParts", segments), ("winParticles", particles));
        return column;
    }
}
