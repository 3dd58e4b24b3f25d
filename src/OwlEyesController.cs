/*
 * Puzzle controller that spawns its objects as soon as it starts.
 */
using UnityEngine;

public class OwlEyesController : PuzzleMinigameController {
	void Start () {
		print ("start");
		SpawnObjects ();
	}
}
