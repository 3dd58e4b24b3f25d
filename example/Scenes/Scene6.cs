// Scene6: after the hippo's intro three snowballs (SnowBall1(Clone) … SnowBall3(Clone)) lie at the
// bottom; dragged (hard) or tapped then their place tapped (easy) onto point1 … point3 above them.
using UnityEngine;

public static class Scene6Builder
{
    [Scene("Scene6")]
    public static void Create()
    {
        Build.Camera();
        Build.Go("EasyTouch").Add<EasyTouch>();
        Build.Sprite(Build.Go("SelectionIndicator"), 1.4f, 1.4f, 3).gameObject.Add<SelectionIndicator>();
        GameObject hippo = Build.Go("Hippo", -10, -2);
        Animator animator = hippo.Add<Animator>();
        GameObject door = Build.Go("Door", -7, 0);
        // The two door parts are children of the door and sit half a unit either side of its x of
        // -7.
        door.Add<Door>(("doorParts", new[] { Build.Go("DoorLeft", -7.5f, 0, door.transform).transform, Build.Go("DoorRight", -6.5f, 0, door.transform).transform }));

        GameObject prefabs = Build.Go("Prefabs");
        prefabs.SetActive(false);
        // Holds the SnowBall components of the three templates, which the controller receives as
        // its targets.
        TargetObject[] balls = new TargetObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject ball = Build.Tappable("SnowBall" + (i + 1), 0, 0, 1.2f, 1.2f, prefabs.transform, 2);
            // Kinematic, so the balls do not fall under gravity.
            ball.Add<Rigidbody2D>().isKinematic = true;
            ball.Add<_2dxFX_DesintegrationFX>();
            balls[i] = ball.Add<SnowBall>();
            // Place i + 1 is at x = 2i + 2, which gives 2, 4 and 6; each place has the same x as
            // spawn point i + 1 below it at y -3.
            Build.Tappable("point" + (i + 1), 2 * i + 2, 1.5f, 1.4f, 1.4f, null, 1).Add<SnowBallPlace>();
        }

        GameObject controller = Build.Go("SnowBallController");
        Transform[] spawnPoints = Build.Points("SpawnPoint", controller.transform, 2, -3, 4, -3, 6, -3);
        // The controller starts disabled; Scene6Controller receives its GameObject.
        controller.Add<SnowBallController>(("targetObjects", balls), ("spawnPoints", spawnPoints)).enabled = false;
        Build.Go("Scene6Controller").Add<Scene6Controller>(("snowBallController", controller), ("hippoTransform", hippo.transform),
            ("hippoAnimator", animator), ("door", door));
    }
}
