using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceApplication.Types;

/// <summary>
/// Grid with sorting multiple columns
/// </summary>
public class MultiSortDataGridView : DataGridView
{
    /// <summary>
    /// Parallel lists: mSortKeys[i] is the bound property name and mSortValues[i] its order; index
    /// 0 is the primary sort key.
    /// </summary>
    private List<string> mSortKeys;
    private List<SortOrder> mSortValues;

    /// <summary>
    /// Default constructor
    /// </summary>
    public MultiSortDataGridView()
    {
        mSortKeys = new List<string>();
        mSortValues = new List<SortOrder>();
        ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(OnHeaderCellClick);
        CellPainting += new DataGridViewCellPaintingEventHandler(OnCellPainting);
    }

    /// <summary>
    /// Each left click cycles the column through ascending, descending and unsorted. A column that
    /// changes order moves to the front and becomes the primary key.
    /// </summary>
    private void OnHeaderCellClick(object sender, DataGridViewCellMouseEventArgs e)
    {
        if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv != null)
            {
                DataGridViewColumn column = dgv.Columns[e.ColumnIndex];
                // this is important, to sort the correct property,
                // the one behind the DataGridViewColumn...We don't use the column.HeaderText,
                // the displayed text on top of the column !!!
                string propertyName = column.DataPropertyName;

                SortOrder order = SortOrder.None;
                // remove or change sorting for this column
                if (mSortKeys.Contains(propertyName))
                {
                    // The key is removed and re-inserted at index 0 rather than updated in place,
                    // so the column last clicked always sorts first.
                    int sortIndex = mSortKeys.IndexOf(propertyName);
                    order = mSortValues[sortIndex];
                    // remove from sorting lists
                    mSortKeys.RemoveAt(sortIndex);
                    mSortValues.RemoveAt(sortIndex);
                    // change column sorting direction
                    if (order == SortOrder.Ascending)
                    {
                        mSortKeys.Insert(0, propertyName);
                        mSortValues.Insert(0, SortOrder.Descending);
                        order = SortOrder.Descending;
                    }
                    else
                    {
                        // A descending column is dropped from both lists, so a third click removes
                        // it from the sort entirely.
                        order = SortOrder.None;
                    }
                }
                else
                {
                    // add this column to the beginning of the sorted columns list
                    mSortKeys.Insert(0, propertyName);
                    mSortValues.Insert(0, SortOrder.Ascending);
                    order = SortOrder.Ascending;
                }
                // Sorting must run before SetGlyphs and OnSorted so that the glyphs and listeners
                // see the new key order.
                Sort();
                SetGlyphs();
                base.OnSorted(EventArgs.Empty);
            }
        }
    }

    // simple partial implementation of the interface for painting the sort number in the header.  Handles only simple DGV 
    private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
        // Only column header cells (row index -1) get the sort-position number; data cells and the
        // top-left header cell are left to default painting.
        if (e.RowIndex < 0 && e.ColumnIndex >= 0)
        {
            if (e.RowIndex < 0 && e.ColumnIndex >= 0)
            {
                // The header is painted completely first and marked handled, so the number drawn
                // next sits on top of the standard header.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                e.Handled = true;
            }

            DataGridViewColumn column = this.Columns[e.ColumnIndex];
            string propertyName = column.DataPropertyName;
            int sortIndex = mSortKeys.IndexOf(propertyName);
            if (sortIndex >= 0)
            {
                // The drawn number is the zero-based position in the sort list: the primary key
                // shows "0", the next "1".
                string s = sortIndex.ToString();
                SizeF size = e.Graphics.MeasureString(s, SystemFonts.DialogFont);
                int top = e.CellBounds.Top;
                int right = e.CellBounds.Right;
                e.Graphics.DrawString(s, SystemFonts.DialogFont, SystemBrushes.ControlText, right - size.Width, top);
            }
        }
    }

    /// <summary>
    /// Glyphs are matched by DataPropertyName, so unbound columns with an empty property name never
    /// show a glyph unless an empty key was added.
    /// </summary>
    private void SetGlyphs()
    {
        foreach (DataGridViewColumn col in this.Columns)
        {
            if (mSortKeys.Contains(col.DataPropertyName))
            {
                int idx = mSortKeys.IndexOf(col.DataPropertyName);
                col.HeaderCell.SortGlyphDirection = mSortValues[idx];
            }
            else
            {
                col.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
        }
    }

    /// <summary>
    /// Applies the current sort filter to the grid
    /// filter string consists of pairs of column names (name is delimited by ',') and sorting order name.
    /// Column and sorting order name are delimited with one or more spaces.
    /// 
    /// Example: "Lrv desc, Urv asc"
    /// </summary>
    [System.ComponentModel.DefaultValue("")]
    public string SortFilter
    {
        get { return GetSortFilter(); }
        set
        {
            // Commas and spaces both split, so "Lrv desc, Urv asc" becomes four tokens taken as
            // alternating name and order.
            string[] split = value.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // string FilterString should contain an even number of entries
            if (split.Length % 2 == 0)
            {
                mSortKeys.Clear();
                mSortValues.Clear();
                foreach (string s in split)
                {
                    if (mSortKeys.Count == mSortValues.Count)
                    {
                        mSortKeys.Add(s);
                    }
                    else
                    {
                        // Order tokens are case-sensitive: "ASC" or anything else is stored as
                        // None and left out of GetSortFilter.
                        if (s == "asc")
                        {
                            mSortValues.Add(SortOrder.Ascending);
                        }
                        else if (s == "desc")
                        {
                            mSortValues.Add(SortOrder.Descending);
                        }
                        else
                        {
                            mSortValues.Add(SortOrder.None);
                        }
                    }
                }
                // Setting the filter only updates glyphs and repaints. The rows are not re-sorted
                // until the next click or data binding.
                SetGlyphs();
                this.Invalidate();
            }
        }
    }

    /// <summary>
    /// Unbound grids sort rows through RowSorter. Bound grids push the expression into the DataView
    /// behind the current row.
    /// </summary>
    private void Sort()
    {
        if (DataSource == null)
        {
            Sort(new RowSorter(mSortKeys.ToArray(), mSortValues.ToArray()));
        }
        else
        {
            string sortFilter = GetSortFilter();
            // Now sort again
            CurrencyManager cm = (CurrencyManager)this.BindingContext[DataSource, DataMember];
            // With no current row, for example an empty table, the bound DataView is not
            // re-sorted.
            if (cm.Position >= 0 && cm.Current != null && cm.Current is DataRowView)
            {
                DataRowView drv = cm.Current as DataRowView;
                DataView dv = drv.DataView;
                dv.Sort = sortFilter;
            }
        }
    }

    /// <summary>
    /// Returns the sort expression built from the bound data property names and their sorting orders
    /// </summary>
    /// <returns></returns>
    private string GetSortFilter()
    {
        List<string> filter = new List<string>();
        for (int index = 0; index < mSortKeys.Count; index++)
        {
            // Keys whose order is None are skipped, so they never reach DataView.Sort.
            switch (mSortValues[index])
            {
                case SortOrder.Ascending:
                    filter.Add(String.Format("{0} asc", mSortKeys[index]));
                    break;
                case SortOrder.Descending:
                    filter.Add(String.Format("{0} desc", mSortKeys[index]));
                    break;
            }
        }
        return String.Join(", ", filter.ToArray());
    }

    /// <summary>
    /// Event handler for binding complete event
    /// </summary>
    /// <param name="e"></param>
    protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
    {
        base.OnDataBindingComplete(e);
        // Sorting again after every binding keeps the chosen sort when the data source is replaced
        // or refreshed.
        Sort();
    }
}

/// <summary>
/// Сортировщик для DataGridView
/// </summary>
public class RowSorter : IComparer
{    
    private string[] mSortKeys;
    private SortOrder[] mSortValues;
    private Comparer mCmp;


    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="keys"></param>
    /// <param name="orders"></param>
    public RowSorter(string[] keys, SortOrder[] orders)
    {
        // The arrays are expected to be the same length; index i of keys pairs with index i of
        // orders.
        mSortKeys = keys;
        mSortValues = orders;
        // An invariant-culture comparer keeps string ordering independent of the user's regional
        // settings.
        mCmp = new Comparer(System.Globalization.CultureInfo.InvariantCulture);
    }
    #region IComparer Members

    /// <summary>
    /// Реализация компаратора
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public int Compare(object x, object y)
    {
        int res = 0;

        DataGridViewRow r1 = x as DataGridViewRow;
        DataGridViewRow r2 = y as DataGridViewRow;
        // DataRowView-bound rows are compared by their bound fields, unbound rows by the cells of
        // the columns with the matching property name.
        if (r1 != null && r2 != null)
        {
            DataRowView drv1 = r1.DataBoundItem as DataRowView;
            DataRowView drv2 = r2.DataBoundItem as DataRowView;
            if ((drv1 != null) == (drv2 != null))
            {
                // Keys are tried in order, and the first key that differs decides the result.
                for (int i = 0; i < mSortKeys.Length; i++)
                {
                    object c1 = drv1 != null ? drv1[mSortKeys[i]] : GetCellValue(r1, mSortKeys[i]);
                    object c2 = drv2 != null ? drv2[mSortKeys[i]] : GetCellValue(r2, mSortKeys[i]);
                    int cval = CompareObjects(c1, c2, mSortValues[i]);
                    res = cval;
                    // if diferent stop, else try another comparison
                    if (cval != 0) break;
                }
            }
        }

        return res;
    }

    private static object GetCellValue(DataGridViewRow row, string key)
    {
        foreach (DataGridViewCell cell in row.Cells)
        {
            if (cell.OwningColumn != null && cell.OwningColumn.DataPropertyName == key)
            {
                return cell.Value;
            }
        }
        return null;
    }

    private int CompareObjects(object obj1, object obj2, SortOrder order)
    {
        int result = 0;

        // Descending swaps the arguments instead of negating the result. A None order compares as
        // equal and falls through to the next key.
        switch (order)
        {
            case SortOrder.Ascending:
                result = mCmp.Compare(obj1, obj2);
                break;
            case SortOrder.Descending:
                result = mCmp.Compare(obj2, obj1);
                break;
        }

        return result;
    }
    #endregion IComparer Members
}
