/*
 * A snowball puzzle piece that is moved by drag for junior players and by tap for preschool
 * players. The input handlers come from its TargetObject base class. The base FixedUpdate runs
 * only for juniors. A reset fades the ball out with a disintegration effect, snaps it back to its
 * start position and fades it in again.
 */
using DG.Tweening;
using UnityEngine;

public class SnowBall : TargetObject
{
    #region Fields
    private _2dxFX_DesintegrationFX fader;
    #endregion
    
    #region Unity lifecycle
    void Awake()
    {
        fader = GetComponent<_2dxFX_DesintegrationFX>();
    }
    #endregion
    #region Protected functions
    protected override void OnEnable()
    {
        // Other age categories subscribe to nothing, so the ball ignores input for them.
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            EasyTouch.On_Drag += Drag;
            EasyTouch.On_DragStart += DragStart;
            EasyTouch.On_TouchUp += TouchUp;
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            EasyTouch.On_TouchStart += SimpleTap;
        }
    }
    
    protected override void OnDisable()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            EasyTouch.On_Drag -= Drag;
            EasyTouch.On_DragStart -= DragStart;
            EasyTouch.On_TouchUp -= TouchUp;
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            EasyTouch.On_TouchStart -= SimpleTap;
        }
    }
    
    protected override void FixedUpdate()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            base.FixedUpdate();
        }
    }
    
    protected override void ResetObject(float resetTime)
    {
        ObjectState = states.resetting;
        // A fresh seed gives each fade a different dissolve pattern.
        fader.Seed = Random.Range(0f, 1f);
        // Each half of resetTime goes to one fade. A resetTime of 1 gives 0.5 s to dissolve and
        // 0.5 s to reappear.
        DOVirtual.Float(fader.Desintegration,1f, resetTime/2, SetValue)
            .OnComplete(()=>
            {
                // A zero-length DOTween move keeps the snap inside the tween chain, so the state
                // change and fade-in follow it.
                transform.DOLocalMove(startPos, 0f)
                    .OnComplete(() =>
                    {
                        ObjectState = states.inStartPos;
                        fader.Seed = Random.Range(0f, 1f);
                        DOVirtual.Float(fader.Desintegration, 0f, resetTime/2, SetValue);
                    });
            });
    }
    
    #endregion
    #region Private functions
    private void SetValue(float value)
    {
        fader.Desintegration = value;
    }
    #endregion
}
