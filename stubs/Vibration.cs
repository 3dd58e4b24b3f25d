// Stand-in for the device vibration plug-in (no device here): a vibration is only reported in
// the trace.
public static class Vibration
{
    public static void Vibrate(long milliseconds)
    {
        UnityEngine.Trace.Write("vibrate " + milliseconds + " ms");
    }
}
