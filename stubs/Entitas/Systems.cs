// Stand-in for Entitas (Entitas): the system interfaces, reactive systems and the Systems list that runs them in order.
using System.Collections.Generic;

namespace Entitas
{
    public interface ISystem
    {
    }

    public interface IInitializeSystem : ISystem
    {
        void Initialize();
    }

    public interface IExecuteSystem : ISystem
    {
        void Execute();
    }

    public interface ICleanupSystem : ISystem
    {
        void Cleanup();
    }

    public interface ITearDownSystem : ISystem
    {
        void TearDown();
    }

    public interface IReactiveSystem : IExecuteSystem
    {
        void Activate();
        void Deactivate();
        void Clear();
    }

    /// <summary>
    /// Runs Execute(List) on the entities its collector gathered since the last run that still
    /// pass Filter; with nothing gathered it does not run.
    /// </summary>
    public abstract class ReactiveSystem<TEntity> : IReactiveSystem where TEntity : class, IEntity
    {
        readonly ICollector<TEntity> _collector;
        readonly List<TEntity> _buffer;
        string _toStringCache;

        protected ReactiveSystem(IContext<TEntity> context)
        {
            _collector = GetTrigger(context);
            _buffer = new List<TEntity>();
        }

        protected ReactiveSystem(ICollector<TEntity> collector)
        {
            _collector = collector;
            _buffer = new List<TEntity>();
        }

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);

        protected abstract bool Filter(TEntity entity);

        protected abstract void Execute(List<TEntity> entities);

        public void Activate()
        {
            _collector.Activate();
        }

        public void Deactivate()
        {
            _collector.Deactivate();
        }

        public void Clear()
        {
            _collector.ClearCollectedEntities();
        }

        public void Execute()
        {
            if (_collector.count != 0)
            {
                foreach (var entity in _collector.collectedEntities)
                {
                    if (Filter(entity))
                    {
                        entity.Retain(this);
                        _buffer.Add(entity);
                    }
                }

                _collector.ClearCollectedEntities();

                if (_buffer.Count != 0)
                {
                    try
                    {
                        Execute(_buffer);
                    }
                    finally
                    {
                        for (int i = 0; i < _buffer.Count; i++)
                        {
                            _buffer[i].Release(this);
                        }
                        _buffer.Clear();
                    }
                }
            }
        }

        public override string ToString()
        {
            if (_toStringCache == null)
            {
                _toStringCache = "ReactiveSystem(" + GetType().Name + ")";
            }
            return _toStringCache;
        }
    }

    /// <summary>A list of systems, itself a system: each phase runs its systems in the order added.</summary>
    public class Systems : IInitializeSystem, IExecuteSystem, ICleanupSystem, ITearDownSystem
    {
        protected readonly List<IInitializeSystem> _initializeSystems;
        protected readonly List<IExecuteSystem> _executeSystems;
        protected readonly List<ICleanupSystem> _cleanupSystems;
        protected readonly List<ITearDownSystem> _tearDownSystems;

        public Systems()
        {
            _initializeSystems = new List<IInitializeSystem>();
            _executeSystems = new List<IExecuteSystem>();
            _cleanupSystems = new List<ICleanupSystem>();
            _tearDownSystems = new List<ITearDownSystem>();
        }

        public virtual Systems Add(ISystem system)
        {
            var initializeSystem = system as IInitializeSystem;
            if (initializeSystem != null)
            {
                _initializeSystems.Add(initializeSystem);
            }

            var executeSystem = system as IExecuteSystem;
            if (executeSystem != null)
            {
                _executeSystems.Add(executeSystem);
            }

            var cleanupSystem = system as ICleanupSystem;
            if (cleanupSystem != null)
            {
                _cleanupSystems.Add(cleanupSystem);
            }

            var tearDownSystem = system as ITearDownSystem;
            if (tearDownSystem != null)
            {
                _tearDownSystems.Add(tearDownSystem);
            }

            return this;
        }

        public virtual void Initialize()
        {
            for (int i = 0; i < _initializeSystems.Count; i++)
            {
                _initializeSystems[i].Initialize();
            }
        }

        public virtual void Execute()
        {
            for (int i = 0; i < _executeSystems.Count; i++)
            {
                _executeSystems[i].Execute();
            }
        }

        public virtual void Cleanup()
        {
            for (int i = 0; i < _cleanupSystems.Count; i++)
            {
                _cleanupSystems[i].Cleanup();
            }
        }

        public virtual void TearDown()
        {
            for (int i = 0; i < _tearDownSystems.Count; i++)
            {
                _tearDownSystems[i].TearDown();
            }
        }

        public void ActivateReactiveSystems()
        {
            for (int i = 0; i < _executeSystems.Count; i++)
            {
                var system = _executeSystems[i];
                var reactiveSystem = system as IReactiveSystem;
                if (reactiveSystem != null)
                {
                    reactiveSystem.Activate();
                }

                var nestedSystems = system as Systems;
                if (nestedSystems != null)
                {
                    nestedSystems.ActivateReactiveSystems();
                }
            }
        }

        public void DeactivateReactiveSystems()
        {
            for (int i = 0; i < _executeSystems.Count; i++)
            {
                var system = _executeSystems[i];
                var reactiveSystem = system as IReactiveSystem;
                if (reactiveSystem != null)
                {
                    reactiveSystem.Deactivate();
                }

                var nestedSystems = system as Systems;
                if (nestedSystems != null)
                {
                    nestedSystems.DeactivateReactiveSystems();
                }
            }
        }

        public void ClearReactiveSystems()
        {
            for (int i = 0; i < _executeSystems.Count; i++)
            {
                var system = _executeSystems[i];
                var reactiveSystem = system as IReactiveSystem;
                if (reactiveSystem != null)
                {
                    reactiveSystem.Clear();
                }

                var nestedSystems = system as Systems;
                if (nestedSystems != null)
                {
                    nestedSystems.ClearReactiveSystems();
                }
            }
        }
    }
}
