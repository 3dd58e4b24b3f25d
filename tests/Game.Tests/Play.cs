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

    /// <summary>Loads the scene before an age is chosen: the stored age is neither 2 nor 5.</summary>
    public static void SceneWithoutAge(string scene, string script)
    {
        Scene("Map", "hard");
        PlayerPrefs.SetInt("age_category", 0);
        Host.Run("scene " + scene + "\n" + script);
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
