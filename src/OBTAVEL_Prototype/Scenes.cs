namespace OBTAVEL_Prototype
{
    /// <summary>
    /// Every scene of the game by its scene name: SceneLoader loads a value by its name and parses
    /// the active scene's name back.
    /// </summary>
    public enum Scenes
    {
        MainMenu,
        Map,
        Scene0,
        Scene1,
        Scene2,
        Scene2minigame1,
        Scene3,
        Scene4,
        Scene5,
        Scene6,
        Scene7,
        Scene8,
        Scene10,
        Scene10minigame9,
        Scene11,
        Scene13,
        Scene14,
        IceHill,
        SleighRun,
        Tools,
        Scene19Final
    }
}
