/*
 * Read-only picture cache that looks up Texture2D images by url.
 */
using UnityEngine;

public interface IPictureCacheReadonly
{
    bool HasPicture(string url);
    Texture2D GetPicture(string url);
}
