using System;
using System.Collections.Generic;
using System.Resources;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Предоставление доступа к ресурсам внутри runtime.
    /// </summary>
    public static class GlobalResourceManager
    {
        private static Dictionary<Type, ResourceManager> mResourceManagers;

        /// <summary>
        /// Доступ к менеджеру ресурсов типа.
        /// </summary>
        /// <param name="obj">Объект или тип объекта, которого нужен менеджер ресурсов</param>
        /// <returns>Менеджер ресурсов</returns>
        public static ResourceManager Man(object obj)
        {
            ResourceManager result = null;
            Type type;
            // Accepts either a Type or an instance of it. A null obj throws on GetType.
            if (obj is Type)
            {
                type = obj as Type;
            }
            else
            {
                type = obj.GetType();
            }
            if (mResourceManagers == null)
            {
                mResourceManagers = new Dictionary<Type, ResourceManager>();
            }
            // One ResourceManager per type is created on first use and then reused. It reads the
            // resources named after the type's full name in the type's assembly.
            if (!mResourceManagers.ContainsKey(type))
            {
                result = new ResourceManager(type);
                mResourceManagers.Add(type, result);
            }
            else
            {
                result = mResourceManagers[type];
            }
            return result;
        }
    }
}
