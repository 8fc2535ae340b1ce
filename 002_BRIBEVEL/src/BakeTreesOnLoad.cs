/*
 * Bakes every TreeBaker on this object and its children, at most once per component; later BakeAll
 * calls do nothing.
 */
using UnityEngine;

public class BakeTreesOnLoad : MonoBehaviour {
	private bool calledBakeAll;
	public void BakeAll() {
		if(calledBakeAll) return;
		calledBakeAll = true;
		
		var trees = this.gameObject.GetComponentsInChildren<TreeBaker>();
        
        if (trees != null)
		{
			for(var i = 0; i < trees.Length; i++)
			{
				trees[i].BakePositionIntoVertex();
			}
		}
	}
}
