using UnityEngine;

namespace BRIBEVEL.Modules
{
    /// <summary>
    /// The settings asset of a module, loaded from Resources under the class's name.
    /// </summary>
    public class ModuleData : ScriptableObject
    {
        /// <summary>
        /// The part of the settings the in-game menu can edit; none by default.
        /// </summary>
        protected virtual object configObject
        {
            get { return null; }
        }

        protected static T Load<T>() where T : ModuleData
        {
            return Resources.Load<T>(typeof(T).Name);
        }
    }
}
