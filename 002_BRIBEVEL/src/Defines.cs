/*
 * Static startup settings: metagame host, port and environment, SSL flag and certificate, store,
 * rating and share links, and a remote-assets path rebuilt from Application.dataPath on each read.
 */
using UnityEngine;

public static class Defines {

    public static string metagameUrl = "localhost";

    /// <summary>
    /// Takes metagameUrl's value once, at type initialization, so later changes to metagameUrl
    /// don't affect it.
    /// </summary>
    public static string environment = metagameUrl;

    public static bool useSSL = true;

    public static string bundlesUrl = "https://s3.amazonaws.com/example-bucket/tennisclash/bundles/";

    public static string platform = "android";

    public static string appUrl = "https://play.google.com/store/apps/details?id=com.example.app";

    public static string ratingUrl = "https://play.google.com/store/apps/details?id=com.example.app";

    public static int metagamePort = 3250;

    public static string certificateName = "ca_root_addtrust_2020_new.crt";

    public static string remoteAssetsServer => "file://" + Application.dataPath + "/RemoteAssets";

    public static string socialShareURL = "http://onelink.to/example";

}
