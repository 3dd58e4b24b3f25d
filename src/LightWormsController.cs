/*
 * Spawns startWormsNumber worms at random points in the spawn area, each with a random light
 * colour. It hands them the same area to wander in, then gives the starting count to Scene7.
 */
using UnityEngine;

public class LightWormsController : MonoBehaviour
{
    [SerializeField]
    private LightWorm wormPrefab;

    [SerializeField]
    private Color[] availableLightColors;

    [SerializeField]
    private LightWormArea spawnArea;

    [SerializeField]
    private int startWormsNumber = 5;

    private LightWorm[] wormInstances;

    void Start()
    {
        SpawnAllWorms();
        // The count is set after spawning. Because Scene7 ends the level when the count reaches 1,
        // a startWormsNumber of 1 ends it at once.
        Scene7.Instance.WormCount = startWormsNumber;
    }
    

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawCube(spawnArea.center, new Vector2(spawnArea.size.x, spawnArea.size.y));
    }

    private void SpawnAllWorms()
    {
        wormInstances = new LightWorm[startWormsNumber];
        for (int i = 0; i < wormInstances.Length; i++)
        {
            Vector2 position = spawnArea.GetRandomPoint();
            wormInstances[i] = Instantiate(wormPrefab, position, Quaternion.identity);
            // The integer Random.Range excludes its upper bound, so the index is always within the
            // colour array.
            int index = UnityEngine.Random.Range(0, availableLightColors.Length);
            wormInstances[i].Setup(availableLightColors[index], spawnArea);
        }
    }
}
