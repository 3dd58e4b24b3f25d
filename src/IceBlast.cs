/*
 * Each ChangeAnim call fires the Animator's nextState trigger and plays a random ice sound, with
 * an even chance of an extra voice clip; the Animator is cached in Start.
 */
using UnityEngine;

public class IceBlast : MonoBehaviour
{
    Animator ice;

    // Start is called before the first frame update
    void Start()
    {
        ice = GetComponent<Animator>();
    }

    public void ChangeAnim()
    {
        if (Random.value > 0.5f)
        {
            AudioController.PlaySound("hp-39", AudioController.StreamGroup.FX, 1, false, 1);
        }

        ice.SetTrigger("nextState");
        // Random.Range with ints excludes the upper bound, so the suffix runs from 1 to 4.
        AudioController.PlaySound("ice" + Random.Range(1, 5), AudioController.StreamGroup.FX, 1, false, 1);
    }
}
