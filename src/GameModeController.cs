using UnityEngine;

public class GameModeController : MonoBehaviour {
	#region PUBLIC FUNCTIONS

	public void SetEasyMode() {
		PlayerPrefs.SetInt("age_category", 2);
	}

	public void SetHardMode() {
		PlayerPrefs.SetInt("age_category", 5);
	}
	#endregion
}
