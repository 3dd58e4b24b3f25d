using UnityEngine;

namespace OBTAVEL_Prototype
{
    /// <summary>
    /// Finds the clips of the sounds and speech lines by name in Resources/Sounds.
    /// </summary>
    public static class LanguageAudio
    {
        public static AudioClip GetSoundByName(string name, bool warnIfMissing)
        {
            AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
            if (clip == null && warnIfMissing)
            {
                Debug.LogWarning("No sound named " + name);
            }

            return clip;
        }
    }
}
