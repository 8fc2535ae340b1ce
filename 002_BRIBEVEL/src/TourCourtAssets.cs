/*
 * Data-only asset that bundles, under one tour id, the scene, menu, sprite, effect-prefab and
 * asset-bundle names used for that tour's court; it has no behavior.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class TourCourtAssets : ScriptableObject
{
    [SerializeField]
    public string tourId;

    [SerializeField]
    public string sceneName;

    [SerializeField]
    public string sceneNameVisitor;

    [SerializeField]
    public Sprite miniCourtSprite;
    
    [SerializeField]
    public string mainMenuBackgroundName;
    
    [SerializeField]
    public string mainMenuArenaName;

    [SerializeField]
    public List<string> freezeVfxPrefabNames;
    
    [SerializeField]
    public string assetBundleName;
}
