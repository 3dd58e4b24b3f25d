// Scene10: three ice doors to open over three visits, then their differences to find, then the
// exit door (door 0, hidden until the end) to the right of the view, shown when the camera zooms out.
using Scene10;
using UnityEngine;

public static class Scene10Builder
{
    [Scene("Scene10")]
    public static void Create()
    {
        Camera camera = Build.Camera();
        GameObject hippo = Build.Go("Hippo", 0, -2.5f);
        Build.Sprite(hippo, 2, 2.5f, 4);
        Transform onIdentification = Build.Go("HippoOnIdentification", 1, -2.5f).transform;
        Scene10Hippo hippoControl = hippo.Add<Scene10Hippo>(("animator", Build.Animator(hippo)), ("posOnIdentificationDoors", onIdentification));

        float[] doorsX = { 8.5f, -6, -2, 4 };
        Scene10Door[] doors = new Scene10Door[doorsX.Length];
        for (int i = 0; i < doors.Length; i++)
        {
            doors[i] = Door(i, doorsX[i]);
        }
        Build.Go("Logic").Add<Scene10Logic>(("allDoors", doors), ("mainCamera", camera), ("hippoControl", hippoControl),
            ("midScreanPosition", Build.Go("MidScreen", 0, 0).transform));
    }

    /// <summary>Door 0 (the exit) starts hidden with its tap off; the others have a hidden identification touch.</summary>
    private static Scene10Door Door(int index, float x)
    {
        GameObject door = Build.Go("Door" + index, x, 0.5f);
        Build.Sprite(door, 2, 3, 1);
        SpriteRenderer frame = Build.Sprite(Build.Go("Frame" + index, x, 0.5f, door.transform), 2.2f, 3.2f, 2);
        SpriteRenderer mask = Build.Sprite(Build.Go("Mask" + index, x, 0.5f, door.transform), 2, 3, 0);
        GameObject light = Build.Go("Light" + index, x, 0.5f, door.transform);
        Scene10Door component = door.Add<Scene10Door>(("frameDoorRenderer", frame), ("maskRenderer", mask),
            ("hippoPosition", Build.Go("HippoAt" + index, x, -2.5f, door.transform).transform), ("lightFor2plus", light.Add<ParticleSystem>()));
        door.GetComponent<CircleCollider2D>().radius = 1;
        if (index == 0)
        {
            frame.color = new Color(1, 1, 1, 0);
            mask.enabled = false;
            door.GetComponent<CircleCollider2D>().enabled = false;
            Build.Set(component, "onShowParticle", Build.Go("ShowParticle", x, 0.5f, door.transform).Add<ParticleSystem>());
        }
        else
        {
            light.SetActive(false);
            GameObject touch = Build.Tappable("Touch" + index, x, 0.5f, 1, 1, door.transform, 3);
            touch.SetActive(false);
            Build.Set(component, "identificationTouch", touch.Add<MyCanvasBlocker>());
            Build.Set(component, "identificationRenderer", touch.GetComponent<SpriteRenderer>());
        }
        return component;
    }
}
