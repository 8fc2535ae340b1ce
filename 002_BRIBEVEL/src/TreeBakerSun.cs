/*
 * Calls BakePositionIntoVertex on every active TreeBaker in the loaded scenes whenever BakeAll is
 * invoked.
 */
using UnityEngine;

public class TreeBakerSun : MonoBehaviour {

    [SerializeField]
    private bool realTimeBake;


    public void BakeAll() {
        var trees = FindObjectsOfType<TreeBaker>();
        if (trees != null)
        {
            for (var i = 0; i < trees.Length; i++)
            {
                trees[i].BakePositionIntoVertex();
            }
        }
    }
}
