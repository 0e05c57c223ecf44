/*
 * Settings holder with three string settings, which start empty, and a report format Guid.
 * Deriving from MarshalByRefObject lets an instance be reached by reference across application
 * domains.
 */
using System;

namespace ServiceApplication.Types;
public class Options : MarshalByRefObject
{
    public Options()
    {
        mLoadsSeriesSort = string.Empty;
        mLoadsSubrangesSort = string.Empty;
        mLoadsPointsSort = string.Empty;
        // Each new instance gets a fresh random Guid, so two default Options objects differ in
        // ReportFormatId until one is assigned.
        mReportFormatId = Guid.NewGuid();
    }

    private string mLoadsSeriesSort;

    public string LoadsSeriesSort
    {
        get { return mLoadsSeriesSort; }
        set { mLoadsSeriesSort = value; }
    }
    private string mLoadsSubrangesSort;

    public string LoadsSubrangesSort
    {
        get { return mLoadsSubrangesSort; }
        set { mLoadsSubrangesSort = value; }
    }

    private string mLoadsPointsSort;

    public string LoadsPointsSort
    {
        get { return mLoadsPointsSort; }
        set { mLoadsPointsSort = value; }
    }

    private Guid mReportFormatId;
    public Guid ReportFormatId
    {
        get { return mReportFormatId; }
        set { mReportFormatId = value; }
    }
}
