/*
 * Each camera focus event fades in the next diamond over two seconds and then asks the camera to
 * reset, so the array needs one diamond per event.
 */
using DG.Tweening;
using UnityEngine;

public class Diamonds : MonoBehaviour
{
	[SerializeField] private SpriteRenderer[] diamonds;
	[SerializeField] private Scene11Camera cam;
	private int curDiamond = 0;

	private void OnEnable()
	{
		Scene11Camera.FocusAction += TurnOnDiamond;
	}
	private void OnDisable()
	{
		Scene11Camera.FocusAction -= TurnOnDiamond;
	}

	public void TurnOnDiamond()
	{
		diamonds[curDiamond].DOFade(1, 2).OnComplete(cam.ResetCamera);
		curDiamond++;
	}
}
