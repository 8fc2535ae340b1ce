/*
 * Groups what a match needs into value types: MatchObjects holds the loop, contexts, config and
 * destruction pool, and ClientMatchObjects adds a gesture recognizer.
 */
using System.Collections.Generic;
using UnityEngine;

public struct MatchObjects
{
    public GameLoop GameLoop;
    public Contexts Contexts;
    public GameplayConfig Config;
    // Cached in order to prevent garbage generation on each frame
    public List<GameObject> DestructionPool;

    /// <summary>
    /// Copying either struct copies only the list reference, so every copy works on the same
    /// destruction pool.
    /// </summary>
    public MatchObjects(GameLoop gameLoop, Contexts contexts, GameplayConfig config, List<GameObject> destructionPool)
    {
        GameLoop = gameLoop;
        Contexts = contexts;
        Config = config;
        DestructionPool = destructionPool;
    }
}

public struct ClientMatchObjects
{
    public MatchObjects MatchObjects;
    public GestureRecognizer GestureRecognizer;

    public ClientMatchObjects(MatchObjects matchObjects, GestureRecognizer gestureRecognizer)
    {
        MatchObjects = matchObjects;
        GestureRecognizer = gestureRecognizer;
    }
}
