using System;

namespace ServiceApplication.Devices.StandartManometer
{
    /// <summary>
    /// Опции, характерные для типа поверяемого устройства.
    /// </summary>
    public class Options : MarshalByRefObject
    {
        private string mMonitoringLogFileName;
        private int mMonitorLogFileFilterIndex;
        private int mMonitoringPoints;
        private string mDescriptionFormat;

        /// <summary>
        /// Создание экземпляра класса Options.
        /// </summary>
        public Options()
        {
            mMonitoringLogFileName = String.Empty;
            // The default format index is 1, not 0.
            mMonitorLogFileFilterIndex = 1;
            // Charts show 30 points by default until a setting replaces this.
            mMonitoringPoints = 30;
            mDescriptionFormat = String.Empty;
        }

        /// <summary>
        /// Имя файла для сохранения мониторинга.
        /// </summary>
        public string MonitoringLogFileName
        {
            get { return mMonitoringLogFileName; }
            set { mMonitoringLogFileName = value; }
        }

        /// <summary>
        /// Индекс формата файла для мониторинга.
        /// </summary>
        public int MonitorLogFileFilterIndex
        {
            get { return mMonitorLogFileFilterIndex; }
            // Stored as given, with no check that the index matches an existing format.
            set { mMonitorLogFileFilterIndex = value; }
        }

        /// <summary>
        /// Количество точек на отображаемом графике при мониторинге.
        /// </summary>
        public int MonitoringPoints
        {
            get { return mMonitoringPoints; }
            // Any integer is accepted here, including zero or negative, because the setter does no
            // range check.
            set { mMonitoringPoints = value; }
        }

        public string DescriptionFormat
        {
            get { return mDescriptionFormat; }
            set { mDescriptionFormat = value; }
        }
    }
}
