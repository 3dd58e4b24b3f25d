using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL_Prototype
{
    /// <summary>
    /// Switches scenes behind a full-screen fade. Lives on the first scene's persistent objects.
    /// </summary>
    public class SceneLoader : MonoBehaviour
    {
        public enum TransitionMethod
        {
            Tween
        }

        public static SceneLoader Instance;

        private const float DefaultDuration = 1f;

        /// <summary>
        /// Opacity of the full-screen fade: 0 shows the scene, 1 hides it.
        /// </summary>
        private float _fade;

        #region MonoBehaviour

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Fades out over half the duration, loads the scene, then fades in over the other half.
        /// </summary>
        public void SwitchToScene(Scenes scene, TransitionMethod method = TransitionMethod.Tween, float duration = DefaultDuration)
        {
            Fade(duration, () => SceneManager.LoadScene(scene.ToString()));
        }

        /// <summary>
        /// Plays the same fade without loading a scene; middle runs when the screen is darkest.
        /// </summary>
        public void SimulateTransition(Action middle)
        {
            Fade(DefaultDuration, middle);
        }

        public Scenes GetCurrentScene()
        {
            return (Scenes)Enum.Parse(typeof(Scenes), SceneManager.GetActiveScene().name);
        }

        #endregion

        private void Fade(float duration, Action middle)
        {
            Debug.Log("fade out");
            DOVirtual.Float(_fade, 1f, duration / 2, value => _fade = value).OnComplete(() =>
            {
                middle();
                Debug.Log("fade in");
                DOVirtual.Float(1f, 0f, duration / 2, value => _fade = value);
            });
        }
    }
}
