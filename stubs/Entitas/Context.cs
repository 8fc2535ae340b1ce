// Stand-in for Entitas (Entitas): the context, which makes, reuses and destroys entities and keeps its groups and entity indices current.
using System;
using System.Collections.Generic;

namespace Entitas
{
    public class Context<TEntity> : IContext<TEntity> where TEntity : class, IEntity, new()
    {
        public event ContextEntityChanged OnEntityCreated;
        public event ContextEntityChanged OnEntityWillBeDestroyed;
        public event ContextEntityChanged OnEntityDestroyed;
        public event ContextGroupChanged OnGroupCreated;

        readonly int _totalComponents;
        readonly Stack<IComponent>[] _componentPools;
        readonly ContextInfo _contextInfo;
        readonly Func<IEntity, IAERC> _aercFactory;

        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        readonly Stack<TEntity> _reusableEntities = new Stack<TEntity>();
        readonly HashSet<TEntity> _retainedEntities = new HashSet<TEntity>();

        readonly Dictionary<IMatcher<TEntity>, IGroup<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, IGroup<TEntity>>();
        readonly List<IGroup<TEntity>>[] _groupsForIndex;
        readonly List<GroupChanged<TEntity>> _groupChangedListPool = new List<GroupChanged<TEntity>>();
        readonly Dictionary<string, IEntityIndex> _entityIndices = new Dictionary<string, IEntityIndex>();

        readonly int _startCreationIndex;
        int _creationIndex;
        TEntity[] _entitiesCache;

        readonly EntityComponentChanged _cachedEntityChanged;
        readonly EntityComponentReplaced _cachedComponentReplaced;
        readonly EntityEvent _cachedEntityReleased;
        readonly EntityEvent _cachedDestroyEntity;

        public Context(int totalComponents, int startCreationIndex, ContextInfo contextInfo, Func<IEntity, IAERC> aercFactory)
        {
            _totalComponents = totalComponents;
            _startCreationIndex = startCreationIndex;
            _creationIndex = startCreationIndex;
            _contextInfo = contextInfo ?? createDefaultContextInfo();
            if (_contextInfo.componentNames.Length != totalComponents)
            {
                // This stub throws a plain EntitasException, unlike Entitas, which throws
                // ContextInfoException, so a catch of that subclass does not catch it here.
                throw new EntitasException("Invalid ContextInfo for '" + _contextInfo.name + "'!",
                    "Expected " + totalComponents + " componentNames but got " + _contextInfo.componentNames.Length + ".");
            }
            _aercFactory = aercFactory ?? (entity => new SafeAERC(entity));
            _groupsForIndex = new List<IGroup<TEntity>>[totalComponents];
            _componentPools = new Stack<IComponent>[totalComponents];

            _cachedEntityChanged = updateGroupsComponentAddedOrRemoved;
            _cachedComponentReplaced = updateGroupsComponentReplaced;
            _cachedEntityReleased = onEntityReleased;
            _cachedDestroyEntity = onDestroyEntity;
        }

        ContextInfo createDefaultContextInfo()
        {
            var names = new string[_totalComponents];
            for (int i = 0; i < names.Length; i++)
            {
                // Default names here are the bare index, such as "3", unlike Entitas, which names
                // that component "Index 3".
                names[i] = i.ToString();
            }
            return new ContextInfo("Unnamed Context", names, null);
        }

        public int totalComponents { get { return _totalComponents; } }
        public Stack<IComponent>[] componentPools { get { return _componentPools; } }
        public ContextInfo contextInfo { get { return _contextInfo; } }
        public int count { get { return _entities.Count; } }
        public int reusableEntitiesCount { get { return _reusableEntities.Count; } }
        public int retainedEntitiesCount { get { return _retainedEntities.Count; } }

        public TEntity CreateEntity()
        {
            TEntity entity;
            if (_reusableEntities.Count > 0)
            {
                entity = _reusableEntities.Pop();
                entity.Reactivate(_creationIndex++);
            }
            else
            {
                entity = new TEntity();
                entity.Initialize(_creationIndex++, _totalComponents, _componentPools, _contextInfo, _aercFactory(entity));
            }

            _entities.Add(entity);
            entity.Retain(this);
            _entitiesCache = null;
            entity.OnComponentAdded += _cachedEntityChanged;
            entity.OnComponentRemoved += _cachedEntityChanged;
            entity.OnComponentReplaced += _cachedComponentReplaced;
            entity.OnEntityReleased += _cachedEntityReleased;
            entity.OnDestroyEntity += _cachedDestroyEntity;

            if (OnEntityCreated != null)
            {
                OnEntityCreated(this, entity);
            }

            return entity;
        }

        public void DestroyAllEntities()
        {
            foreach (var entity in GetEntities())
            {
                entity.Destroy();
            }

            _entities.Clear();

            if (_retainedEntities.Count != 0)
            {
                throw new ContextStillHasRetainedEntitiesException(this, _retainedEntities.Count);
            }
        }

        public bool HasEntity(TEntity entity)
        {
            return _entities.Contains(entity);
        }

        public TEntity[] GetEntities()
        {
            if (_entitiesCache == null)
            {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }
            return _entitiesCache;
        }

        /// <summary>One group per matcher: asking again with an equal matcher gives the same group.</summary>
        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher)
        {
            IGroup<TEntity> group;
            if (!_groups.TryGetValue(matcher, out group))
            {
                group = new Group<TEntity>(matcher);
                foreach (var entity in GetEntities())
                {
                    group.HandleEntitySilently(entity);
                }
                _groups.Add(matcher, group);

                foreach (var index in matcher.indices)
                {
                    if (_groupsForIndex[index] == null)
                    {
                        _groupsForIndex[index] = new List<IGroup<TEntity>>();
                    }
                    _groupsForIndex[index].Add(group);
                }

                if (OnGroupCreated != null)
                {
                    OnGroupCreated(this, group);
                }
            }
            return group;
        }

        public void AddEntityIndex(IEntityIndex entityIndex)
        {
            if (_entityIndices.ContainsKey(entityIndex.name))
            {
                throw new ContextEntityIndexDoesAlreadyExistException(this, entityIndex.name);
            }
            _entityIndices.Add(entityIndex.name, entityIndex);
        }

        public IEntityIndex GetEntityIndex(string name)
        {
            IEntityIndex entityIndex;
            if (!_entityIndices.TryGetValue(name, out entityIndex))
            {
                throw new ContextEntityIndexDoesNotExistException(this, name);
            }
            return entityIndex;
        }

        public void ResetCreationIndex()
        {
            _creationIndex = _startCreationIndex;
        }

        public void ClearComponentPool(int index)
        {
            var componentPool = _componentPools[index];
            if (componentPool != null)
            {
                componentPool.Clear();
            }
        }

        public void ClearComponentPools()
        {
            for (int i = 0; i < _componentPools.Length; i++)
            {
                ClearComponentPool(i);
            }
        }

        /// <summary>Destroys all entities and restarts the creation index; groups and entity indices stay.</summary>
        public void Reset()
        {
            DestroyAllEntities();
            ResetCreationIndex();
        }

        public void RemoveAllEventHandlers()
        {
            OnEntityCreated = null;
            OnEntityWillBeDestroyed = null;
            OnEntityDestroyed = null;
            OnGroupCreated = null;
        }

        public override string ToString()
        {
            return _contextInfo.name;
        }

        void updateGroupsComponentAddedOrRemoved(IEntity entity, int index, IComponent component)
        {
            var groups = _groupsForIndex[index];
            if (groups != null)
            {
                var tEntity = (TEntity)entity;
                // Every group is brought up to date before any of them tells its listeners.
                var events = new List<GroupChanged<TEntity>>(groups.Count);
                for (int i = 0; i < groups.Count; i++)
                {
                    events.Add(groups[i].HandleEntity(tEntity));
                }
                for (int i = 0; i < events.Count; i++)
                {
                    var groupChangedEvent = events[i];
                    if (groupChangedEvent != null)
                    {
                        groupChangedEvent(groups[i], tEntity, index, component);
                    }
                }
            }
        }

        void updateGroupsComponentReplaced(IEntity entity, int index, IComponent previousComponent, IComponent newComponent)
        {
            var groups = _groupsForIndex[index];
            if (groups != null)
            {
                var tEntity = (TEntity)entity;
                for (int i = 0; i < groups.Count; i++)
                {
                    groups[i].UpdateEntity(tEntity, index, previousComponent, newComponent);
                }
            }
        }

        void onEntityReleased(IEntity entity)
        {
            if (entity.isEnabled)
            {
                // This stub throws a plain EntitasException for an entity released while still
                // enabled, unlike Entitas, which throws EntityIsNotDestroyedException.
                throw new EntitasException("Cannot release " + entity + "!", "The entity has not been destroyed yet.");
            }
            var tEntity = (TEntity)entity;
            entity.RemoveAllOnEntityReleasedHandlers();
            _retainedEntities.Remove(tEntity);
            _reusableEntities.Push(tEntity);
        }

        void onDestroyEntity(IEntity entity)
        {
            var tEntity = (TEntity)entity;
            if (!_entities.Remove(tEntity))
            {
                // This stub throws a plain EntitasException, unlike Entitas, which throws
                // ContextDoesNotContainEntityException.
                throw new EntitasException("'" + this + "' cannot destroy " + tEntity + "!",
                    "This cannot happen!?");
            }
            _entitiesCache = null;

            if (OnEntityWillBeDestroyed != null)
            {
                OnEntityWillBeDestroyed(this, tEntity);
            }

            tEntity.InternalDestroy();

            if (OnEntityDestroyed != null)
            {
                OnEntityDestroyed(this, tEntity);
            }

            if (tEntity.retainCount > 1)
            {
                // Someone (a group being left, a collector, a reactive system) still holds it:
                // reuse waits for the last release.
                _retainedEntities.Add(tEntity);
            }
            tEntity.Release(this);
        }
    }
}
