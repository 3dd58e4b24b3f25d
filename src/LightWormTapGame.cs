/*
 * Tap-to-merge input for preschool players, driven by EasyTouch touch starts. The first tap
 * selects a worm and stops it. Tapping the same worm again releases it. Tapping a different worm
 * stops that one too and slides the selected worm onto it over one second. When the slide ends,
 * the selected worm grows, is released, the scene count drops and the tapped worm is destroyed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class LightWormTapGame : MonoBehaviour
{
    private GameObject pickedWorm;

    void OnEnable()
    {
        // The same check in OnDisable keeps the unsubscribe in step with the subscribe, as long as
        // the setting has not changed.
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            EasyTouch.On_TouchStart += OnTouchStart;
        }
    }
    
    void OnDisable()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
        }
    }

    private void OnTouchStart(Gesture gesture)
    {
        if (gesture.pickedObject != null)
        {
            if (pickedWorm == null)
            {
                pickedWorm = gesture.pickedObject;
                pickedWorm.GetComponent<LightWormTap>().Pick(true);
                TapSound();
            }
            else if (pickedWorm == gesture.pickedObject && !DOTween.IsTweening(pickedWorm.transform))
            {
                pickedWorm.GetComponent<LightWormTap>().Pick(false);
                pickedWorm = null;
                TapSound();
            }
            else if (!DOTween.IsTweening(pickedWorm.transform))
            {
                gesture.pickedObject.GetComponent<LightWormTap>().Pick(true);
                TapSound();
                pickedWorm.transform.DOMove(gesture.pickedObject.transform.position, 1f).OnComplete(()=>
                {     
                    // The lambda reads gesture.pickedObject when the slide finishes, which is the
                    // worm that was tapped as the merge target.
                    pickedWorm.GetComponent<LightWormTap>().Join(gesture.pickedObject.transform.localScale);
                    pickedWorm.GetComponent<LightWormTap>().Pick(false);
                    pickedWorm = null;
                    Scene7.Instance.WormCount--;
                    Destroy(gesture.pickedObject);
                });
                
                
            }
        }
    }

    private void TapSound()
    {
        AudioController.PlaySound("Zvyk zaleta", AudioController.StreamGroup.FX, 0.35f);
    }
}
