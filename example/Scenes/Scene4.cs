// Scene4: eyes go back into two owls, which then drop balls; the balls go into the slots of the
// rotating icicle, the icicle rises and the doors open (IceHill, level 3).
using System.Linq;
using UnityEngine;

public static class Scene4Builder
{
    [Scene("Scene4")]
    public static void Create()
    {
        Build.Camera();
        GameObject easyTouch = Build.Go("EasyTouch");
        easyTouch.Add<EasyTouch>();
        easyTouch.SetActive(false);
        Build.Go("SelectionIndicator").Add<SelectionIndicator>();
        GameObject ground = Build.Go("Ground", 0, -4.5f);
        ground.tag = "ground";
        ground.Add<BoxCollider2D>().size = new Vector2(40, 1);

        GameObject heroine = Build.Go("Heroine", -10, -2.5f);
        Build.Sprite(heroine, 2, 3, 2);
        Build.Animator(heroine, "walk", "talk", "idle");
        GameObject door = Build.Go("Door", 7.5f, -1.5f);
        Transform[] doorParts = Build.Points("DoorPart", door.transform, 6.8f, -1.5f, 8.2f, -1.5f);

        // Each owl: an eye place on its head and, below it, its ball, held unseen at scale 0 until Owl.MakeBall grows it.
        GameObject[] balls = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject owl = Build.Go("Owl" + (i + 1), -6 + 2.5f * i, 0.5f);
            Build.Sprite(owl, 1.5f, 2);
            GameObject place = Build.Tappable("point" + (i + 1), owl.transform.position.x, 1.3f, 1, 0.6f, owl.transform, 1);
            place.Add<OwlEyePlace>();
            balls[i] = Build.Go("Ball" + (i + 1), owl.transform.position.x, -0.5f, owl.transform);
            balls[i].transform.localScale = Vector3.zero;
            Build.Sprite(balls[i], 1, 1, 5);
            balls[i].Add<CircleCollider2D>().radius = 0.2f;
            balls[i].Add<Rigidbody2D>().isKinematic = true;
            balls[i].Add<BallForIcicle>();
            owl.Add<Owl>(("ball", balls[i]), ("glowMain", Build.Go("GlowMain", 0, 0, owl.transform).Add<ParticleSystem>()),
                ("glowBall", Build.Go("GlowBall", 0, 0, balls[i].transform).Add<ParticleSystem>()));
        }

        GameObject prefabs = Build.Go("Prefabs");
        prefabs.SetActive(false);
        GameObject[] eyes = Enumerable.Range(1, 2).Select(i => Build.Tappable("owlEye" + i, 0, 0, 1, 0.6f, prefabs.transform, 5)).ToArray();
        foreach (GameObject eye in eyes)
        {
            eye.Add<Rigidbody2D>().isKinematic = true;
            eye.Add<OwlEye>();
        }
        OwlEyesController owlController = Build.Go("OwlEyesController").Add<OwlEyesController>(("targetObjects", eyes),
            ("spawnPoints", Build.Points("spawn", null, 3, -3.3f, 5, -3.3f)));

        // The icicle, faded out until the balls come, with its two ball slots (switched on by Scene4Controller).
        GameObject icicle = Build.Go("RotatingIcicle", 3, 2.5f);
        Build.Sprite(icicle, 1, 4, 1).color = new Color(1, 1, 1, 0);
        GameObject[] slots = Build.Points("ballPoint", icicle.transform, 2, 2.5f, 4, 2.5f).Select(p => p.gameObject).ToArray();
        foreach (GameObject slot in slots)
        {
            slot.Add<CircleCollider2D>().radius = 0.6f;
            slot.GetComponent<CircleCollider2D>().enabled = false;
            slot.Add<BallForIciclePlace>();
        }
        icicle.Add<RotatingIcicle>(("rotatingSpeed", 20f), ("puzzle", owlController), ("points", slots),
            ("glow", new[] { Build.Go("Glow", 3, 2.5f, icicle.transform).Add<ParticleSystem>() }));

        Build.Go("Scene4Controller").Add<Scene4Controller>(("door", door.Add<Door>(("doorParts", doorParts))), ("easyTouch", easyTouch),
            ("peppaTransform", heroine.transform), ("peppaAnimator", heroine), ("owlController", owlController), ("ballPoints", slots));
    }
}
