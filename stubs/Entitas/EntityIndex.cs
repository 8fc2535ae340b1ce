// Stand-in for Entitas (Entitas): entity indices, which find a group's entities by a key read from a component.
using System;
using System.Collections.Generic;

namespace Entitas
{
    public interface IEntityIndex
    {
        string name { get; }
        void Activate();
        void Deactivate();
    }

    /// <summary>
    /// Listens to its group: an entity entering is filed under the key read from the component that
    /// brought it in, an entity leaving is taken from under the key of the component it left with
    /// (on a replace, the old component), so the index follows every change.
    /// </summary>
    public class EntityIndex<TEntity, TKey> : IEntityIndex where TEntity : class, IEntity
    {
        readonly string _name;
        readonly IGroup<TEntity> _group;
        readonly Func<TEntity, IComponent, TKey> _getKey;
        readonly Dictionary<TKey, HashSet<TEntity>> _index;
        readonly GroupChanged<TEntity> _onEntityAdded;
        readonly GroupChanged<TEntity> _onEntityRemoved;

        public EntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
        {
            _name = name;
            _group = group;
            _getKey = getKey;
            _index = new Dictionary<TKey, HashSet<TEntity>>();
            _onEntityAdded = onEntityAdded;
            _onEntityRemoved = onEntityRemoved;
            Activate();
        }

        public string name { get { return _name; } }

        public void Activate()
        {
            _group.OnEntityAdded += _onEntityAdded;
            _group.OnEntityRemoved += _onEntityRemoved;
            indexEntities();
        }

        public void Deactivate()
        {
            _group.OnEntityAdded -= _onEntityAdded;
            _group.OnEntityRemoved -= _onEntityRemoved;
            clear();
        }

        /// <summary>The set under the key (empty when none); it belongs to the index and follows it.</summary>
        public HashSet<TEntity> GetEntities(TKey key)
        {
            HashSet<TEntity> entities;
            if (!_index.TryGetValue(key, out entities))
            {
                entities = new HashSet<TEntity>();
                _index.Add(key, entities);
            }
            return entities;
        }

        void indexEntities()
        {
            var indices = _group.matcher.indices;
            foreach (var entity in _group.GetEntities())
            {
                // Entities already in the group are keyed by the component of a one-component
                // matcher, as if they had just entered.
                var component = indices.Length == 1 ? entity.GetComponent(indices[0]) : null;
                addEntity(entity, component);
            }
        }

        void clear()
        {
            foreach (var entities in _index.Values)
            {
                foreach (var entity in entities)
                {
                    entity.Release(this);
                }
            }
            _index.Clear();
        }

        void onEntityAdded(IGroup<TEntity> group, TEntity entity, int index, IComponent component)
        {
            addEntity(entity, component);
        }

        void onEntityRemoved(IGroup<TEntity> group, TEntity entity, int index, IComponent component)
        {
            if (GetEntities(_getKey(entity, component)).Remove(entity))
            {
                entity.Release(this);
            }
        }

        void addEntity(TEntity entity, IComponent component)
        {
            if (GetEntities(_getKey(entity, component)).Add(entity))
            {
                entity.Retain(this);
            }
        }

        public override string ToString()
        {
            return "EntityIndex(" + _name + ")";
        }
    }
}
