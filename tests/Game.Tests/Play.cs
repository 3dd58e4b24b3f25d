using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs a scene through the example host, as a user would, and reads the trace.</summary>
public static class Play
{
    public static void Scene(string scene, string age, string script = "")
    {
        Host.Start(scene, age);
        Host.Run(script);
    }

    public static bool Traced(string text)
    {
        return Trace.Lines.Any(line => line.Contains(text));
    }

    public static int Level()
    {
        return PlayerPrefs.GetInt("unlocked_level");
    }
}
