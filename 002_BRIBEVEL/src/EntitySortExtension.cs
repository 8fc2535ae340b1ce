/*
 * Array helpers for Entitas entities. Min scans for the entity with the smallest key, and Sort
 * adapts a two-argument delegate to the non-generic IComparer that Array.Sort takes.
 */
using System;
using System.Collections;
using Entitas;

public static class EntitySortExtension
{
    public static T Min<T>(this T[] entities, Func<T, int> comparedValue) where T:class, IEntity
    {
        T entity = null;

        for (int i = 0; i < entities.Length; i++)
        {
            // Strict < keeps the earliest of tied entities, and an empty array returns null. The
            // key of the current best is recomputed on every pass.
            if (entity == null || (comparedValue(entities[i]) < comparedValue(entity)))
            {
                entity = entities[i];
            }
        }
        return entity;
    }

    public static void Sort<T> (this T[] entities, Func<T, T, int> campareFunction) where T: class, IEntity
    {
        System.Array.Sort(entities, new LambdaComparer<T>(campareFunction));
    }

    private class LambdaComparer<T> : IComparer where T: class, IEntity
    {
        private Func<T, T, int> lambda;

        public LambdaComparer(Func<T, T, int> lambda)
        {
            this.lambda = lambda;
        }

        int IComparer.Compare(object x, object y)
        {
            // as T yields null for any object that is not a T, so the lambda must accept nulls.
            return lambda(x as T, y as T);
        }
    }

}
