/*
 * Defines a grid column whose cells are DataGridViewMaskedTextBoxCell instances. Setting Mask or
 * PromptChar stores the value and writes it into the cell template, so rows added later copy it.
 * It then walks every row of the attached grid and writes the value into this column's cell. The
 * CellTemplate setter turns away templates that fail its type check, so the cast in those setters
 * finds a masked cell.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Represents a column that displays MaskedTextBox-controls in each of its cells.
    /// </summary>
    public class DataGridViewMaskedTextBoxColumn : DataGridViewColumn
    {
		/// <summary>
		/// Column-wide mask. Cells whose own mask is empty use it when editing starts.
		/// </summary>
		private string mMask;
        /// <summary>
        /// Starts as '\0', while a new template cell starts with '_'. The two agree only after
        /// PromptChar is set here.
        /// </summary>
        private char mPromptChar;

        /// <summary>
        /// Initializes a new instance of the DataGridViewMaskedTextBoxColumn class.
        /// </summary>
        public DataGridViewMaskedTextBoxColumn() : base(new DataGridViewMaskedTextBoxCell())
        {
        }

        /// <summary>
        /// Initializes a new instance of the DataGridViewMaskedTextBoxColumn class. 
        /// </summary>
        /// <param name="mask">Маска введения<see cref="System.Windows.Forms.MaskedTextBox"/></param>
        public DataGridViewMaskedTextBoxColumn(String mask)
            : this()
        {
            // Writes the field directly instead of going through the Mask setter. The template
            // cell's own mask therefore stays empty, and cells take this mask through the fallback
            // in InitializeEditingControl.
            this.mMask = mask;
        }

        /// <summary>
        /// Gets or sets the cell template that is used to create new cells for this column
        /// </summary>
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // A null template passes. A non-null one failing the type check raises
                // InvalidCastException and the template stays unchanged.
                if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewMaskedTextBoxCell)))
                {
                    throw new InvalidCastException("Must be a DataGridViewMaskedTextBoxCell");
                }
                base.CellTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets the mask of <see cref="System.Windows.Forms.MaskedTextBox"/>.
        /// </summary>
        public virtual string Mask
        {
            get
            {
                return mMask;
            }
            set
            {
                // An unchanged value skips both the template update and the walk over rows.
                if (mMask != value)
                {
                    mMask = value;
                    // Updating the template makes rows created afterwards clone the new mask.
                    DataGridViewMaskedTextBoxCell cell = (DataGridViewMaskedTextBoxCell)(this.CellTemplate);
                    cell.Mask = mMask;
                    if (this.DataGridView != null && this.DataGridView.Rows != null)
                    {
                        					int rowCount = (this.DataGridView.Rows.Count);
					
					for (int rowIndex = 0; (rowIndex < rowCount); rowIndex = (rowIndex + 1))
					{
						// SharedRow returns the row without unsharing it, so cells are updated in
						// place. The as-cast skips cells of another type in this column.
						cell = (this.DataGridView.Rows.SharedRow(rowIndex).Cells[this.Index] as DataGridViewMaskedTextBoxCell);
						if ((cell != null))
						{
							cell.Mask = mMask;
						}
					}
                    }
                }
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
                // Follows the same steps as Mask: it updates the template first, then each
                // existing row's cell in this column.
                if (mPromptChar != value)
                {
                    mPromptChar = value;
                    DataGridViewMaskedTextBoxCell cell = (DataGridViewMaskedTextBoxCell)(this.CellTemplate);
                    cell.PromptChar = this.mPromptChar;


                    if (this.DataGridView != null && this.DataGridView.Rows != null)
                    {
                        int rowCount = (this.DataGridView.Rows.Count);

                        for (int rowIndex = 0; (rowIndex < rowCount); rowIndex = (rowIndex + 1))
                        {
                            cell = (this.DataGridView.Rows.SharedRow(rowIndex).Cells[this.Index] as DataGridViewMaskedTextBoxCell);
                            if ((cell != null))
                            {
                                cell.PromptChar = this.mPromptChar;
                            }
                        }
                    }
                }
            }
        }

    }
}
