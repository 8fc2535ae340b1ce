/*
 * Reparents a given animated image under a set reference transform, keeping its local placement.
 */
using UnityEngine;

public class AnimatedImageView : MonoBehaviour
{
    [SerializeField]
    private Transform _referenceTransform;

    public  void SetAnimatedImage(GameObject animatedImage)
    {
        animatedImage.transform.SetParent(_referenceTransform, false);
    }
}
