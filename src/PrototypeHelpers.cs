/*
 * Static shortcuts that let any component read sound, music and ad settings and the current scene
 * without knowing which manager holds them.
 */
using OBTAVEL_Prototype;

public static class PrototypeHelpers {
    /// <summary>
    /// Если включен звук.
    /// </summary>
    /// <returns></returns>
    public static bool SoundEnabled() {
        return GameSettings.IsSoundsEnabled();
    }

    /// <summary>
    /// Если включена музыка.
    /// </summary>
    /// <returns></returns>
    public static bool MusicEnabled() {
        return GameSettings.IsMusicEnabled();
    }

    /// <summary>
    /// Громкость звука.
    /// </summary>
    /// <returns></returns>
    public static float SoundVolume() {
        return GameSettings.GetSoundsVol();
    }

    /// <summary>
    /// Громкость музыки.
    /// </summary>
    /// <returns></returns>
    public static float MusicVolume() {
        // The stored music volume is scaled down tenfold, so a stored 5 gives 0.5.
        return GameSettings.GetMusicVol() * 0.1f;
    }

    /// <summary>
    /// Если включена реклама.
    /// </summary>
    /// <returns></returns>
    public static bool AdsEnabled() {
        return ManagerGoogle.Instance.IsAdmobEnabled();
    }

    /// <summary>
    /// Если включена вибрация.
    /// </summary>
    /// <returns></returns>
    public static bool VibrationEnabled() {
        return GameSettings.IsMusicEnabled();
    }

	/// <summary>
	/// Удобная функция, сокращающая запись к сцене из любого компонента.
	/// </summary>
	/// <returns></returns>
	public static Scenes GetCurrentScene() {
        // SceneLoader is asked first. Without an instance the active Unity scene name is parsed,
        // so scene names must exactly match Scenes members or Enum.Parse throws.
        if (SceneLoader.Instance) return SceneLoader.Instance.GetCurrentScene();

        return (Scenes)System.Enum.Parse(typeof(Scenes), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}
}
