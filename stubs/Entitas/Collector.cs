// Stand-in for Entitas (Entitas): collectors, which gather the entities that entered or left groups since they were last cleared.
using System.Collections.Generic;

namespace Entitas
{
    public interface ICollector
    {
        int count { get; }
        void Activate();
        void Deactivate();
        void ClearCollectedEntities();
    }

    public interface ICollector<TEntity> : ICollector where TEntity : class, IEntity
    {
        HashSet<TEntity> collectedEntities { get; }
    }

    /// <summary>A collector retains each entity it holds until it is cleared.</summary>
    public class Collector<TEntity> : ICollector<TEntity> where TEntity : class, IEntity
    {
        readonly HashSet<TEntity> _collectedEntities = new HashSet<TEntity>();
        readonly IGroup<TEntity>[] _groups;
        readonly GroupEvent[] _groupEvents;
        readonly GroupChanged<TEntity> _addEntityCache;

        public Collector(IGroup<TEntity> group, GroupEvent groupEvent)
            : this(new[] { group }, new[] { groupEvent })
        {
        }

        public Collector(IGroup<TEntity>[] groups, GroupEvent[] groupEvents)
        {
            if (groups.Length != groupEvents.Length)
            {
                throw new EntitasException("Unbalanced count with groups (" + groups.Length + ") and group events (" + groupEvents.Length + ").",
                    "Group and group events count must be equal.");
            }
            _groups = groups;
            _groupEvents = groupEvents;
            _addEntityCache = addEntity;
            Activate();
        }

        public HashSet<TEntity> collectedEntities { get { return _collectedEntities; } }
        public int count { get { return _collectedEntities.Count; } }

        public void Activate()
        {
            for (int i = 0; i < _groups.Length; i++)
            {
                var group = _groups[i];
                switch (_groupEvents[i])
                {
                    case GroupEvent.Added:
                        group.OnEntityAdded -= _addEntityCache;
                        group.OnEntityAdded += _addEntityCache;
                        break;
                    case GroupEvent.Removed:
                        group.OnEntityRemoved -= _addEntityCache;
                        group.OnEntityRemoved += _addEntityCache;
                        break;
                    case GroupEvent.AddedOrRemoved:
                        group.OnEntityAdded -= _addEntityCache;
                        group.OnEntityAdded += _addEntityCache;
                        group.OnEntityRemoved -= _addEntityCache;
                        group.OnEntityRemoved += _addEntityCache;
                        break;
                }
            }
        }

        public void Deactivate()
        {
            for (int i = 0; i < _groups.Length; i++)
            {
                _groups[i].OnEntityAdded -= _addEntityCache;
                _groups[i].OnEntityRemoved -= _addEntityCache;
            }
            ClearCollectedEntities();
        }

        public void ClearCollectedEntities()
        {
            foreach (var entity in _collectedEntities)
            {
                entity.Release(this);
            }
            _collectedEntities.Clear();
        }

        void addEntity(IGroup<TEntity> group, TEntity entity, int index, IComponent component)
        {
            if (_collectedEntities.Add(entity))
            {
                entity.Retain(this);
            }
        }

        public override string ToString()
        {
            return "Collector(" + string.Join(", ", (object[])_groups) + ")";
        }
    }
}
