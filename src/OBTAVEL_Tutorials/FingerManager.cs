using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// Keeps the one finger that the tutorials move. Scenes that don't call Init get it on first
    /// use, and a scene load that destroyed it makes a new one.
    /// </summary>
    public static class FingerManager
    {
        internal const string TweenId = "Finger";

        private static Transform finger;

        internal static Transform Finger
        {
            get
            {
                Init();
                return finger;
            }
        }

        public static void Init()
        {
            if (!finger)
            {
                GameObject obj = new GameObject("Finger");
                // Drawn above the scene's sprites.
                obj.AddComponent<SpriteRenderer>().sortingOrder = 100;
                obj.SetActive(false);
                finger = obj.transform;
            }
        }
    }
}
