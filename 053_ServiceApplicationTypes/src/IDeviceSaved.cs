using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using System.Xml;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Интерфейс к тем устройствам, информация о которых хранится в БД.
    /// </summary>
    public interface IDeviceSaved
    {
        /// <summary>
        /// Информация о проверяемом приборе
        /// </summary>
        DeviceDataBlock DeviceInfo { get; set; }
        /// <summary>
        /// Writes DeviceInfo to the database, and the returned DatabaseResult reports success or
        /// failure.
        /// </summary>
        DatabaseResult SaveDataBlock();
        /// <summary>
        /// Считывает поля Id для измеряемой и задаваемой переменной из указанного XmlNode.
        /// XmlNode определяется объектом DeviceInfo.Rowset
        /// </summary>
        DatabaseResult ReadIds(XmlNode node);
        /// <summary>
        /// Записывает поля Id для измеряемой и задаваемой переменной из указанного XmlNode.
        /// XmlNode определяется объектом DeviceInfo.Rowset
        /// </summary>
        DatabaseResult WriteIds(XmlNode node);
    }
}
