// Stand-in for Entitas (Entitas): groups, the live set of a context's entities that a matcher accepts.
using System.Collections;
using System.Collections.Generic;

namespace Entitas
{
    public delegate void GroupChanged<TEntity>(IGroup<TEntity> group, TEntity entity, int index, IComponent component) where TEntity : class, IEntity;
    public delegate void GroupUpdated<TEntity>(IGroup<TEntity> group, TEntity entity, int index, IComponent previousComponent, IComponent newComponent) where TEntity : class, IEntity;

    public enum GroupEvent : byte
    {
        Added,
        Removed,
        AddedOrRemoved
    }

    public interface IGroup
    {
        int count { get; }
        void RemoveAllEventHandlers();
    }

    public interface IGroup<TEntity> : IGroup, IEnumerable<TEntity> where TEntity : class, IEntity
    {
        event GroupChanged<TEntity> OnEntityAdded;
        event GroupChanged<TEntity> OnEntityRemoved;
        event GroupUpdated<TEntity> OnEntityUpdated;

        IMatcher<TEntity> matcher { get; }

        void HandleEntitySilently(TEntity entity);
        void HandleEntity(TEntity entity, int index, IComponent component);
        GroupChanged<TEntity> HandleEntity(TEntity entity);
        void UpdateEntity(TEntity entity, int index, IComponent previousComponent, IComponent newComponent);

        bool ContainsEntity(TEntity entity);
        TEntity[] GetEntities();
        List<TEntity> GetEntities(List<TEntity> buffer);
        TEntity GetSingleEntity();
    }

    /// <summary>
    /// Kept current by its context: every component change of an entity is handed to the groups
    /// whose matcher names that component. A group retains the entities it holds.
    /// </summary>
    public class Group<TEntity> : IGroup<TEntity> where TEntity : class, IEntity
    {
        public event GroupChanged<TEntity> OnEntityAdded;
        public event GroupChanged<TEntity> OnEntityRemoved;
        public event GroupUpdated<TEntity> OnEntityUpdated;

        readonly IMatcher<TEntity> _matcher;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();

        TEntity[] _entitiesCache;
        TEntity _singleEntityCache;
        string _toStringCache;

        public Group(IMatcher<TEntity> matcher)
        {
            _matcher = matcher;
        }

        public int count { get { return _entities.Count; } }
        public IMatcher<TEntity> matcher { get { return _matcher; } }

        public void HandleEntitySilently(TEntity entity)
        {
            if (_matcher.Matches(entity))
            {
                addEntitySilently(entity);
            }
            else
            {
                removeEntitySilently(entity);
            }
        }

        public void HandleEntity(TEntity entity, int index, IComponent component)
        {
            if (_matcher.Matches(entity))
            {
                addEntity(entity, index, component);
            }
            else
            {
                removeEntity(entity, index, component);
            }
        }

        /// <summary>
        /// Updates membership without telling anyone and returns the event to fire (or null), so a
        /// context can update all groups first and fire their events after.
        /// </summary>
        public GroupChanged<TEntity> HandleEntity(TEntity entity)
        {
            return _matcher.Matches(entity)
                ? (addEntitySilently(entity) ? OnEntityAdded : null)
                : (removeEntitySilently(entity) ? OnEntityRemoved : null);
        }

        public void UpdateEntity(TEntity entity, int index, IComponent previousComponent, IComponent newComponent)
        {
            if (_entities.Contains(entity))
            {
                if (OnEntityRemoved != null)
                {
                    OnEntityRemoved(this, entity, index, previousComponent);
                }
                if (OnEntityAdded != null)
                {
                    OnEntityAdded(this, entity, index, newComponent);
                }
                if (OnEntityUpdated != null)
                {
                    OnEntityUpdated(this, entity, index, previousComponent, newComponent);
                }
            }
        }

        public void RemoveAllEventHandlers()
        {
            OnEntityAdded = null;
            OnEntityRemoved = null;
            OnEntityUpdated = null;
        }

        bool addEntitySilently(TEntity entity)
        {
            if (entity.isEnabled && _entities.Add(entity))
            {
                resetCaches();
                entity.Retain(this);
                return true;
            }
            return false;
        }

        void addEntity(TEntity entity, int index, IComponent component)
        {
            if (addEntitySilently(entity) && OnEntityAdded != null)
            {
                OnEntityAdded(this, entity, index, component);
            }
        }

        bool removeEntitySilently(TEntity entity)
        {
            if (_entities.Remove(entity))
            {
                resetCaches();
                entity.Release(this);
                return true;
            }
            return false;
        }

        void removeEntity(TEntity entity, int index, IComponent component)
        {
            if (_entities.Remove(entity))
            {
                resetCaches();
                if (OnEntityRemoved != null)
                {
                    OnEntityRemoved(this, entity, index, component);
                }
                entity.Release(this);
            }
        }

        void resetCaches()
        {
            _entitiesCache = null;
            _singleEntityCache = null;
            _toStringCache = null;
        }

        public bool ContainsEntity(TEntity entity)
        {
            return _entities.Contains(entity);
        }

        /// <summary>A copy, so the group may change while the caller walks it.</summary>
        public TEntity[] GetEntities()
        {
            if (_entitiesCache == null)
            {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }
            return _entitiesCache;
        }

        public List<TEntity> GetEntities(List<TEntity> buffer)
        {
            buffer.Clear();
            buffer.AddRange(_entities);
            return buffer;
        }

        /// <summary>The one entity of the group, null when empty; more than one is an error.</summary>
        public TEntity GetSingleEntity()
        {
            if (_singleEntityCache == null)
            {
                var c = _entities.Count;
                if (c == 1)
                {
                    using (var enumerator = _entities.GetEnumerator())
                    {
                        enumerator.MoveNext();
                        _singleEntityCache = enumerator.Current;
                    }
                }
                else if (c == 0)
                {
                    return null;
                }
                else
                {
                    throw new GroupSingleEntityException(ToString(), c);
                }
            }
            return _singleEntityCache;
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return _entities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            if (_toStringCache == null)
            {
                _toStringCache = "Group(" + _matcher + ")";
            }
            return _toStringCache;
        }
    }
}
