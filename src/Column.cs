/*
 * Runs one rotating-column puzzle. On start, each part is turned by a random number of steps. The
 * player then taps or drags a part to turn it one step, and Update polls until the parts sit at
 * the solved angles. Input counts only after Scene5 sets colEnabled. On completion the column
 * swaps its materials, assembles the snowman, raises OnColumnComplete for the scene's counter and
 * lifts itself away.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class Column : MonoBehaviour
{
    /// <summary>
    /// Stays false until the level intro ends, and while it is false touches on the parts are
    /// ignored.
    /// </summary>
    public bool colEnabled;

    [SerializeField]
    Material blankMaterial;

    [SerializeField]
    Snowman snowman;

    [SerializeField]
    GameObject[] columnParts;

    [SerializeField]
    ParticleSystem winParticles;

    [SerializeField]
    float rotationAngle = 120;

    [SerializeField]
    float rotationTime = 0.5f;

    /// <summary>
    /// Set before the completion effects run, so Update's polling completes the column only once.
    /// </summary>
    bool isCompleted;

    public delegate void ColumnCompleteHandler();
    public event ColumnCompleteHandler OnColumnComplete;

    private void OnEnable()
    {
        // Preschool players turn parts with a touch start, others with a finished drag; OnDisable
        // must test the same category to unsubscribe the same event.
        if(PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            EasyTouch.On_TouchStart += OnColumn;
        }
        else
        {
            EasyTouch.On_DragEnd += OnColumn;
        }
    }

    private void OnDisable()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            EasyTouch.On_TouchStart -= OnColumn;
        }
        else
        {
            EasyTouch.On_DragEnd -= OnColumn;
        }
    }

    void Start()
    {
        PuzzleColumn();
    }

    void Update()
    {
        if (!isCompleted)
        {
            if (CheckIfCompleted())
            {
                CompleteColumn();
            }
        }
    }

    void OnColumn(Gesture gesture)
    {
        if (columnParts.Contains(gesture.pickedObject) && colEnabled)
        {
            // Mathf.Sign returns 1 for zero, so a tap with no swipe turns the part in the positive
            // direction.
            int direction = (int)Mathf.Sign(gesture.swipeVector.x);

            // A part that is still turning ignores further input, so steps can't stack in the
            // middle of a rotation.
            if (!DOTween.IsTweening(gesture.pickedObject.transform))
            {
                RotateColumnPart(gesture.pickedObject.transform, rotationAngle * direction, rotationTime);
                AudioController.PlaySound("RotatePilones", AudioController.StreamGroup.FX);
            }
        }
    }

    public void PuzzleColumn()
    {
        int blanks = 0;
        int[] values = new int[columnParts.Length];
        for (int i = 0; i < columnParts.Length; i++)
        {
            // Each part gets 0 to Length-1 steps; a blank is a part whose step count equals its
            // own index.
            values[i] = Random.Range(0, values.Length);
            if (values[i] == i)
                blanks++;
        }

        // With two or more blanks, each blank gets one extra step; for example, 3 parts rolling
        // {0,1,0} become {1,2,0}, turning 120, 240 and 0 degrees.
        if (blanks >= 2)
        {
            for (int i = 0; i < columnParts.Length; i++)
            {
                if (values[i] == i)
                    values[i]++;
            }
        }

        for (int i = 0; i < columnParts.Length; i++)
        {
            RotateColumnPart(columnParts[i].transform, rotationAngle * values[i], rotationTime);
        }
    }

    // rotate the part using DoTween
    void RotateColumnPart(Transform partToRotate, float angle, float time)
    {
        // The angle is subtracted from the current local Y, so one positive 120 step from 0 ends
        // at -120, which localEulerAngles reads back as 240.
        partToRotate.DOLocalRotate(partToRotate.localRotation.eulerAngles - Vector3.up * angle, time)
            .SetEase(Ease.OutElastic);
    }

    bool CheckIfCompleted()
    {
        for (int i = 0; i < columnParts.Length; i++)
        {
            // Angles are only checked once every part has settled, since values read mid-tween are
            // between steps.
            if (DOTween.IsTweening(columnParts[i].transform))
                return false;
        }
        // The solved state needs parts 0, 1 and 2 at 0, 240 and 120 degrees after rounding, so the
        // column needs at least three parts.
        if (Mathf.Round(columnParts[0].transform.localEulerAngles.y) == 0)
        {
            if (Mathf.Round(columnParts[1].transform.localEulerAngles.y) == 240)
            {
                if (Mathf.Round(columnParts[2].transform.localEulerAngles.y) == 120)
                {
                    return true;
                }
            }
        }
        return false;
    }

    void CompleteColumn()
    {
        isCompleted = true;
        Debug.Log("Completed: " + gameObject.name);

        winParticles.Play();
        AudioController.PlaySound("MagicSound", AudioController.StreamGroup.FX);

        SubstituteMaterial();
        EnableSnowman();

        // HideColumn is called by name two seconds later, while the particles, sound and snowman
        // start now.
        Invoke("HideColumn", 2);
        OnColumnComplete();
    }

    void SubstituteMaterial()
    {
        var renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (var item in renderers)
        {
            item.material = blankMaterial;
        }
    }

    void EnableSnowman()
    {
        snowman.gameObject.SetActive(true);
        snowman.Assemble();

        // Only the first column to finish triggers the hippo's reaction, because SnowmanWow sets
        // this flag itself.
        if (!Scene5.Instance.snowmanWowPlayed)
        {
            StartCoroutine(Scene5.Instance.SnowmanWow(2));
        }
    }

    void HideColumn()
    {
        // Rises 10 units over 2 seconds; InBack dips slightly before lifting.
        transform.DOMoveY(transform.position.y + 10, 2)
            .SetEase(Ease.InBack);
    }
}
