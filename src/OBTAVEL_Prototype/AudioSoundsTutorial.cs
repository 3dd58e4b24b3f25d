namespace OBTAVEL_Prototype
{
    /// <summary>
    /// Tutorial sounds, played by their names.
    /// </summary>
    public enum AudioSoundsTutorial
    {
        InputCrystals
    }
}
