// Stand-in for Entitas (Entitas): SingleEntity on a set of entities, such as an entity index gives.
using System.Collections.Generic;

namespace Entitas
{
    public class SingleEntityException : EntitasException
    {
        public SingleEntityException(int count)
            : base("Expected exactly one entity in collection but found " + count + "!", "Use collection.SingleEntity() only when you are sure that there is exactly one entity.")
        {
        }
    }

    public static class CollectionExtension
    {
        /// <summary>The one entity of the collection; none or more than one is an error.</summary>
        public static TEntity SingleEntity<TEntity>(this ICollection<TEntity> collection) where TEntity : IEntity
        {
            if (collection.Count != 1)
            {
                throw new SingleEntityException(collection.Count);
            }

            using (var enumerator = collection.GetEnumerator())
            {
                enumerator.MoveNext();
                return enumerator.Current;
            }
        }
    }
}
