/*
 * Keeps the chosen document format id as text; the broker parses it back into a Guid when it is
 * built and rewrites it whenever a format is selected.
 */
using System;

namespace ServiceApplication.Report.Broker
{
    /// <summary>
    /// Параметры плагина
    /// </summary>
    public class Options : MarshalByRefObject
    {
        #region Сохранение и восстановление параметров

        private string mDocumentGenerator;

        public Options()
        {
            // Starts as the empty Guid's text, so the broker's parse succeeds rather than falling
            // into its catch.
            mDocumentGenerator = Convert.ToString (Guid.Empty);
        }

        public string DocumentGenerator
        {
            get{ return mDocumentGenerator; }
            set { mDocumentGenerator = value; }
        }

        #endregion
    }
}
