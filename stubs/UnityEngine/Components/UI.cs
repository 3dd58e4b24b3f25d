// Stand-in for UnityEngine.UI's Text and Image (engine not available here): nothing is drawn; the
// image keeps the fill amount the scripts set, clamped to [0, 1] as Unity does.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
    }

    public class Image : Behaviour
    {
        private float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }
}
