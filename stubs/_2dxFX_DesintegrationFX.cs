// Stand-in for the 2DxFX "Desintegration" sprite shader effect (plug-in not available here):
// nothing is drawn, so the component only holds the two values the scripts tween.
using UnityEngine;

public class _2dxFX_DesintegrationFX : MonoBehaviour
{
    /// <summary>Random pattern seed of the effect.</summary>
    public float Seed;
    /// <summary>0 shows the sprite whole, 1 fully disintegrated.</summary>
    public float Desintegration;
}
