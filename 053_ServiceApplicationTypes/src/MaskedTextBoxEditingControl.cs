/*
 * Supplies the masked text box that a grid hosts while a masked cell is edited, implementing
 * IDataGridViewEditingControl. The grid passes in the style, row index and value. Every text
 * change sets the changed flag and marks the current cell dirty. The formatted value handed back
 * is the raw Text. EditingControlWantsInputKey keeps arrow, Home, End, Delete and paging keys in
 * the box while they can still act on its text. EditingControlDataGridView must be set before any
 * text change, because OnTextChanged and the formatted-value setter call into it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ServiceApplication.Types
{
    class MaskedTextBoxEditingControl : MaskedTextBox, IDataGridViewEditingControl
    {
        DataGridView mDataGridView;
        /// <summary>
        /// Set by every text change and by the grid through EditingControlValueChanged. It also
        /// decides whether PageUp and PageDown stay in the control.
        /// </summary>
        bool        mValueChanged;
        int         mRowIndex;

        public MaskedTextBoxEditingControl()
            : base()
        {
            mValueChanged = false;
            // Removes the box's own border, so only the cell's border shows around the editor.
            this.BorderStyle = BorderStyle.None;
        }


        #region	 IDataGridViewEditingControl Members

        private HorizontalAlignment translateAlignment(DataGridViewContentAlignment dataGridViewContentAlignment)
		{
			// Center is the result for NotSet or any value not listed. Example: MiddleRight maps
			// to Right and TopLeft maps to Left.
			HorizontalAlignment result = HorizontalAlignment.Center;
			
			switch (dataGridViewContentAlignment)
			{
				case DataGridViewContentAlignment.TopLeft:
                case DataGridViewContentAlignment.MiddleLeft:
				case DataGridViewContentAlignment.BottomLeft:
				{
					result = HorizontalAlignment.Left;
                    break;
				}
				case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.MiddleCenter:
				case DataGridViewContentAlignment.BottomCenter:
				{
					result = HorizontalAlignment.Center;
                    break;
				}
				case DataGridViewContentAlignment.TopRight:
                case DataGridViewContentAlignment.MiddleRight:
				case DataGridViewContentAlignment.BottomRight:
				{
					result = HorizontalAlignment.Right;
                    break;
				}
			}
			return result;
		}


        public void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            this.BackColor = dataGridViewCellStyle.BackColor;
            this.TextAlign = translateAlignment(dataGridViewCellStyle.Alignment);
        }

        public System.Windows.Forms.DataGridView EditingControlDataGridView
        {
            get { return mDataGridView; }
            set { mDataGridView = value; }
        }

        public object EditingControlFormattedValue
        {
            get
            {
                return this.Text;
            }
            set
            {
                // Non-string values are ignored, so the text and the cell's dirty state stay
                // unchanged.
                if (value is string)
                {
                    this.Text = Convert.ToString(value);
                    mValueChanged = true;
                    this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
                }
            }
        }

        public int EditingControlRowIndex
        {
            get
            {
                return mRowIndex;
            }
            set
            {
                mRowIndex = value;
            }
        }

        public bool EditingControlValueChanged
        {
            get
            {
                return mValueChanged;
            }
            set
            {
                mValueChanged = value;
            }
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Keys below start from the opposite of the grid's wish, and the control takes them
            // only when the grid does not want them or the condition holds.
            Boolean inputKey = !dataGridViewWantsInputKey;
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Right:
                    {
                        // With no selection and the caret at the end of "12-3" (position 4), Right
                        // is not kept, so the grid may move to the next cell.
                        if (this.SelectionLength != 0 || this.SelectionStart != this.Text.Length)
                            inputKey = true;
                        break;
                    }
                case Keys.Left:
                    {
                        if (this.SelectionLength != 0 || this.SelectionStart != 0)
                            inputKey = true;
                        break;
                    }
                case Keys.End:
                case Keys.Home:
                    {
                        // Home and End stay in the box unless the whole text is already selected.
                        if (this.SelectionLength != this.Text.Length)
                            inputKey = true;
                        break;
                    }
                case Keys.Prior:
                case Keys.Next:
                    {
                        // PageUp and PageDown stay in the box only after an edit.
                        if (mValueChanged)
                            inputKey = true;
                        break;
                    }
                case Keys.Delete:
                    {
                        // Delete stays in the box while there is a selection or a character after
                        // the caret.
                        if (this.SelectionLength > 0 || this.SelectionStart < this.Text.Length)
                            inputKey = true;
                        break;
                    }
                default:
                    {
                        return !dataGridViewWantsInputKey;
                    }

            }
            return inputKey;
        }

        public System.Windows.Forms.Cursor EditingPanelCursor
        {
            get { return this.Cursor; }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return this.EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
                this.SelectAll();
            else
                this.SelectionStart = this.ToString().Length;
        }

        /// <summary>
        /// False, so the grid does not reposition the control when its value changes.
        /// </summary>
        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }
        #endregion

        /// <summary>
        /// Marks the value changed and the cell dirty before the base raises TextChanged. The cell
        /// sets EditingControlDataGridView in InitializeEditingControl, before its own text
        /// assignment.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            mValueChanged = true;
            this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnTextChanged(e);
        }
    }

}
