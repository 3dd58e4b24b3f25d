using UnityEngine;

/// <summary>
/// A rider of the train.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public bool amIInTrain;
    public Animator animPlayer;


    /// <summary>
    /// Acts out the fun element: its type names the animator trigger, e.g. "Dudka".
    /// </summary>
    public void UseFunElementAction(FunElement _fe)
    {
        animPlayer.SetTrigger(_fe.currentFunElementType.ToString());
    }
}
