/*
 * Turns gesture recognizer callbacks into input entities, creating one new entity per began,
 * moved, hold, ended, tap or double-tap event. Execute only decides whether to run the injected
 * touch cleanup system. That happens when a touch-began and a touch-ended entity both exist at
 * once.
 */
using Entitas;
using UnityEngine;

public class InputHandlerSystem : IExecuteSystem
{
    private InputContext _context;
    private GestureRecognizer _gestureRecognizer;

    private Entitas.IGroup<InputEntity> _touchBeganGroup;
    private Entitas.IGroup<InputEntity> _touchEndedGroup;
    private TouchInputCleanupSystem _touchCleanupSystem;

    public InputHandlerSystem(InputContext context, GestureRecognizer gestureRecognizer, TouchInputCleanupSystem touchCleanupSystem)
    {
        _context = context;

        _gestureRecognizer = gestureRecognizer;
        _gestureRecognizer.Tapped += OnTap;
        // A double tap is recorded as the same Tap component as a single tap.
        _gestureRecognizer.DoubleTapped += OnTap;
        _gestureRecognizer.InputBegan += InputBegan;
        _gestureRecognizer.InputMoved += InputMoved;
        _gestureRecognizer.InputHold += InputHold;
        _gestureRecognizer.InputEnded += InputEnded;

        _touchBeganGroup = context.GetGroup(InputMatcher.TouchBegan);
        _touchEndedGroup = context.GetGroup(InputMatcher.TouchEnded);
        _touchCleanupSystem = touchCleanupSystem;
    }

    /// <summary>
    /// Removes the six handlers subscribed in the constructor.
    /// </summary>
    ~InputHandlerSystem()
    {
        _gestureRecognizer.Tapped -= OnTap;
        _gestureRecognizer.DoubleTapped -= OnTap;
        _gestureRecognizer.InputBegan -= InputBegan;
        _gestureRecognizer.InputMoved -= InputMoved;
        _gestureRecognizer.InputHold -= InputHold;
        _gestureRecognizer.InputEnded -= InputEnded;
    }

    public void Execute()
    {
        if(_touchBeganGroup.count > 0 && _touchEndedGroup.count > 0)
        {
            _touchCleanupSystem.Execute();
        }
    }

    private void InputBegan(Vector2 position)
    {
        _context.CreateEntity().AddTouchBegan(position);
    }

    private void InputEnded(Vector2 startPosition, Vector2 position, float deltaTime)
    {
        // The recognizer passes the start position first, but the component takes the current
        // position first; the moved and hold handlers make the same swap.
        _context.CreateEntity().AddTouchEnded(position, startPosition, deltaTime);
    }

    private void InputMoved(Vector2 startPosition, Vector2 position, float deltaTime)
    {
        _context.CreateEntity().AddTouchMoved(position, startPosition, deltaTime);
    }

    private void InputHold(Vector2 startPosition, Vector2 position, float deltaTime)
    {
        _context.CreateEntity().AddTouchHold(position, startPosition, deltaTime);
    }

    private void OnTap(Vector2 position)
    {
        _context.CreateEntity().AddTap(position);
    }
}
