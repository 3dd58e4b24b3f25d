/// <summary>
/// The values of the "age_category" PlayerPrefs key that GameModeController writes.
/// </summary>
public enum AgeCategory
{
    preschool = 2,
    junior = 5
}
