using UnityEngine;

public enum FunElementType
{
    Dudka
}

/// <summary>
/// A collectable fun element; the train's riders act it out (FunElementsGlobalController).
/// </summary>
public class FunElement : MonoBehaviour
{
    public FunElementType currentFunElementType;
}
