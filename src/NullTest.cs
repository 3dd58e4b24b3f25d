/*
 * Times 100000 runs of two null checks on gameObject: the raw reference test and Unity's
 * overloaded != operator. Each loop runs inside its own CustomTimer scope, which is given a label
 * and the run count.
 */
using UnityEngine;

public class NullTest : MonoBehaviour
{
    private int numTests = 100000;

    void Start()
    {
        using (new CustomTimer("!ReferenceEquals(gameObject, null)", numTests))
        {
            for (int i = 0; i < numTests; i++)
            {
                if (!ReferenceEquals(gameObject, null)) { }
            }
        }

        using (new CustomTimer("gameObject != null", numTests))
        {
            for (int i = 0; i < numTests; i++)
            {
                if (gameObject != null) { }
            }
        }
    }
}
