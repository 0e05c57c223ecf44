using System;

namespace ServiceApplication.Devices.Transducer
{
    /// <summary>
    /// Опции датчика давления, сохраняемые через SavedContainer (как Options реле давления).
    /// </summary>
    public class Options : MarshalByRefObject
    {
        private String mDescriptionFormat;

        public Options()
        {
            mDescriptionFormat = String.Empty;
        }

        /// <summary>
        /// Формат описания прибора ({0} - заводской номер, {1} - класс точности).
        /// </summary>
        public String DescriptionFormat
        {
            get { return mDescriptionFormat; }
            set { mDescriptionFormat = value; }
        }
    }
}
