/*
 * Holds a list of report template strings, starting empty. Deriving from MarshalByRefObject lets
 * other application domains use it by reference.
 */
using System;
using System.Collections.Generic;

namespace ServiceApplication.Report.OpenDocument
{
    public class Options : MarshalByRefObject
    {
        #region Members
        private List<string> mReportTemplates;
        #endregion

        public Options()
        {
            // Starts empty, so readers get a list rather than null until the setter replaces it.
            mReportTemplates = new List<string>();
        }

        public List<string> ReportTemplates
        {
            get { return mReportTemplates; }
            set { mReportTemplates = value; }
        }
    }
}
