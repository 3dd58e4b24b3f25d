using UnityEngine;

/// <summary>
/// Base of the scene controllers driven by one pointer: the Unity messages call the Init and
/// SUpdate hooks, and each frame the pointer's press, hold and release call the touch hooks.
/// </summary>
public abstract class ABaseController : MonoBehaviour
{
    protected Camera _guiCamera;
    protected Vector2 _oldPos;

    private Collider2D _takenObject;

    private void Awake()
    {
        this.InitAwake();
    }

    private void Start()
    {
        this.InitStart();
    }

    private void Update()
    {
        this.SUpdate();

        // The press frame calls OnTouchDown only, the following held frames OnTouch.
        if (Input.GetMouseButtonDown(0))
        {
            this.OnTouchDown();
        }
        else if (Input.GetMouseButton(0))
        {
            this.OnTouch();
        }

        if (Input.GetMouseButtonUp(0))
        {
            this.OnTouchUp();
        }
    }

    protected abstract void InitAwake();

    protected abstract void InitStart();

    protected abstract void SUpdate();

    protected abstract void OnTouchDown();

    protected abstract void OnTouch();

    protected abstract void OnTouchUp();

    /// <summary>
    /// Takes the collider under the touch, seen through _guiCamera, and keeps its position in
    /// _oldPos.
    /// </summary>
    protected void TakeObject()
    {
        this._takenObject = Physics2D.OverlapPoint(this._guiCamera.ScreenToWorldPoint(Input.mousePosition));
        if (this._takenObject)
        {
            this._oldPos = this._takenObject.transform.position;
        }
    }

    protected void ReleaseObject()
    {
        this._takenObject = null;
    }
}
