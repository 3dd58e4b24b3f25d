/*
 * Passes pointer clicks that the EventSystem delivers to this object on to every OnClick
 * subscriber. A click with no subscribers does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MyCanvasBlocker : MonoBehaviour,IPointerClickHandler
{
    #region PUBLIC FIELDS

    public delegate void ActionCallback();
    public event ActionCallback OnClick;

    #endregion

    #region PRIVATE FUNCTIONS

    private void Action()
    {
        if(OnClick != null)
        {
            OnClick();
        }
    }

    #endregion

    #region PUBLIC FUNCTIONS


    public void OnPointerClick(PointerEventData eventData)
    {
        Action();
    }

    #endregion

}
