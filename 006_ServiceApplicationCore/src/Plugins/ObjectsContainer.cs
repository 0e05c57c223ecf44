using System.Collections.Generic;

namespace ServiceApplication.Core.Plugins
{
    /// <summary>
    /// Контейнер для подключённых библиотек.
    /// </summary>
    public class ObjectsContainer
    {
        /// <summary>
        /// Holds the single container. The static readonly field is set once by the type
        /// initializer.
        /// </summary>
        private sealed class ObjectsContainerCreator
        {
            private static readonly ObjectsContainer mInstance = new ObjectsContainer();

            public static ObjectsContainer Instance
            {
                get { return mInstance; }
            }
        }

        private List<ILibraryControl> mObjectsList;

        /// <summary>
        /// Создает экземпляр контейнера.
        /// </summary>
        protected ObjectsContainer()
        {
            mObjectsList = new List<ILibraryControl>();
        }

        /// <summary>
        /// Cоздает единственный экземпляр контейнера.
        /// </summary>
        public static ObjectsContainer Instance
        {
            get { return ObjectsContainerCreator.Instance; }
        }

        /// <summary>
        /// Коллекция библиотек.
        /// </summary>
        public List<ILibraryControl> Objects
        {
            get { return mObjectsList; }
        }

        /// <summary>
        /// Добавляет библиотеку в коллекцию.
        /// </summary>
        /// <param name="instance">Библиотека</param>
        public void Add(object instance)
        {
            // With an empty name, Add uses the plug-in's Name.
            Add(string.Empty, instance);
        }

        /// <summary>
        /// Добавляет библиотеку в коллекцию.
        /// </summary>
        /// <param name="instanceName">Имя, по которому можно найти библиотеку</param>
        /// <param name="instance">Библиотека</param>
        public void Add(string instanceName, object instance)
        {
            var lib = instance as ILibraryControl;
            // Objects that are not ILibraryControl are ignored without error.
            if (lib != null)
            {
                if (string.IsNullOrEmpty(instanceName))
                {
                    instanceName = lib.PluginInfo.Name;
                }
                int i = 1;
                // Names are made unique with a counter on the plug-in Name, even when a custom
                // name was given. Example: if "Report" is taken the result is "Report_1", then
                // "Report_2".
                while (GetByName(instanceName) != null)
                {
                    instanceName = string.Format("{0}_{1}", lib.PluginInfo.Name, i++);
                }
                lib.InstanceName = instanceName;
                mObjectsList.Add(lib);
            }
        }

        /// <summary>
        /// Удаляет библиотеку из коллекции по имени.
        /// </summary>
        /// <param name="instanceName">Имя библиотеки</param>
        public void Remove(string instanceName)
        {
            object obj = GetByName(instanceName);
            if (obj != null)
            {
                Remove(obj);
            }
        }

        /// <summary>
        /// Удаляет библиотеку из коллекции.
        /// </summary>
        /// <param name="instance">Библиотека</param>
        public void Remove(object instance)
        {
            // Only instances held here are handled, in this order: MainControlReturn, removal from
            // the list, then Dispose.
            if (mObjectsList.Contains(instance as ILibraryControl))
            {
                var control = instance as ILibraryControl;
                control.MainControlReturn();
                mObjectsList.Remove(control);
                control.Dispose();
            }
        }

        /// <summary>
        /// Очищает контейнер.
        /// </summary>
        public void Clear()
        {
            int count = mObjectsList.Count;
            // Walks backwards because Remove shrinks the list.
            for (int i = count - 1; i >= 0; i--)
            {
                object obj = mObjectsList[i];
                Remove(obj);
            }
        }

        /// <summary>
        /// Возвращает библиотеку по имени.
        /// </summary>
        /// <param name="instanceName">Имя библиотеки</param>
        /// <returns>Библиотека</returns>
        public ILibraryControl GetByName(string instanceName)
        {
            ILibraryControl result = null;
            // Scans the whole list, so if names repeat the last match wins. Returns null when
            // there is no match.
            foreach(var l in mObjectsList)
            {
                if (l != null)
                {
                    if (l.InstanceName == instanceName) result = l;
                }
            }
            return result;
        }

        /// <summary>
        /// Возвращает библиотеки, загруженные по атрибуту.
        /// </summary>
        /// <param name="attributeValue">Значение атрибута</param>
        /// <returns>Коллекция библиотек</returns>
        public List<ILibraryControl> GetByAttribute(string attributeValue)
        {
            var result = new List<ILibraryControl>();
            foreach (var l in mObjectsList)
            {
                if (l != null)
                {
                    // Only an exact tag in PluginInfo.Tags matches.
                    if (l.PluginInfo.Tags.Contains(attributeValue))
                    {
                        result.Add(l);
                    }
                }
            }
            return result;
        }
    }
}
