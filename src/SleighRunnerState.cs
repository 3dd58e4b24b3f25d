/// <summary>
/// What a touch does in the sleigh run. NONE: a touch takes and lets go of what is under it.
/// </summary>
public enum SleighRunnerState
{
    NONE
}
