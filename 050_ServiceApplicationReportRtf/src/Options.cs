/*
 * Holds the persisted RTF plugin settings: a list of report template entries, each a "key=path"
 * string, that LibRtf reads and writes.
 */
using System;
using System.Collections.Generic;


namespace ServiceApplication.Report.Rtf
{
    public class Options : MarshalByRefObject
    {
        List<string> mReportTemplates;

        public Options()
	    {
            mReportTemplates = new List<string>();
	    }

        public List<string> ReportTemplates
        {
            get { return mReportTemplates; }
            set { mReportTemplates = value; }
        }
    }
}
