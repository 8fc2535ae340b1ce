/*
 * Keeps textures in memory keyed by URL; UpdateCache overwrites an existing entry, and GetPicture
 * throws KeyNotFoundException unless HasPicture is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class PictureCache : IPictureCacheReadonly
{
	private Dictionary<string, Texture2D> _cache;

	public PictureCache()
	{
		_cache = new Dictionary<string, Texture2D>();
	}

	public bool HasPicture(string url)
	{
		return _cache.ContainsKey(url);
	}
	
	public Texture2D GetPicture(string url)
	{
		return _cache[url];
	}

	public void UpdateCache(string url, Texture2D data)
	{
		_cache[url] = data;
	}
}
