/*
 * Loads a picture by URL. It answers from the picture cache when the URL is already there, and
 * otherwise downloads the image, decodes it into a texture and caches it.
 */
using System;
using UnityEngine;


public class MetagamePictureClient {

    private HttpClientWrapper _httpClient;
    private PictureCache _pictureCache;

    public MetagamePictureClient(HttpClientWrapper httpClient, PictureCache pictureCache) {
        _pictureCache = pictureCache;
        _httpClient = httpClient;
    }

    public void GetPicture(string url, Action<Texture2D> success, Action<string> fail) {
        if (_pictureCache.HasPicture(url)) {
            if (success != null) {
                success(_pictureCache.GetPicture(url));
            }
            // A cache hit answers at once and sends no request.
            return;
        }

        _httpClient.Request(url, 
            (data) => {
                // The 50×50 size is only a starting value, because LoadImage resizes the texture
                // to match the decoded image.
                Texture2D pictureResult = new Texture2D(50, 50);
                pictureResult.LoadImage(data);
                _pictureCache.UpdateCache(url, pictureResult);
                // The result is read back from the cache instead of passing the local texture
                // directly.
                success(_pictureCache.GetPicture(url));
            },
            fail);
    }

}
