/*
 * Opens an ice door: door particles play, the door slides to local X 3.35 over 5.5 seconds, and
 * Shake plays the sand particles while zooming and shaking the camera.
 */
using DG.Tweening;
using UnityEngine;

public class IceColumn : MonoBehaviour
{
    [SerializeField] private ParticleSystem[] sand;
    [SerializeField] private ParticleSystem doorParticles;
    [SerializeField] private Transform door;

    private void OnEnable()
    {
      
    }
    public void OpenDoor()
    {
        doorParticles.Play();
        Shake(5f);
        door.DOLocalMoveX(3.35f, 5.5f);
    }

    public void Shake(float time)
    {
        for (int i = 0; i < sand.Length; i++)
        {
            sand[i].Play();
            Camera.main.DOOrthoSize(Camera.main.orthographicSize - 0.2f,0f);
            Camera.main.DOShakePosition(time, new Vector3(0.2f, 0.2f, 0f),30,90).OnComplete((() =>
            {
                Camera.main.transform.DOMove(new Vector3(0f, 0f, -10f), 1f);
                // Once the shake completes, the camera returns to (0, 0, -10) and widens by 0.2
                // over one second.
                Camera.main.DOOrthoSize(Camera.main.orthographicSize + 0.2f, 1f);
            }));
        }
    }
}
