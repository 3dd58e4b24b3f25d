/*
 * Swings every door part half a turn about its local Y over one second and plays the door sound at
 * half volume. CloseDoors undoes OpenDoors.
 */
using DG.Tweening;
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField]
    Transform[] doorParts;

    public void OpenDoors()
    {
        for (int i = 0; i < doorParts.Length; i++)
        {
            // LocalAxisAdd makes the 180 relative to the current rotation, so each call adds
            // another half turn.
            doorParts[i].DORotate(new Vector3(0, 180, 0), 1, RotateMode.LocalAxisAdd);
        }

        AudioController.PlaySound("OpenDoorWood", AudioController.StreamGroup.FX, 0.5f);
    }

    public void CloseDoors()
    {
        for (int i = 0; i < doorParts.Length; i++)
        {
            // With LocalAxisAdd, -180 degrees takes back the half turn that OpenDoors added.
            doorParts[i].DORotate(new Vector3(0, -180, 0), 1, RotateMode.LocalAxisAdd);
        }

        AudioController.PlaySound("OpenDoorWood", AudioController.StreamGroup.FX, 0.5f);
    }
}
