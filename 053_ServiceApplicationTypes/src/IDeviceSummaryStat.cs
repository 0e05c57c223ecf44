using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using System.Xml;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Интерфейс к тем устройствам, для которых выполняется статистическая обработка.
    /// </summary>
    public interface IDeviceSummaryStat
    {
        /// <summary>
        /// Builds a document of repetition statistics from the result node.
        /// </summary>
        XmlDocument RepetitionCalc(XmlNode node);
        /// <summary>
        /// Builds a document of nonlinearity statistics from the same kind of node.
        /// </summary>
        XmlDocument NonlinearityCalc(XmlNode node);
    }
}
