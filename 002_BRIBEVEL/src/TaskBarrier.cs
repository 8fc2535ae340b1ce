using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Basic task barrier, that helps to trigger a function when all tasks are completed
/// </summary>
public class TaskBarrier {
  private List<System.Action> _completionArray;
  private IDictionary<string, bool> _taskFinished;

  private bool _destroyCompletion;

  private bool _executeAutomatically = true;

  /// <summary>
  /// Initializes a new instance of the <see cref="TaskBarrier"/> class.
  /// </summary>
  public TaskBarrier() : this(new List<string>()) {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="TaskBarrier"/> class.
  /// </summary>
  /// <param name="tasks">tasks to wait for</param>
  public TaskBarrier(params string[] tasks) : this(new List<string>(tasks)) {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="TaskBarrier"/> class.
  /// </summary>
  /// <param name="tasks">tasks to wait for</param>
  /// <param name="completionArray">completion to trigger when all tasks are done</param>
  public TaskBarrier(string[] tasks, List<System.Action> completionArray = null) : this(new List<string>(tasks), completionArray) {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="TaskBarrier"/> class.
  /// </summary>
  /// <param name="tasks">tasks to wait for</param>
  /// <param name="completionArray">completion to trigger when all tasks are done</param>
  public TaskBarrier(List<string> tasks, List<System.Action> completionArray = null) {
    // The caller's list is copied, so later changes to it do not reach this barrier.
    if (completionArray != null) {
      _completionArray = new List<System.Action>(completionArray);
    } else {
      _completionArray = new List<System.Action>();
    }

    // Create the task list
    _taskFinished = new Dictionary<string, bool>(tasks.Count);
    foreach (var task in tasks) {
      // Duplicate task names collapse into one entry.
      _taskFinished[task] = false;
    }
  }

  /// <summary>
  /// Gets the tasks.
  /// </summary>
  /// <returns>The tasks.</returns>
  public List<string> GetTasks() {
    List<string> tasks = new List<string>(_taskFinished.Count);
    foreach (var kvp in _taskFinished) {
      tasks.Add(kvp.Key);
    }
    return tasks;
  }

  /// <summary>
  /// Adds the task.
  /// </summary>
  /// <param name="task">Task.</param>
  public void AddTask(string task) {
    Logger.Log(string.Format("Add task: {0}", task));
    // Re-adding a task already marked done resets it to not done.
    _taskFinished[task] = false;
  }

  /// <summary>
  /// Removes the task.
  /// </summary>
  /// <param name="task">Task.</param>
  public void RemoveTask(string task) {
    Logger.Log(string.Format("Remove task: {0}", task));
    // Removing the last pending task does not fire completions; they run only from TaskDone or
    // ExecuteCompletion.
    _taskFinished.Remove(task);
  }

  /// <summary>
  /// Adds the completion.
  /// </summary>
  /// <param name="completion">Completion.</param>
  public void AddCompletion(System.Action completion) {
    _completionArray.Add(completion);
  }

  /// <summary>
  /// Clears the completion callbacks.
  /// </summary>
  public void ClearCompletionCallbacks() {
    _completionArray.Clear();
  }
  /// <summary>
  /// Sets the task done.
  /// </summary>
  /// <param name="task">Task.</param>
  public void TaskDone(string task) {
    // Unknown task names are ignored without logging.
    if (_taskFinished.ContainsKey(task)) {
      Logger.Log(string.Format("Task done: {0}", task));
      _taskFinished[task] = true;

      //Verify if all tasks are completed
      if (_executeAutomatically) {
        CheckAllTasksCompleted();
      }
    }
  }

  /// <summary>
  /// After the comletion is triggered the list of completion callbacks will be cleared
  /// </summary>
  public void DestroyCompletionAfterExecution() {
    _destroyCompletion = true;
  }

  /// <summary>
  /// Makes the completion be executed manually.
  /// </summary>
  public void ExecuteCompletionManually() {
    // Once set there is no way back to automatic execution for this instance.
    _executeAutomatically = false;
  }

  /// <summary>
  /// Executes the completion manually.
  /// </summary>
  public void ExecuteCompletion() {
    // Does nothing while execution is automatic, so completions cannot be forced early this way.
    if (!_executeAutomatically) {
      CheckAllTasksCompleted();
    }
  }

  /// <summary>
  /// Determines if this instance has the specified task.
  /// </summary>
  /// <returns><c>true</c> if this instance has task the specified task; otherwise<c>false</c>.</returns>
  /// <param name="task">Task.</param>
  public bool HasTask(string task) {
    return _taskFinished.ContainsKey(task);
  }

  /// <summary>
  /// Determines if this task completed.
  /// </summary>
  /// <returns><c>true</c> if this instance completed task the specified task; otherwise<c>false</c>.</returns>
  /// <param name="task">Task.</param>
  public bool CompletedTask(string task) {
    bool completed = false;
    if (HasTask(task)) {
      if (_taskFinished[task]) {
        completed = true;
      }
    }
    return completed;
  }

  /// <summary>
  /// Determines if all completed.
  /// </summary>
  /// <returns><c>true</c> if this instance completed all tasks; otherwise <c>false</c>.</returns>
  public bool CompletedTasks() {
    // With no tasks this stays true, so the first check fires the completions at once.
    bool completed = true;
    foreach (var kvp in _taskFinished) {
      if (!kvp.Value) {
        completed = false;
      }
    }
    return completed;
  }

  private void CheckAllTasksCompleted() {
    //All completed
    if (CompletedTasks()) {
      // Callbacks run in the order they were added; adding one from inside a callback changes the
      // list being enumerated and throws.
      foreach (var completion in _completionArray) {
        // Invoke callback
        completion();
      }

      // Without this flag every later TaskDone on a finished barrier runs all callbacks again.
      if (_destroyCompletion) {
        // Clear callbacks
        ClearCompletionCallbacks();
      }
    }
  }
}
