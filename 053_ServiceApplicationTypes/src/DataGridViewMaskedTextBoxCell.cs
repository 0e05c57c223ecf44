/*
 * Provides a grid cell whose string value is edited through a masked text box. The cell keeps its
 * own mask, prompt character and validating type. When editing starts, InitializeEditingControl
 * copies these into the grid's editing control. There it falls back to the owning column's mask
 * when the cell's mask is empty, and to the column's value type when the validating type is null.
 * New rows start with an empty string.
 */
using System;
using System.Windows.Forms;

namespace ServiceApplication.Types
{
    public class DataGridViewMaskedTextBoxCell : DataGridViewPaintedCell
    {
        /// <summary>
        /// Per-cell mask. While it is empty, the owning column's Mask is used when editing begins.
        /// </summary>
        private string mMask;
        private char mPromptChar;
        private Type mValidatingType;

        public DataGridViewMaskedTextBoxCell()
            : base()
        {
            mMask = string.Empty;
            mPromptChar = '_';
            // The validating type starts as string, so the fallback to the column's ValueType
            // applies only after ValidatingType is set to null.
            mValidatingType = typeof(string);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            // The grid creates its editing control from EditType, so this cast yields the
            // MaskedTextBoxEditingControl defined alongside.
            MaskedTextBoxEditingControl control = this.DataGridView.EditingControl as MaskedTextBoxEditingControl;
            // Mono hands the grid to the editor only after this call; the editor's text events need it.
            control.EditingControlDataGridView = this.DataGridView;
            
            DataGridViewMaskedTextBoxColumn parentColumn; 
            
            DataGridViewColumn parentColumnObj = this.OwningColumn;
            
            // Only a masked-text-box column configures the control. In any other column, its mask,
            // prompt, text and validating type are left as they are.
            if (parentColumnObj is DataGridViewMaskedTextBoxColumn) 
            {
                parentColumn = (parentColumnObj as DataGridViewMaskedTextBoxColumn);
                // Example: the cell mask is empty and the column mask is "000-00", so the control
                // gets "000-00". A non-empty cell mask wins over the column's.
                if (String.IsNullOrEmpty(mMask))
                    control.Mask = parentColumn.Mask;
                else
                    control.Mask = mMask;
                control.PromptChar = mPromptChar;
                // An empty value clears the control's text, so the mask's prompt
                // characters show.
                if (!String.IsNullOrEmpty(Convert.ToString(this.Value)))
                    control.Text = Convert.ToString(this.Value);
                else
                    control.Text = string.Empty;
                if (mValidatingType == null)
                    control.ValidatingType = parentColumn.ValueType;
                else
                    control.ValidatingType = mValidatingType;
            }
            
        }

        public override Type EditType
        {
            get
            {
                return typeof(MaskedTextBoxEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(String);
            }
        }

        public override Object DefaultNewRowValue
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Changing the mask does not touch a control already editing. It takes effect at the next
        /// InitializeEditingControl.
        /// </summary>
        public string Mask
        {
            get
            {
                return mMask;
            }
            set
            {
                mMask = value;
            }
        }

        public virtual char PromptChar
        {
            get
            {
                return mPromptChar;
            }
            set
            {
                mPromptChar = value;
            }
        }

        public virtual Type ValidatingType
        {
            get
            {
                return mValidatingType;
            }
            set
            {
                mValidatingType = value;
            }
        }
    }
}
