/*
 * Hides every child object when any collider enters this trigger and shows them again when any
 * collider exits, without counting how many colliders overlap.
 */
using UnityEngine;

public class ManualOcclusion : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
