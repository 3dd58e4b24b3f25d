using UnityEngine;

namespace OBTAVEL_Prototype
{
    /// <summary>
    /// The player's sound and music settings, kept in PlayerPrefs. Everything is on and at full
    /// volume until changed.
    /// </summary>
    public static class GameSettings
    {
        private const string SoundsEnabledKey = "sounds_enabled";
        private const string MusicEnabledKey = "music_enabled";
        private const string SoundsVolumeKey = "sounds_volume";
        private const string MusicVolumeKey = "music_volume";

        public static bool IsSoundsEnabled()
        {
            return PlayerPrefs.GetInt(SoundsEnabledKey, 1) == 1;
        }

        public static bool IsMusicEnabled()
        {
            return PlayerPrefs.GetInt(MusicEnabledKey, 1) == 1;
        }

        /// <summary>
        /// Sound volume from 0 to 1.
        /// </summary>
        public static float GetSoundsVol()
        {
            return PlayerPrefs.GetFloat(SoundsVolumeKey, 1f);
        }

        /// <summary>
        /// Music volume on the settings slider's scale, from 0 to 10.
        /// </summary>
        public static float GetMusicVol()
        {
            return PlayerPrefs.GetFloat(MusicVolumeKey, 10f);
        }
    }
}
