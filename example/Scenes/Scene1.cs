// Scene1: the opening. Narration over the rink, the dialogue, the crowd and the skater fly up to the
// queen, the queen carries the hippo off, the fall into the snow, the walk along the path, Scene2.
using UnityEngine;

public static class Scene1Builder
{
    [Scene("Scene1")]
    public static void Create()
    {
        Transform[] cameras = { Build.Camera().transform, Build.Camera("BackCamera", main: false).transform };
        Light light = Build.Go("Light").Add<Light>();
        // Each member walks from its x to -x and back; the laugh picks one of the first three.
        GameObject[] crowd = { Member("Crowd1", -7, -3.5f), Member("Crowd2", -5.5f, -3.8f), Member("Crowd3", -6.5f, -4.2f) };
        // Off screen above the rink, where the crowd flies to (2, 7.42); a point under it for each member.
        GameObject queen = Build.Go("Queen", 2, 8.5f);
        Transform[] pointsToQueen = Build.Points("QueenPoint", queen.transform, 1, 7.6f, 2, 7.4f, 3, 7.6f);
        foreach (Transform point in pointsToQueen)
        {
            point.localScale = new Vector3(0.5f, 0.5f, 1);
        }
        Transform dragPoint = Build.Go("DragPoint", 2, 7, queen.transform).transform;
        GameObject hippo = Build.Go("Hippo", -4, -2);
        GameObject skater = Build.Go("Skater", -3, -1);
        GameObject prefabs = Build.Go("Prefabs");
        prefabs.SetActive(false);
        Build.Go("Particles", 0, 0, prefabs.transform).Add<ParticleSystem>().loop = false;
        // After the transition the cameras stand at x 23 over the snow and pan to 45 along the path.
        Transform snow = Build.Go("Snow", 23, -3).transform;
        Transform[] path = Build.Points("PathPoint", null, 26, -3, 30, -2.8f, 34, -3, 39, -3.2f, 44, -3);
        Build.Go("Cutscene").Add<Scene1>(("light1", light), ("cameras", cameras), ("peppaPath", path), ("crowd", crowd),
            ("snow", snow), ("queenTransform", queen.transform), ("peppaTransform", hippo.transform), ("geeTransform", skater.transform),
            ("peppaAnimator", Build.Animator(hippo)), ("geeAnimator", Build.Animator(skater)), ("takeOffPoint", Build.Go("TakeOffPoint", 0, -1).transform),
            ("dragPoint", dragPoint), ("pointsToQueen", pointsToQueen), ("particles", prefabs.transform.GetChild(0).gameObject));
    }

    private static GameObject Member(string name, float x, float y)
    {
        GameObject member = Build.Go(name, x, y);
        Build.Animator(member);
        return member;
    }
}
