using System;
using System.IO;
using System.Xml.Serialization;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Хранилище настроек: объект типа T, сохраняемый в XML-файл в папке данных программы.
    /// Файл по умолчанию назван полным именем типа, так как классов Options много.
    /// </summary>
    public static class SavedContainer<T> where T : class, new()
    {
        private static readonly object mSyncRoot = new object();
        private static T mInstance;

        private static string DefaultFileName
        {
            get { return Path.Combine(AppOptions.DataDir, typeof(T).FullName + ".xml"); }
        }

        /// <summary>
        /// Настройки, загруженные из файла при первом обращении.
        /// </summary>
        public static T Instance
        {
            get
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = Load(DefaultFileName);
                    }
                    return mInstance;
                }
            }
        }

        public static void Save()
        {
            Save(Instance, DefaultFileName);
        }

        public static void Save(T obj, string file)
        {
            lock (mSyncRoot)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                var serializer = new XmlSerializer(typeof(T));
                using (var stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    serializer.Serialize(stream, obj);
                }
            }
        }

        /// <summary>
        /// Читает объект из файла; при отсутствии или повреждении файла возвращает новый объект.
        /// </summary>
        public static T Load(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {
                        var result = serializer.Deserialize(stream) as T;
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return new T();
        }
    }
}
