using System.Collections.Generic;
using UnityEngine;

public enum CurrentGameState
{
    play,
    pause
}

/// <summary>
/// The train game's state: its riders and whether it is paused. Plays the riders' fun sounds.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public List<PlayerController> list_TrainPlayers = new List<PlayerController>();
    public CurrentGameState currentGameState = CurrentGameState.play;


    private void Awake()
    {
        instance = this;
    }


    /// <summary>
    /// One of the pipe tunes, dudka1 or dudka2.
    /// </summary>
    public void RandomDudka()
    {
        AudioController.PlaySound("dudka" + Random.Range(1, 3), AudioController.StreamGroup.FX);
    }

    /// <summary>
    /// One of the riders' joyful screams, scream1 to scream3.
    /// </summary>
    public void RandomScream()
    {
        AudioController.PlaySound("scream" + Random.Range(1, 4), AudioController.StreamGroup.FX);
    }
}
