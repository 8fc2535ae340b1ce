/*
 * Starts additive scene loads and asset bundle loads as named groups of Unity AsyncOperations, and
 * tracks each group that is still running by its task name. Every public start method adjusts
 * Application.backgroundLoadingPriority, builds a group, executes it, registers it, and returns an
 * AsyncLoadProgress that later polls the group by name. When a group's last operation completes,
 * its callback unregisters the group. Once no groups remain, the callback puts the priority back
 * to Normal, and progress for that name then reads 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AsyncLoader
{
    /// <summary>
    /// Groups still running, keyed by task name. An entry is added right after its group starts and
    /// removed by the group's completion callback.
    /// </summary>
    private IDictionary<string, AsyncOperationGroup> _loadingGroups;

    public AsyncLoader()
    {
        _loadingGroups = new Dictionary<string, AsyncOperationGroup>();
    }

    public float AsyncGroupLoadProgress(string asyncTaskName)
    {
        // Unknown names count as finished. This covers both completed groups that were already
        // removed and names that were never started.
        if (!_loadingGroups.ContainsKey(asyncTaskName))
        {
            return 1.0f;
        }

        return _loadingGroups[asyncTaskName].Progress();
    }

    public ILoadProgress LoadSceneAsyncHighPriority(string asyncTaskName, AsyncOperationData operations)
    {
        // Scene loads set the global priority outright, where bundle loads only raise it. The
        // single operation becomes a one-element array through params.
        Application.backgroundLoadingPriority = ThreadPriority.High;
        LoadSceneAsync(asyncTaskName, operations);
        return new AsyncLoadProgress(asyncTaskName, this);
    }

    public ILoadProgress LoadSceneAsyncNormalPriority(string asyncTaskName, AsyncOperationData operations)
    {
        // This can lower a High priority that another load still running had set.
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
        LoadSceneAsync(asyncTaskName, operations);
        return new AsyncLoadProgress(asyncTaskName, this);
    }

    public ILoadProgress LoadAssetBundlesAsyncHighPriority(string asyncTaskName, Action onLoadedOperations, params AsyncOperationData[] operations)
    {
        return LoadAssetBundlesAsync(ThreadPriority.High, asyncTaskName, onLoadedOperations, operations);
    }

    public ILoadProgress LoadAssetBundlesAsyncNormalPriority(string asyncTaskName, Action onLoadedOperations, params AsyncOperationData[] operations)
    {
        return LoadAssetBundlesAsync(ThreadPriority.Normal, asyncTaskName, onLoadedOperations, operations);
    }

    public ILoadProgress LoadAssetBundlesAsyncLowPriority(string asyncTaskName, Action onLoadedOperations, params AsyncOperationData[] operations)
    {
        return LoadAssetBundlesAsync(ThreadPriority.Low, asyncTaskName, onLoadedOperations, operations);
    }

    private ILoadProgress LoadAssetBundlesAsync(ThreadPriority priority, string asyncTaskName, Action onLoadedOperations, params AsyncOperationData[] operations)
    {
        // ThreadPriority orders Low < Normal < High, so this only raises the global priority: a
        // Low request during a High load leaves High in place.
        if (Application.backgroundLoadingPriority < priority)
            Application.backgroundLoadingPriority = priority;
        LoadAssetBundlesAsync(asyncTaskName, onLoadedOperations, operations);
        return new AsyncLoadProgress(asyncTaskName, this);
    }

    private void LoadSceneAsync(string asyncTaskName, params AsyncOperationData[] operations)
    {
        AsyncOperationGroup group = new SceneAsyncAdditiveOperationGroup(g =>
        {
            _loadingGroups.Remove(asyncTaskName);
            ResetLoadingPriority();
        }, operations);
        group.Execute();
        // Names must be unique among running groups, because Dictionary.Add throws for a key that
        // is still present.
        _loadingGroups.Add(asyncTaskName, group);
    }

    private void LoadAssetBundlesAsync(string asyncTaskName, Action onLoadedAllOperations, params AsyncOperationData[] operations)
    {
        AsyncOperationGroup group = new AssetBundleAsyncOperationGroup(g =>
        {
            // The caller's callback runs while the group is still registered but its operation
            // list is already empty, so progress for this name already reads 1.
            onLoadedAllOperations();
            _loadingGroups.Remove(asyncTaskName);
            ResetLoadingPriority();
        }, operations);
        group.Execute();
        _loadingGroups.Add(asyncTaskName, group);
    }

    private void ResetLoadingPriority()
    {
        // Only the last group to finish resets the priority, so loads running at the same time
        // keep any raised priority.
        if (_loadingGroups.Count == 0)
        {
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
        }
    }
    /// <summary>
    /// Loads each entry's Uri as an asset bundle file and fires the group callback once every
    /// bundle has loaded.
    /// </summary>
    private class AssetBundleAsyncOperationGroup : AsyncOperationGroup
    {
        private Action<AssetBundleAsyncOperationGroup> _onGroupCompleted;
        private AsyncOperationData[] _operationData;

        public AssetBundleAsyncOperationGroup(Action<AssetBundleAsyncOperationGroup> OnGroupCompleted, params AsyncOperationData[] operationData) : base(operationData)
        {
            _onGroupCompleted = OnGroupCompleted;
            _operationData = operationData;
        }

        public override AsyncOperation[] Execute()
        {
            var result = new AsyncOperation[_operationData.Length];

            for (int i = 0; i < _operationData.Length; i++)
            {
                AsyncOperation operation = AssetBundle.LoadFromFileAsync(_operationData[i].Uri);
                // The callback is copied into a local because the lambda would otherwise capture
                // the shared loop variable i and index past the array after the loop ends. Each
                // entry needs OnCompleted set, since it is invoked without a null check.
                var OnCompleted = _operationData[i].OnCompleted;

                _operations.Add(operation);
                result[i] = operation;
                operation.priority = _operationData[i].Priority;

                operation.completed += ao =>
                {
                    // Finished operations leave the list, so Progress averages only those still
                    // running, and the group completes when the list empties. An empty
                    // operationData array starts nothing and never fires the group callback.
                    _operations.Remove(ao);
                    OnCompleted(ao);
                    
                    if (_operations.Count == 0)
                    {
                        _onGroupCompleted(this);
                    }
                };
            }

            return result;
        }
    }

    /// <summary>
    /// Base for all groups: _operations holds the operations still running; Execute fills it and
    /// their completed handlers drain it.
    /// </summary>
    private abstract class AsyncOperationGroup
    {
        protected readonly List<AsyncOperation> _operations;

        public AsyncOperationGroup(params AsyncOperationData[] operationData)
        {
            _operations = new List<AsyncOperation>(operationData.Length);
        }

        public float Progress()
        {
            // An empty list means every operation has finished or none was started. Returning 1
            // here also avoids dividing by zero.
            if (_operations.Count == 0)
                return 1f;

            // Unweighted average of the remaining operations: with two loads at 1.0 and 0.4, the
            // finished one has been removed, so the result is 0.4 rather than 0.7.
            float progress = 0;
            for (int i = 0; i < _operations.Count; i++)
            {
                progress += _operations[i].progress;
            }
            return progress / _operations.Count;
        }
        public abstract AsyncOperation[] Execute();
    }

    /// <summary>
    /// Loads each entry's Uri as a scene added alongside the scenes already loaded, with the same
    /// per-operation and group completion handling as the bundle group.
    /// </summary>
    private class SceneAsyncAdditiveOperationGroup : AsyncOperationGroup
    {
        private Action<SceneAsyncAdditiveOperationGroup> _onGroupCompleted;
        private AsyncOperationData[] _operationData;

        public SceneAsyncAdditiveOperationGroup(Action<SceneAsyncAdditiveOperationGroup> onGroupCompleted, params AsyncOperationData[] operationData) : base(operationData)
        {
            _onGroupCompleted = onGroupCompleted;
            _operationData = operationData;
        }

        public override AsyncOperation[] Execute()
        {
            var result = new AsyncOperation[_operationData.Length];

            for (int i = 0; i < _operationData.Length; i++)
            {
                var operation = SceneManager.LoadSceneAsync(_operationData[i].Uri, LoadSceneMode.Additive);
                var OnCompleted = _operationData[i].OnCompleted;

                _operations.Add(operation);
                result[i] = operation;
                operation.priority = _operationData[i].Priority;

                operation.completed += ao =>
                {
                    _operations.Remove(ao);
                    OnCompleted(ao);

                    if (_operations.Count == 0)
                    {
                        _onGroupCompleted(this);
                    }
                };
            }

            return result;
        }
    }

    /// <summary>
    /// Unloads each entry's Uri as a scene, using the same completion tracking as the load groups.
    /// </summary>
    private class SceneAsyncUnloadOperationGroup : AsyncOperationGroup
    {
        private Action<SceneAsyncUnloadOperationGroup> _onGroupCompleted;
        private AsyncOperationData[] _operationData;

        public SceneAsyncUnloadOperationGroup(Action<SceneAsyncUnloadOperationGroup> onGroupCompleted, params AsyncOperationData[] operationData) : base(operationData)
        {
            _onGroupCompleted = onGroupCompleted;
            _operationData = operationData;
        }

        public override AsyncOperation[] Execute()
        {
            AsyncOperation[] result = new AsyncOperation[_operationData.Length];

            for (int i = 0; i < _operationData.Length; i++)
            {
                var operation = SceneManager.UnloadSceneAsync(_operationData[i].Uri);
                var OnCompleted = _operationData[i].OnCompleted;

                _operations.Add(operation);
                result[i] = operation;
                operation.priority = _operationData[i].Priority;

                operation.completed += ao =>
                {
                    _operations.Remove(ao);
                    OnCompleted(ao);

                    if (_operations.Count == 0)
                    {
                        _onGroupCompleted(this);
                    }
                };
            }

            return result;
        }
    }
}
