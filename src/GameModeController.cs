/*
 * Saves the chosen difficulty under the PlayerPrefs key age_category: easy stores preschool, hard
 * stores junior.
 */
using UnityEngine;

public class GameModeController : MonoBehaviour {
	#region PUBLIC FUNCTIONS

	public void SetEasyMode() {
		PlayerPrefs.SetInt("age_category", (int)AgeCategory.preschool);
	}

	public void SetHardMode() {
		PlayerPrefs.SetInt("age_category", (int)AgeCategory.junior);
	}
	#endregion
}
