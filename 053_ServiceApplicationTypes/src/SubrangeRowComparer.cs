/*
 * Row comparer for DataGridView sorting that compares two data-bound rows by their lrv or urv
 * field, depending on which one order is set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace ServiceApplication.Types;

public class SubrangeRowComparer : IComparer
{
    private SortOrder mLrvOrder;
    private SortOrder mUrvOrder;

    public SubrangeRowComparer(SortOrder lrvOrder, SortOrder urvOrder)
    {
        mLrvOrder = lrvOrder;
        mUrvOrder = urvOrder;
    }

    #region IComparer Members

    public int Compare(object x, object y)
    {
        int result = 0;
        DataGridViewRow row1 = (DataGridViewRow)x;
        DataGridViewRow row2 = (DataGridViewRow)y;

        // Both rows must be bound to DataRowView items that have lrv and urv columns. The four
        // values are converted to double before any comparison.
        double lrv1 = Convert.ToDouble((row1.DataBoundItem as System.Data.DataRowView)["lrv"]);
        double urv1 = Convert.ToDouble((row1.DataBoundItem as System.Data.DataRowView)["urv"]);
        double lrv2 = Convert.ToDouble((row2.DataBoundItem as System.Data.DataRowView)["lrv"]);
        double urv2 = Convert.ToDouble((row2.DataBoundItem as System.Data.DataRowView)["urv"]);

        // Only when exactly one order is set is a column compared: urv alone here, lrv alone on
        // the next line. For example, lrv 0 against lrv 4 with only the lrv order set gives -1. If
        // both or neither are set, the result stays 0 and the rows count as equal.
        if (mLrvOrder == SortOrder.None && mUrvOrder != SortOrder.None) result = urv1.CompareTo(urv2);
        if (mLrvOrder != SortOrder.None && mUrvOrder == SortOrder.None) result = lrv1.CompareTo(lrv2);


        return result;
    }

    #endregion
}
