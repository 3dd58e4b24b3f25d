// Scene10minigame9: the hippo stands by the pit; snow parts drift in from the right and go into its hat
// (tap the part then the hat at age 2, swipe the part to the hat at age 5); every four parts fill the
// pit a level, three levels win.
using System.Linq;
using Scene9;
using UnityEngine;

public static class Scene10minigame9Builder
{
    [Scene("Scene10minigame9")]
    public static void Create()
    {
        Build.Camera();
        GameObject pit = Build.Go("Pit", 0, -4);
        GameObject pitSnow = Build.Go("PitSnow", 0, -6, pit.transform);
        pit.Add<Scene9SnowInAbys>(("levelsSnowPosition", new[] { -1.5f, -1f, -0.5f }), ("snowTran", pitSnow.transform));

        GameObject hippo = Build.Go("Hippo", -4, -1.5f);
        Build.Sprite(hippo, 2, 2.5f, 2);
        GameObject hat = Build.Go("Hat", -4, 0.3f, hippo.transform);
        GameObject snowInHat = Build.Go("SnowInHat", -4, 0, hat.transform);
        Scene9Hippo hippoControl = hippo.Add<Scene9Hippo>(("animator", Build.Animator(hippo)), ("snowInAbys", pit),
            ("stopNearPitX", -4f), ("stopAfterPitX", 10.5f), ("lightOnHat", Particle("LightOnHat", hat)), ("hatTran", hat.transform),
            ("snowInHatTran", snowInHat.transform), ("snowYEmpty", -0.3f), ("snowYFull", 0.3f), ("snowFallParticle", Particle("SnowFall", hippo)));
        Build.Tappable("HatTouch", -4, 0.3f, 1.2f, 1, hat.transform, 5).Add<Scene9TouchHat>(("hippoController", hippoControl));

        // Enough parts for those on screen at once (the pool clones the first one when all are out).
        GameObject pool = Build.Go("SnowPool");
        Transform start = Build.Go("SnowStart", 9.5f, 2.5f, pool.transform).transform;
        pool.Add<Scene9SnowPool>(("startPosition", start));
        AnimationCurve drift = new AnimationCurve(Enumerable.Range(0, 10).Select(i => new Keyframe(3 * i, i % 2 == 0 ? 0.3f : -0.3f)).ToArray());
        for (int i = 1; i <= 12; i++)
        {
            GameObject part = Build.Tappable("SnowPart" + i, 0, 0, 1, 1, pool.transform, 1);
            part.Add<Scene9SnowPart>(("movementY", drift), ("maxOffset", 0.15f), ("hippoControll", hippoControl),
                ("lightOutline", Particle("Outline", part)));
            part.GetComponent<Rigidbody2D>().isKinematic = true;
            part.SetActive(false);
        }
    }

    private static ParticleSystem Particle(string name, GameObject parent)
    {
        return Build.Go(name, parent.transform.position.x, parent.transform.position.y, parent.transform).Add<ParticleSystem>();
    }
}
