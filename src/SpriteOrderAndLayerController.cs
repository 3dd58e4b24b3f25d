/*
 * Keeps the sorting orders and sorting layer of a sprite hierarchy in step with a few settable
 * values, in edit mode as well as play mode. Awake measures the order range of all non-ignored
 * renderers and records it as applied. Each property setter stores the requested value, then its
 * Check method shifts the subtree by the difference from the applied value. A layer is a band as
 * wide as the measured range, so moving one layer moves every order by that width, and listed
 * parts keep their values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Extensions;

[ExecuteInEditMode]
public class SpriteOrderAndLayerController : MonoBehaviour
{
    #region Fields


    #region PRIVATE FIELDS

    /// <summary>
    /// The _current fields hold what has really been applied to the renderers, while the serialized
    /// fields hold what was asked for. A Check call acts only when the two differ.
    /// </summary>
    private int _currentMinSpriteOrder;
    private int _currentMaxSpriteOrder;
    private int _currentLayer;
    private int _currentEditorLayer;
    private int _deltaOrders;

    [SerializeField]
    private List<Transform> _ignoredParts;

    [SerializeField]
    private int _minSpriteOrder;

    [SerializeField]
    private int _maxSpriteOrder;

    [SerializeField]
    private int _layer;

    [SerializeField]
    private int _editorLayer;
    #endregion

    #region PROPERTIES
    public int layer
    {
        get
        {
            return _layer;
        }
        set
        {
            _layer = value;
            CheckLayer();
        }
    }
    public int minSpriteOrder
    {
        get
        {
            return _minSpriteOrder;
        }
        set
        {
            _minSpriteOrder = value;
            CheckMinSpriteOrder();
        }
    }

    public int maxSpriteOrder
    {
        get
        {
            return _maxSpriteOrder;
        }
        set
        {
            _maxSpriteOrder = value;
            CheckMaxSpriteOrder();
        }
    }

    public int editorLayer
    {
        get
        {
            return _editorLayer;
        }
        set
        {
            _editorLayer = value;
            CheckEditorLayer();
        }
    }

    public List<Transform> ignoredParts
    {
        get
        {
            return _ignoredParts;
        }
        set
        {
            _ignoredParts = value;

        }
    }

    public int deltaOrders
    {
        get
        {
            return _deltaOrders;
        }
        private set
        {
            _deltaOrders = value;
        }
    }

    #endregion
    #endregion

    #region Functions
    /// <summary>
    /// Переводит объект на новый слой.
    /// </summary>
    /// <param name="newLayer"> Новый слой.</param>
    /// <returns> Сколько было добавлено или убавлено.</returns>
    private int ChangeLayerAndGetDelta(int newLayer)
    {
        // Orders 10 to 14 give a width of 4, so going from layer 0 to layer 2 shifts by 8 and the
        // range becomes 18 to 22.
        int layerChange = _deltaOrders * (newLayer - _currentLayer);

        _currentLayer = newLayer;
        _currentMinSpriteOrder += layerChange;
        _currentMaxSpriteOrder += layerChange;
        // Setting through the properties updates the serialized values. They now equal the applied
        // ones, so the Check calls this triggers find no difference and do not shift again.
        maxSpriteOrder = _currentMaxSpriteOrder;
        minSpriteOrder = _currentMinSpriteOrder;

        return layerChange;
    }

    private int ChangeMinOrderAndGetDelta(int newMinOrder)
    {
        int delta = newMinOrder - _currentMinSpriteOrder;

        _currentMinSpriteOrder = newMinOrder;
        // Moving one end moves the other by the same amount, so the width is kept: min 10 to 12
        // turns max 14 into 16.
        _currentMaxSpriteOrder += delta;
        maxSpriteOrder = _currentMaxSpriteOrder;

        return delta;
    }
    private int ChangeMaxOrderAndGetDelta(int newMaxOrder)
    {
        int delta = newMaxOrder - _currentMaxSpriteOrder;

        _currentMaxSpriteOrder = newMaxOrder;
        _currentMinSpriteOrder += delta;
        minSpriteOrder = _currentMinSpriteOrder;

        return delta;
    }
    private int GetTransformOrdersRange(Transform parentTransform, out int min, out int max)
    {
        Stack<SpriteRenderer> sprRenders = new Stack<SpriteRenderer>();

        SpriteRenderer mainSpriteRenderer = parentTransform.GetComponent<SpriteRenderer>();

        if(mainSpriteRenderer)
        {
            sprRenders.Push(mainSpriteRenderer);
        }

        parentTransform.GetComponentsInChildrenRecursively<SpriteRenderer>(ref sprRenders);

        // The root renderer was pushed first and comes off last. At least one non-ignored renderer
        // must exist, or Pop throws on the empty stack.
        SpriteRenderer first = sprRenders.Pop();
        while (_ignoredParts.Contains(first.transform))
        {
            first = sprRenders.Pop();
        }
        min = first.sortingOrder;
        max = min;

        while (sprRenders.Count != 0)
        {
            SpriteRenderer spriteRenderer = sprRenders.Pop();

            if (_ignoredParts.Contains(spriteRenderer.transform))
            {
                continue;
            }

            int order = spriteRenderer.sortingOrder;

            if (order < min)
            {
                min = order;
            }
            else if (order > max)
            {
                max = order;
            }
        }

        return max - min;
    }

    /// <summary>
    /// Unlike the order shift, only renderers whose own transform is listed are skipped, so
    /// children of an ignored part still get the new sorting layer ID.
    /// </summary>
    private void ChangeEditorLayerRecursively(Transform parentTransform, int newEditorLayer)
    {
        Stack<SpriteRenderer> sprRenders = new Stack<SpriteRenderer>();

        SpriteRenderer mainSpriteRenderer = parentTransform.GetComponent<SpriteRenderer>();

        if (mainSpriteRenderer)
        {
            sprRenders.Push(mainSpriteRenderer);
        }

        parentTransform.GetComponentsInChildrenRecursively<SpriteRenderer>(ref sprRenders);

        while (sprRenders.Count != 0)
        {
            SpriteRenderer spriteRenderer = sprRenders.Pop();

            if(ignoredParts.Contains(spriteRenderer.transform))
            {
                continue;
            }

            spriteRenderer.sortingLayerID = newEditorLayer;
        }

        _currentEditorLayer = newEditorLayer;
    }

    

    public void LoadCurrentLayer()
    {
        // Takes the serialized layer as already applied, so loading never shifts anything.
        _currentLayer = layer;
    }

    public void RefreshDelta()
    {
        // The measured range replaces the serialized min and max, so values set before Awake give
        // way to what the renderers actually hold.
        _deltaOrders = GetTransformOrdersRange(transform, out _currentMinSpriteOrder, out _currentMaxSpriteOrder);
        _minSpriteOrder = _currentMinSpriteOrder;
        _maxSpriteOrder = _currentMaxSpriteOrder;
    }

    public void CheckMinSpriteOrder()
    {
        if (minSpriteOrder != _currentMinSpriteOrder)
        {
            transform.ChangeOrderRecursively( ChangeMinOrderAndGetDelta(minSpriteOrder), ref _ignoredParts);
        }
    }

    public void CheckMaxSpriteOrder()
    {
        if (maxSpriteOrder != _currentMaxSpriteOrder)
        {
            transform.ChangeOrderRecursively(ChangeMaxOrderAndGetDelta(maxSpriteOrder), ref _ignoredParts);
        }
    }

    public void CheckLayer()
    {
        if (layer != _currentLayer)
        {
            transform.ChangeOrderRecursively(ChangeLayerAndGetDelta(layer), ref _ignoredParts);
        }
    }

    public void CheckEditorLayer()
    {
        if (editorLayer != _currentEditorLayer)
        {
            ChangeEditorLayerRecursively(this.transform, editorLayer);
        }
    }
    private void Awake()
    {
        // The list must exist before RefreshDelta, which checks every renderer against it.
        if(ignoredParts == null)
        {
            ignoredParts = new List<Transform>();
        }
        RefreshDelta();
        LoadCurrentLayer();
    }

    #endregion
}
