// Stand-in for Entitas (Entitas): the errors the entities, contexts and groups raise.
using System;

namespace Entitas
{
    public class EntitasException : Exception
    {
        public EntitasException(string message, string hint)
            : base(hint != null ? message + "\n" + hint : message)
        {
        }
    }

    public class EntityIsNotEnabledException : EntitasException
    {
        public EntityIsNotEnabledException(string message)
            : base(message + "\nEntity is not enabled!", "The entity has already been destroyed.")
        {
        }
    }

    public class EntityAlreadyHasComponentException : EntitasException
    {
        public EntityAlreadyHasComponentException(int index, string message, string hint)
            : base(message + "\nEntity already has a component at index " + index + "!", hint)
        {
        }
    }

    public class EntityDoesNotHaveComponentException : EntitasException
    {
        public EntityDoesNotHaveComponentException(int index, string message, string hint)
            : base(message + "\nEntity does not have a component at index " + index + "!", hint)
        {
        }
    }

    public class GroupSingleEntityException : EntitasException
    {
        /// <summary>
        /// This stub builds the message from a group name and a count and gives no hint, unlike
        /// Entitas, whose exception takes the group itself and lists its entities in the hint.
        /// </summary>
        public GroupSingleEntityException(string group, int count)
            : base("Cannot get the single entity from " + group + "!\nGroup contains " + count + " entities.", null)
        {
        }
    }

    public class ContextStillHasRetainedEntitiesException : EntitasException
    {
        public ContextStillHasRetainedEntitiesException(IContext context, int count)
            : base("'" + context + "' detected retained entities although all entities got destroyed!",
                count + " entities are still retained; release them (e.g. clear the reactive systems) before destroying all entities.")
        {
        }
    }

    public class ContextEntityIndexDoesAlreadyExistException : EntitasException
    {
        public ContextEntityIndexDoesAlreadyExistException(IContext context, string name)
            : base("Cannot add EntityIndex '" + name + "' to context '" + context + "'!", "An EntityIndex with this name has already been added.")
        {
        }
    }

    public class ContextEntityIndexDoesNotExistException : EntitasException
    {
        public ContextEntityIndexDoesNotExistException(IContext context, string name)
            : base("Cannot get EntityIndex '" + name + "' from context '" + context + "'!", "No EntityIndex with this name has been added.")
        {
        }
    }
}
