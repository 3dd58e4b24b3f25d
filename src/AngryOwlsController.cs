/*
 * Spawns the first TargetObjectsCount prefabs at the matching spawn points and grows each to half
 * scale over a random 0.5 to 1 second. Both arrays need at least that many entries.
 */
using DG.Tweening;
using UnityEngine;

public class AngryOwlsController : PuzzleMinigameController
{

	private void Start()
	{
		print("start");
		SpawnObjects();
	}
	protected override void SpawnObjects()
	{
		for (int i = 0; i < TargetObjectsCount; i++)
		{
			var spawnObj = Instantiate(targetObjects[i], transform);
			spawnObj.transform.position = spawnPoints[i].transform.position;
			spawnObj.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), Random.Range(0.5f, 1.0f)).SetEase(Ease.InElastic);
		}

	}
}
