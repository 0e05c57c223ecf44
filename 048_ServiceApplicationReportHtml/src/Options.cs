/*
 * Holds the "key=path" strings that LibHtml searches and rewrites to remember one XSLT template
 * per report key.
 */
using System;
using System.Collections.Generic;

namespace ServiceApplication.Report.Html
{
    public class Options : MarshalByRefObject
    {
        private List<string> mReportTemplates;

        public Options()
        {
            mReportTemplates=new List<string>();
        }

        public List<string> ReportTemplates
        {
            get { return mReportTemplates; }
            set { mReportTemplates = value; }
        }
    }
}
