/*
 * Describes one async operation: a scene or bundle path, its operation priority, and a callback
 * for when it completes.
 */
using System;
using UnityEngine;

public class AsyncOperationData
{
    public Action<AsyncOperation> OnCompleted;

    public readonly string Uri;
    public readonly int Priority;

    public AsyncOperationData(string path, int priority = 0)
    {
        Uri = path;
        Priority = priority;
    }
}
