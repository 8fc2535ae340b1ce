/*
 * Bundles the ECS contexts with the game loop component: Start delegates to the loop, and Destroy
 * removes the loop's GameObject first, then runs the caller's cleanup callback.
 */
using Entitas;
using UnityEngine;

public class Gameplay
{
	Contexts _contexts;
	GameLoop _gameLoop;
	System.Action _destroyGameObjectsCallback;

	public Contexts Contexts
	{
		get 
		{ 
			return _contexts; 
		}
	}

	public GameLoop GameLoop
	{
		get
		{
			return _gameLoop;
		}
	}

	public Gameplay(Contexts contexts, GameLoop gameLoop, System.Action destroyGameObjectsCallback)
	{
		_contexts = contexts;
		_gameLoop = gameLoop;
		_destroyGameObjectsCallback = destroyGameObjectsCallback;
	}

	public void Start()
	{
		_gameLoop.Start();
	}

	public void Destroy()
	{
		Object.Destroy(_gameLoop.gameObject);
		_destroyGameObjectsCallback();
	}
}
