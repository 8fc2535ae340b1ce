/*
 * Each frame, sets the object's rotation to face the same way as a look transform. At Start this
 * transform is replaced by the main camera when one exists, and ExecuteInEditMode makes the script
 * run in the editor too. With no look transform the object is not rotated.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Billboard : MonoBehaviour {

    [SerializeField] private Transform _lookTransform;

    //rotate to face the camera/viewer
    void Start()
    {
        if (null != Camera.main)
        {
            _lookTransform = Camera.main.transform;
        }
    }
    void Update()
    {
        if (_lookTransform)
        {
            transform.rotation = Quaternion.LookRotation(_lookTransform.forward);

        }
    }

    public Transform LookTransform
    {
        get
        {
            return _lookTransform;
        }
        set
        {
            _lookTransform = value;
        }
    }

}
