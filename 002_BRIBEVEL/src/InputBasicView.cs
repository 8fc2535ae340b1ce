/*
 * An empty abstract MonoBehaviour base that the input view components derive from.
 */
using UnityEngine;

public abstract class InputBasicView : MonoBehaviour
{
	
}
