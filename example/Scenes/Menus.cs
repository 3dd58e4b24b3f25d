// The menu, the map and the final scene hold no script of src/: an empty scene with a camera.
public static class MenusBuilder
{
    [Scene("MainMenu")]
    [Scene("Map")]
    [Scene("Scene0")]
    [Scene("Scene19Final")]
    public static void Create()
    {
        Build.Camera();
    }
}
