// Stand-in for Entitas (Entitas): the entity, a slot array of components that tells its context of every change.
using System;
using System.Collections.Generic;
using System.Text;

namespace Entitas
{
    public class Entity : IEntity
    {
        public event EntityComponentChanged OnComponentAdded;
        public event EntityComponentChanged OnComponentRemoved;
        public event EntityComponentReplaced OnComponentReplaced;
        public event EntityEvent OnEntityReleased;
        public event EntityEvent OnDestroyEntity;

        int _totalComponents;
        int _creationIndex;
        bool _isEnabled;
        IComponent[] _components;
        Stack<IComponent>[] _componentPools;
        ContextInfo _contextInfo;
        IAERC _aerc;

        IComponent[] _componentsCache;
        int[] _componentIndicesCache;
        string _toStringCache;

        public int totalComponents { get { return _totalComponents; } }
        public int creationIndex { get { return _creationIndex; } }
        public bool isEnabled { get { return _isEnabled; } }
        public Stack<IComponent>[] componentPools { get { return _componentPools; } }
        public ContextInfo contextInfo { get { return _contextInfo; } }
        public IAERC aerc { get { return _aerc; } }
        public int retainCount { get { return _aerc.retainCount; } }

        public void Initialize(int creationIndex, int totalComponents, Stack<IComponent>[] componentPools, ContextInfo contextInfo = null, IAERC aerc = null)
        {
            _totalComponents = totalComponents;
            _components = new IComponent[totalComponents];
            _componentPools = componentPools;
            _contextInfo = contextInfo ?? createDefaultContextInfo();
            _aerc = aerc ?? new SafeAERC(this);
            Reactivate(creationIndex);
        }

        ContextInfo createDefaultContextInfo()
        {
            var names = new string[_totalComponents];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = i.ToString();
            }
            return new ContextInfo("No Context", names, null);
        }

        public void Reactivate(int creationIndex)
        {
            _creationIndex = creationIndex;
            _isEnabled = true;
        }

        public void AddComponent(int index, IComponent component)
        {
            if (!_isEnabled)
            {
                throw new EntityIsNotEnabledException("Cannot add component '" + componentName(index) + "' to " + this + "!");
            }
            if (HasComponent(index))
            {
                throw new EntityAlreadyHasComponentException(index, "Cannot add component '" + componentName(index) + "' to " + this + "!",
                    "You should check if an entity already has the component before adding it or use entity.ReplaceComponent().");
            }

            _components[index] = component;
            resetCaches();
            if (OnComponentAdded != null)
            {
                OnComponentAdded(this, index, component);
            }
        }

        public void RemoveComponent(int index)
        {
            if (!_isEnabled)
            {
                throw new EntityIsNotEnabledException("Cannot remove component '" + componentName(index) + "' from " + this + "!");
            }
            if (!HasComponent(index))
            {
                throw new EntityDoesNotHaveComponentException(index, "Cannot remove component '" + componentName(index) + "' from " + this + "!",
                    "You should check if an entity has the component before removing it.");
            }

            replaceComponent(index, null);
        }

        public void ReplaceComponent(int index, IComponent component)
        {
            if (!_isEnabled)
            {
                throw new EntityIsNotEnabledException("Cannot replace component '" + componentName(index) + "' on " + this + "!");
            }

            if (HasComponent(index))
            {
                replaceComponent(index, component);
            }
            else if (component != null)
            {
                AddComponent(index, component);
            }
        }

        void replaceComponent(int index, IComponent replacement)
        {
            var previousComponent = _components[index];
            if (replacement != previousComponent)
            {
                _components[index] = replacement;
                resetCaches();
                if (replacement != null)
                {
                    if (OnComponentReplaced != null)
                    {
                        OnComponentReplaced(this, index, previousComponent, replacement);
                    }
                }
                else
                {
                    if (OnComponentRemoved != null)
                    {
                        OnComponentRemoved(this, index, previousComponent);
                    }
                }

                // The old instance goes back to its pool only after everyone listening has seen it.
                GetComponentPool(index).Push(previousComponent);
            }
            else
            {
                if (OnComponentReplaced != null)
                {
                    OnComponentReplaced(this, index, previousComponent, replacement);
                }
            }
        }

        public IComponent GetComponent(int index)
        {
            if (!HasComponent(index))
            {
                throw new EntityDoesNotHaveComponentException(index, "Cannot get component '" + componentName(index) + "' from " + this + "!",
                    "You should check if an entity has the component before getting it.");
            }

            return _components[index];
        }

        public IComponent[] GetComponents()
        {
            if (_componentsCache == null)
            {
                var components = new List<IComponent>();
                for (int i = 0; i < _components.Length; i++)
                {
                    if (_components[i] != null)
                    {
                        components.Add(_components[i]);
                    }
                }
                _componentsCache = components.ToArray();
            }

            return _componentsCache;
        }

        public int[] GetComponentIndices()
        {
            if (_componentIndicesCache == null)
            {
                var indices = new List<int>();
                for (int i = 0; i < _components.Length; i++)
                {
                    if (_components[i] != null)
                    {
                        indices.Add(i);
                    }
                }
                _componentIndicesCache = indices.ToArray();
            }

            return _componentIndicesCache;
        }

        public bool HasComponent(int index)
        {
            return _components[index] != null;
        }

        public bool HasComponents(int[] indices)
        {
            for (int i = 0; i < indices.Length; i++)
            {
                if (_components[indices[i]] == null)
                {
                    return false;
                }
            }
            return true;
        }

        public bool HasAnyComponent(int[] indices)
        {
            for (int i = 0; i < indices.Length; i++)
            {
                if (_components[indices[i]] != null)
                {
                    return true;
                }
            }
            return false;
        }

        public void RemoveAllComponents()
        {
            _toStringCache = null;
            for (int i = 0; i < _components.Length; i++)
            {
                if (_components[i] != null)
                {
                    replaceComponent(i, null);
                }
            }
        }

        public Stack<IComponent> GetComponentPool(int index)
        {
            var componentPool = _componentPools[index];
            if (componentPool == null)
            {
                componentPool = new Stack<IComponent>();
                _componentPools[index] = componentPool;
            }
            return componentPool;
        }

        public IComponent CreateComponent(int index, Type type)
        {
            var componentPool = GetComponentPool(index);
            return componentPool.Count > 0
                ? componentPool.Pop()
                : (IComponent)Activator.CreateInstance(type);
        }

        public T CreateComponent<T>(int index) where T : new()
        {
            var componentPool = GetComponentPool(index);
            return componentPool.Count > 0
                ? (T)componentPool.Pop()
                : new T();
        }

        public void Retain(object owner)
        {
            _aerc.Retain(owner);
            _toStringCache = null;
        }

        public void Release(object owner)
        {
            _aerc.Release(owner);
            _toStringCache = null;
            if (_aerc.retainCount == 0)
            {
                if (OnEntityReleased != null)
                {
                    OnEntityReleased(this);
                }
            }
        }

        /// <summary>Asks the context to destroy this entity; it then calls InternalDestroy.</summary>
        public void Destroy()
        {
            if (!_isEnabled)
            {
                throw new EntityIsNotEnabledException("Cannot destroy " + this + "!");
            }

            if (OnDestroyEntity != null)
            {
                OnDestroyEntity(this);
            }
        }

        public void InternalDestroy()
        {
            _isEnabled = false;
            RemoveAllComponents();
            OnComponentAdded = null;
            OnComponentReplaced = null;
            OnComponentRemoved = null;
            OnDestroyEntity = null;
        }

        public void RemoveAllOnEntityReleasedHandlers()
        {
            OnEntityReleased = null;
        }

        void resetCaches()
        {
            _componentsCache = null;
            _componentIndicesCache = null;
            _toStringCache = null;
        }

        string componentName(int index)
        {
            var names = _contextInfo != null ? _contextInfo.componentNames : null;
            return names != null && index >= 0 && index < names.Length ? names[index] : index.ToString();
        }

        public override string ToString()
        {
            if (_toStringCache == null)
            {
                var sb = new StringBuilder();
                // The string holds only the creation index and the context's names of the
                // components held in this stub, unlike Entitas, whose entity string also shows the
                // retain count; Retain and Release still clear the cached string here.
                sb.Append("Entity_").Append(_creationIndex).Append("(");
                var indices = GetComponentIndices();
                for (int i = 0; i < indices.Length; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(componentName(indices[i]));
                }
                sb.Append(")");
                _toStringCache = sb.ToString();
            }
            return _toStringCache;
        }
    }
}
