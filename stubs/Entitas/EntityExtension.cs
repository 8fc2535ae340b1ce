// Stand-in for Entitas (Entitas): copying an entity's components onto another entity.
using System.Reflection;

namespace Entitas
{
    public static class EntityExtension
    {
        /// <summary>
        /// Gives the target a copy of each of the entity's components (all of them when no indices
        /// are named): a new component of the same type with the same public field and property
        /// values, added, or replacing the target's own when replaceExisting is set.
        /// </summary>
        public static void CopyTo(this IEntity entity, IEntity target, bool replaceExisting = false, params int[] indices)
        {
            var componentIndices = indices.Length == 0 ? entity.GetComponentIndices() : indices;
            for (int i = 0; i < componentIndices.Length; i++)
            {
                var index = componentIndices[i];
                var component = entity.GetComponent(index);
                var clonedComponent = target.CreateComponent(index, component.GetType());
                copyPublicMemberValues(component, clonedComponent);

                if (replaceExisting)
                {
                    target.ReplaceComponent(index, clonedComponent);
                }
                else
                {
                    target.AddComponent(index, clonedComponent);
                }
            }
        }

        static void copyPublicMemberValues(object source, object target)
        {
            var type = source.GetType();
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.IsInitOnly)
                {
                    field.SetValue(target, field.GetValue(source));
                }
            }
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                    && property.GetSetMethod() != null && property.GetGetMethod() != null)
                {
                    property.SetValue(target, property.GetValue(source));
                }
            }
        }
    }
}
