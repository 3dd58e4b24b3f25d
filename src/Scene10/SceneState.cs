namespace Scene10
{
    /// <summary>
    /// The stages of the door scene, in order.
    /// </summary>
    public enum SceneState
    {
        InspectionOfDoors,
        IdentificationOfDifferences,
        GoToTheMainDoor
    }
}
