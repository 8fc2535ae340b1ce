// Stand-in for Entitas (Entitas): the component marker, entity and context interfaces, and the delegates of their events.
using System;
using System.Collections.Generic;

namespace Entitas
{
    public interface IComponent
    {
    }

    public delegate void EntityComponentChanged(IEntity entity, int index, IComponent component);
    public delegate void EntityComponentReplaced(IEntity entity, int index, IComponent previousComponent, IComponent newComponent);
    public delegate void EntityEvent(IEntity entity);

    public delegate void ContextEntityChanged(IContext context, IEntity entity);
    public delegate void ContextGroupChanged(IContext context, IGroup group);

    public interface IAERC
    {
        int retainCount { get; }
        void Retain(object owner);
        void Release(object owner);
    }

    public interface IEntity : IAERC
    {
        event EntityComponentChanged OnComponentAdded;
        event EntityComponentChanged OnComponentRemoved;
        event EntityComponentReplaced OnComponentReplaced;
        event EntityEvent OnEntityReleased;
        event EntityEvent OnDestroyEntity;

        int totalComponents { get; }
        int creationIndex { get; }
        bool isEnabled { get; }
        Stack<IComponent>[] componentPools { get; }
        ContextInfo contextInfo { get; }
        IAERC aerc { get; }

        void Initialize(int creationIndex, int totalComponents, Stack<IComponent>[] componentPools, ContextInfo contextInfo, IAERC aerc);
        void Reactivate(int creationIndex);

        void AddComponent(int index, IComponent component);
        void RemoveComponent(int index);
        void ReplaceComponent(int index, IComponent component);
        IComponent GetComponent(int index);
        IComponent[] GetComponents();
        int[] GetComponentIndices();
        bool HasComponent(int index);
        bool HasComponents(int[] indices);
        bool HasAnyComponent(int[] indices);
        void RemoveAllComponents();
        Stack<IComponent> GetComponentPool(int index);
        IComponent CreateComponent(int index, Type type);
        T CreateComponent<T>(int index) where T : new();

        void Destroy();
        void InternalDestroy();
        void RemoveAllOnEntityReleasedHandlers();
    }

    public interface IContext
    {
        event ContextEntityChanged OnEntityCreated;
        event ContextEntityChanged OnEntityWillBeDestroyed;
        event ContextEntityChanged OnEntityDestroyed;
        event ContextGroupChanged OnGroupCreated;

        int totalComponents { get; }
        Stack<IComponent>[] componentPools { get; }
        ContextInfo contextInfo { get; }
        int count { get; }
        int reusableEntitiesCount { get; }
        int retainedEntitiesCount { get; }

        void DestroyAllEntities();
        void AddEntityIndex(IEntityIndex entityIndex);
        IEntityIndex GetEntityIndex(string name);
        void ResetCreationIndex();
        void ClearComponentPool(int index);
        void ClearComponentPools();
        void Reset();
    }

    public interface IContext<TEntity> : IContext where TEntity : class, IEntity
    {
        TEntity CreateEntity();
        bool HasEntity(TEntity entity);
        TEntity[] GetEntities();
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
    }

    public interface IContexts
    {
        IContext[] allContexts { get; }
    }

    /// <summary>Names the context and its components, for messages and debugging.</summary>
    public class ContextInfo
    {
        public readonly string name;
        public readonly string[] componentNames;
        public readonly Type[] componentTypes;

        public ContextInfo(string name, string[] componentNames, Type[] componentTypes)
        {
            this.name = name;
            this.componentNames = componentNames;
            this.componentTypes = componentTypes;
        }
    }

    /// <summary>Keeps the set of owners that hold an entity, so an owner can hold it once only.</summary>
    public sealed class SafeAERC : IAERC
    {
        readonly IEntity _entity;
        readonly HashSet<object> _owners = new HashSet<object>();

        public SafeAERC(IEntity entity)
        {
            _entity = entity;
        }

        public int retainCount { get { return _owners.Count; } }
        public HashSet<object> owners { get { return _owners; } }

        public void Retain(object owner)
        {
            // A second Retain by the same owner throws a plain EntitasException in this stub,
            // unlike Entitas, which throws an EntityIsAlreadyRetainedByOwnerException, a subclass
            // of EntitasException.
            if (!_owners.Add(owner))
            {
                throw new EntitasException("'" + owner + "' cannot retain " + _entity + "!", "It already retains it.");
            }
        }

        public void Release(object owner)
        {
            // Releasing an owner that holds no retain throws a plain EntitasException in this
            // stub, unlike Entitas, which throws an EntityIsNotRetainedByOwnerException, a
            // subclass of EntitasException.
            if (!_owners.Remove(owner))
            {
                throw new EntitasException("'" + owner + "' cannot release " + _entity + "!", "It does not retain it.");
            }
        }
    }
}
