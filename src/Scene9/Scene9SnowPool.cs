/*
 * Keeps a reusable set of snow parts taken from its child objects. Every two seconds from Start,
 * it activates the first inactive part at the start position. When none are free, it clones the
 * first part under this object, so the set grows on demand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scene9
{
    public class Scene9SnowPool : MonoBehaviour
    {
        public Transform startPosition;

        private List<Scene9SnowPart> snowParts = new List<Scene9SnowPart>();

        private void Awake()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Scene9SnowPart snowPart = transform.GetChild(i).GetComponent<Scene9SnowPart>();
                if (snowPart)
                {
                    snowParts.Add(snowPart);
                }
            }
        }

        void Start()
        {
            InvokeRepeating("SpawnSnow", 0, 2f);
        }

        void SpawnSnow()
        {

            SpawnOnce();
        }

        public void SpawnOnce()
        {

            for (int i = 0; i < snowParts.Count; i++)
            {
                if (!snowParts[i].IsActive())
                {
                    snowParts[i].Activate(startPosition.position);
                    return;
                }
            }
            // Cloning needs at least one child part; the clone copies that part's current state
            // and joins the list so later spawns can reuse it.
            GameObject newObj = Instantiate(snowParts[0].gameObject, transform);
            Scene9SnowPart snowPart = newObj.GetComponent<Scene9SnowPart>();
            snowParts.Add(snowPart);
            snowPart.Activate(startPosition.position);
            return;
        }
    }
}
