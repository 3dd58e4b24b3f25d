/*
 * Character base: sets talk and walk animator flags, walks toward a point, and plays a phrase,
 * waiting its length unless isSkipPhrases is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using OBTAVEL_Prototype;

namespace Scene9
{
	public class SceneHippoCore : MonoBehaviour
	{
		[SerializeField]
		protected Animator animator;

		public bool isSkipPhrases { get; set; }

		public const float movementSpeed = 2.5f;


		public void StopTalk()
		{
			SetTalkAnim(false);
		}

		public void SetTalkAnim(bool isTalk)
		{
			animator.SetBool("IsTalkBool", isTalk);
		}

		public IEnumerator MoveToPoint(Vector2 stopPosition)
		{
			animator.SetBool("IsWalkBool", true);

			// MoveTowards lands exactly on the target once it is within one step, so this exact
			// comparison ends the loop.
			while ((Vector2) transform.position != stopPosition)
			{
				transform.position = Vector2.MoveTowards(transform.position, stopPosition, movementSpeed * Time.deltaTime);
				yield return null;
			}

			animator.SetBool("IsWalkBool", false);
		}

		public IEnumerator WaitForEndPhrase(string phraseName)
		{
			if (isSkipPhrases)
				yield break;

			float phraseTime = AudioController.PlaySound(phraseName);
			// Absolute end time, e.g. a 3 s phrase started at time 10 waits until 13, rechecking
			// the skip flag each frame.
			float delay = phraseTime + Time.time;

			while (Time.time < delay)
			{
				if (isSkipPhrases)
					yield break;

				yield return null;
			}
		}

	}
}
