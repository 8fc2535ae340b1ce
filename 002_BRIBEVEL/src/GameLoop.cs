using System;
using Entitas;
using UnityEngine;

public class GameLoop : MonoBehaviour
{
    public Action OnStart;
    public Action OnStop;
    
    private Contexts _contexts;
    private Entitas.Systems _fixedSystems;
    private Entitas.Systems _updateSystems;

    public Entitas.Systems FixedSystems => _fixedSystems;
    
    public void ConstructLoop(Contexts contexts, Entitas.Systems fixedSystems, Entitas.Systems updateSystems)
    {
        _contexts = contexts;
        _fixedSystems = fixedSystems;
        _updateSystems = updateSystems;
    }

    private void Awake()
    {
        // Empty features keep FixedUpdate and Update safe until ConstructLoop supplies the real
        // systems.
        _fixedSystems = new Feature();
        _updateSystems = new Feature();
        // The object starts inactive, so no loop runs until Start is called.
        Stop();
    }

    private void FixedUpdate()
    {
        // Fixed systems clean up before executing, so components added during a step are still
        // present for the frame's Update systems; Update systems clean up afterward.
        _fixedSystems.Cleanup();
        _fixedSystems.Execute();
    }

    private void Update()
    {
        _updateSystems.Execute();
        _updateSystems.Cleanup();
    }

    private void OnDestroy()
    {
        // Drops subscribers so that destroyed listeners are not kept referenced.
        OnStart = null;
        OnStop = null;
    }

    /// <summary>
    /// Public Start is also a Unity message name, so Unity calls it on the first frame the object
    /// is active; that call finds the object already active and does nothing.
    /// </summary>
    public void Start()
    {
        if (gameObject.activeSelf) return;
        gameObject.SetActive(true);
        OnStart?.Invoke();
    }

    public void Stop()
    {
        gameObject.SetActive(false);
        OnStop?.Invoke();
    }
}
