// Scene14: the queen and the crowd move right; the map loads when the queen arrives.
using UnityEngine;

public static class Scene14Builder
{
    [Scene("Scene14")]
    public static void Create()
    {
        Build.Camera();
        GameObject queen = Build.Go("Queen", -10, 1);
        Build.Sprite(queen, 2, 3);
        GameObject crowd = Build.Go("Crowd", -12, -2);
        Build.Sprite(crowd, 6, 2);
        Build.Go("Cartoon").Add<Scene14Cartoon>(("queen", queen.transform), ("crowd", crowd.transform));
    }
}
