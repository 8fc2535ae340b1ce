// Stand-in for Entitas code generation attributes (Entitas.CodeGeneration.Attributes): the marks the components and Contexts carry.
using System;

namespace Entitas.CodeGeneration.Attributes
{
    /// <summary>Puts a component in a context; the project derives one attribute per context.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Enum, AllowMultiple = true)]
    public class ContextAttribute : Attribute
    {
        public readonly string contextName;

        public ContextAttribute(string contextName)
        {
            this.contextName = contextName;
        }
    }

    /// <summary>Marks a component that at most one entity of its context holds.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
    public class UniqueAttribute : Attribute
    {
    }

    /// <summary>Marks the component field that an entity index is keyed by.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class EntityIndexAttribute : Attribute
    {
    }

    /// <summary>Marks a Contexts method to run once all contexts are built.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PostConstructorAttribute : Attribute
    {
    }
}
