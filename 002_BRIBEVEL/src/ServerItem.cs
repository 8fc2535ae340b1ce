/*
 * Pairs an item id with a level in a small value type.
 */
using UnityEngine;

public struct ServerItem 
{
    public string   Id;
    public int      Level;

	public ServerItem(string id, int level)
	{
		Id = id;
		Level = level;
	}
}
