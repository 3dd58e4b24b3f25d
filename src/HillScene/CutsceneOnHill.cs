/*
 * Runs a hill cutscene: the camera trails a target, clamped so its view stays between two limit
 * transforms, while an animation and random sounds play; after the clip's length the sounds stop
 * and nextScene loads.
 */
using System.Collections;
using OBTAVEL_Prototype;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HillScene
{
	[RequireComponent(typeof(Camera))]
	public class CutsceneOnHill : MonoBehaviour
	{
		public static Scenes nextScene = Scenes.MainMenu;
		public Transform limitLeft;
		public Transform limitRight;
		public Transform target;
		public Animation hippaOnHillAnim;

		private float minX;
		private float minY;
		private float maxX;
		private float maxY;

		/// <summary>
		/// Turns the limits into bounds for the camera centre by moving them inward by half the
		/// view's height and width; e.g. size 5 at 1920x1080 gives a half-width of about 8.89.
		/// </summary>
		private void Awake()
		{
			Camera attachedCamera = GetComponent<Camera>();
			float orthographicSize = attachedCamera.orthographicSize;
			float orthographicHorizontalSize = orthographicSize * Screen.width / Screen.height;

			minX = limitLeft.position.x + orthographicHorizontalSize;
			maxX = limitRight.position.x - orthographicHorizontalSize;

			minY = limitLeft.position.y + orthographicSize;
			maxY = limitRight.position.y - orthographicSize;
		}

		private void Start()
		{
			StartCoroutine(MoveOnHill());
			// Started by name so that MoveOnHill can stop it with StopCoroutine using the same
			// string.
			StartCoroutine("SoundHippo");
		}

		private void LateUpdate()
		{
			float x = Mathf.Clamp(target.position.x, minX, maxX);
			float y = Mathf.Clamp(target.position.y, minY, maxY);

			transform.position = new Vector3(x, y, -10f); // centers on target
		}

		private IEnumerator MoveOnHill()
		{
			float duration = hippaOnHillAnim.clip.length;
			hippaOnHillAnim.Play();

			yield return new WaitForSeconds(duration);

			StopCoroutine("SoundHippo");

			SwitchToNextScene();
		}

		private IEnumerator SoundHippo()
		{
			string[] soundNames = {"ep-hp-22", "ep-hp-23", "ep-ji-6"};
			
			for (int i = 0; i < 3; i++)
			{
				float delay = AudioController.PlaySound(soundNames[Random.Range(0,3)]) + 0.5f;
				yield return new WaitForSeconds(delay);
			}
		}

		public void SwitchToNextScene()
		{
			SceneLoader.Instance.SwitchToScene(nextScene);
		}
	}
}
