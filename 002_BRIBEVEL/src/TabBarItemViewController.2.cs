/*
 * Generic view-controller base that adds the tab-bar item interfaces and passes the prefab on.
 */
using Pitaya;
using UnityEngine;

public class TabBarItemViewController<V> : ViewController<V>, ITabBarItemViewController, ITabBarItem where V : View
{
	public TabBarItemViewController( V viewPrefab ) : base( viewPrefab)
	{
		
	}
}
