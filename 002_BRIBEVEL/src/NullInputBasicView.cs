/*
 * A concrete, empty InputBasicView that adds no behaviour to its base.
 */
using UnityEngine;

public class NullInputBasicView : InputBasicView
{
	
}
