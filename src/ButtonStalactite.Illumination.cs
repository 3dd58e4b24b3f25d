/*
 * Fades all of the stalactite's illuminators in or out together over 0.2 seconds, keeping a single
 * tween so that each new fade replaces any fade still running.
 */
using DG.Tweening;
using Extensions;

public partial class ButtonStalactite
{
    private const float IlluminationFadeTime = 0.2f;

    private void ActivateIllumination()
    {
        FadeIllumination(1f);
    }

    private void DeactivateIllumination()
    {
        FadeIllumination(0f);
    }

    /// <summary>
    /// Fades every illuminator together; a fade still running is killed first.
    /// </summary>
    private void FadeIllumination(float alpha)
    {
        // Killing the earlier fade first stops two tweens from fighting over the same alpha.
        _illuminationTween.KillIfPlaying();
        Sequence fade = DOTween.Sequence();
        foreach (var illuminator in _stalactiteIlluminators)
        {
            fade.Join(illuminator.DOFade(alpha, IlluminationFadeTime));
        }
        _illuminationTween = fade;
    }
}
