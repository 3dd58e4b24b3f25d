/*
 * A glowing worm whose child lights scale with its size. Setup wires up either tap or drag input,
 * depending on the saved age category. Those input components report picks and merges back through
 * events. A pick or drag stops the worm's wandering, and a merge makes the worm grow.
 */
using DG.Tweening;
using UnityEngine;

public class LightWorm : MonoBehaviour
{
    /// <summary>
    /// The range multipliers are applied to localScale.x each frame.
    /// </summary>
    private const float BODY_LIGHT_FACTOR = 11.65f;
    private const float EYES_LIGHT_FACTOR = 3.3f;

    private Color illuminationColor;
    private Light[] lights;

    private LightWormMovement movement;
    private LightWormDrag dragging;
    private LightWormTap tapping;

    void Update()
    {
        // Child lights 0 and 1 take the eye factor and light 2 takes the body factor. At scale 2
        // that gives ranges of 6.6 and 23.3.
        lights[0].range = transform.localScale.x * EYES_LIGHT_FACTOR;
        lights[1].range = transform.localScale.x * EYES_LIGHT_FACTOR;
        lights[2].range = transform.localScale.x * BODY_LIGHT_FACTOR;
    }

    public void Setup(Color color, LightWormArea walkArea)
    {
        movement = GetComponent<LightWormMovement>();
        dragging = GetComponent<LightWormDrag>();
        tapping = GetComponent<LightWormTap>();

        // Preschool players merge worms by tapping and older players by dragging; the unused input
        // component is disabled.
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            dragging.enabled = false;
            tapping.OnWormPick += OnWormAction;
            tapping.OnWormsJoin += OnWormsJoin;
        }
        else
        {
            tapping.enabled = false;
            dragging.OnWormDrag += OnWormAction;
            dragging.OnWormsJoin += OnWormsJoin;
        }

        movement.IsMoving = true;
        movement.WalkArea = walkArea;

        illuminationColor = color;
        lights = GetComponentsInChildren<Light>();
    
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].color = illuminationColor;
        }
    }

    private void OnWormAction(bool value)
    {
        // A picked or dragged worm stands still until it is released.
        movement.IsMoving = !value;
    }
  
    private void OnWormsJoin(Vector3 amount)
    {
        Grow(amount);
    }

    private void Grow(Vector3 amount)
    {
        // Either branch gives the larger scale plus 0.45 times the smaller. For example, scales 1
        // and 2 give 2.45 in both cases.
        if (transform.localScale.x < amount.x)
        {
            transform.DOScale((transform.localScale * 0.45f + amount), 0.5f).SetEase(Ease.OutBack);
        }
        else
        {
            transform.DOScale((transform.localScale + amount*0.45f), 0.5f).SetEase(Ease.OutBack);
        }
        AudioController.PlaySound("WormConected", AudioController.StreamGroup.FX, 1f);
        
    }
}
