/*
 * Shows a fixed-size query dialog with a title, a prompt label, OK and Cancel buttons, and either
 * a drop-down list or a numeric field in row 1 of the layout table. A shared change handler copies
 * the chosen index or number into fields, which SelectedIndex and Value return after the dialog
 * closes. On load the form fits its client area to the table, and once shown it focuses the input
 * control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
    public class FormQuery : CustomForm
    {
        /// <summary>
        /// Updated only by the combo box change handler, so it stays 0 until a selection event
        /// fires.
        /// </summary>
        private int mSelectedIndex;
        private double mValue;
        private Control mCtrl;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormQuery));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.bOk = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.lQuery = new System.Windows.Forms.Label();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
            // 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AccessibleDescription = null;
			this.tableLayoutPanel1.AccessibleName = null;
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.BackgroundImage = null;
			this.tableLayoutPanel1.Controls.Add(this.bOk, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.bCancel, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.lQuery, 0, 0);
			this.tableLayoutPanel1.Font = null;
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
			// bOk
			// 
			this.bOk.AccessibleDescription = null;
			this.bOk.AccessibleName = null;
			resources.ApplyResources(this.bOk, "bOk");
			this.bOk.BackColor = System.Drawing.Color.Transparent;
			this.bOk.BackgroundImage = null;
			this.bOk.Cursor = System.Windows.Forms.Cursors.Default;
			this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOk.Font = null;
			this.bOk.Name = "bOk";
			this.bOk.UseVisualStyleBackColor = true;
            // 
			// bCancel
			// 
			this.bCancel.AccessibleDescription = null;
			this.bCancel.AccessibleName = null;
			resources.ApplyResources(this.bCancel, "bCancel");
			this.bCancel.BackColor = System.Drawing.Color.Transparent;
			this.bCancel.BackgroundImage = null;
			this.bCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Font = null;
			this.bCancel.Name = "bCancel";
			this.bCancel.UseVisualStyleBackColor = true;
            // 
			// lQuery
			// 
			this.lQuery.AccessibleDescription = null;
			this.lQuery.AccessibleName = null;
			resources.ApplyResources(this.lQuery, "lQuery");
			this.tableLayoutPanel1.SetColumnSpan(this.lQuery, 3);
			this.lQuery.Font = null;
			this.lQuery.Name = "lQuery";
            // 
			// FormQuery
			// 
			this.AcceptButton = this.bOk;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = null;
			this.CancelButton = this.bCancel;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormQuery";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormQuery_Load);
			this.Shown += new System.EventHandler(this.FormQuery_Shown);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Label lQuery;

		public FormQuery(string title, string query)
		{
			InitializeComponent();

			lQuery.Text = query;
			this.Text = title;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		public FormQuery(string title, string query, List<object> valuesList)
			: this(title, query)
		{
			ComboBox cb = new ComboBox();

			// With a null list the combo box is neither filled, wired nor added to the table, so
			// SelectedIndex keeps its initial 0.
			if (valuesList != null)
			{
				cb.Items.AddRange(valuesList.ToArray());
				// The handler is attached before SelectedIndex is set to 0, so that first
				// selection is already recorded in mSelectedIndex.
				cb.SelectedIndexChanged += new EventHandler(OnValueChanged);

				if (valuesList.Count > 0)
				{
					cb.SelectedIndex = 0;
				}

				tableLayoutPanel1.Controls.Add(cb, 0, 1);
				tableLayoutPanel1.SetColumnSpan(cb, 3);
			}

			cb.Dock = DockStyle.Fill;
			cb.DropDownStyle = ComboBoxStyle.DropDownList;

			mCtrl = cb;
		}

		public FormQuery(string title, string query, double defaultValue)
			: this(title, query)
		{
			NumericUpDown nud = new NumericUpDown();
			// The full decimal range is set before Value, so the default is not rejected by the
			// control's narrower built-in limits.
			nud.Maximum = decimal.MaxValue;
			nud.Minimum = decimal.MinValue;

			// Subscribing before Value is assigned lets the default reach mValue; a default of 0
			// fires no event but matches mValue's initial 0.
			nud.ValueChanged += new EventHandler(OnValueChanged);
			nud.Value = Convert.ToDecimal(defaultValue);
			nud.ThousandsSeparator = true;
			nud.DecimalPlaces = 5;

			tableLayoutPanel1.Controls.Add(nud, 0, 1);
			tableLayoutPanel1.SetColumnSpan(nud, 3);

			nud.Dock = DockStyle.Fill;
			mCtrl = nud;
		}

		public FormQuery(string title, string query, double defaultValue, double min, double max)
			: this(title, query, defaultValue)
		{
			// Narrowing the limits clamps the current Value and raises ValueChanged: a default of
			// 150 with range 0 to 100 leaves Value at 100.
			if (mCtrl is NumericUpDown)
			{
				(mCtrl as NumericUpDown).Maximum = Convert.ToDecimal(max);
				(mCtrl as NumericUpDown).Minimum = Convert.ToDecimal(min);
			}
		}

		void OnValueChanged(object sender, EventArgs e)
		{
			if (sender is ComboBox)
			{
				mSelectedIndex = (sender as ComboBox).SelectedIndex;
			}

			if (sender is NumericUpDown)
			{
				mValue = Convert.ToDouble((sender as NumericUpDown).Value);
			}
		}

		#region Свойства

		public int SelectedIndex
		{
			get
			{
				return mSelectedIndex;
			}
			set
			{
				ComboBox cb = mCtrl as ComboBox;

				// Indexes outside the list are ignored, as is any call when the dialog holds a
				// numeric field.
				if (cb != null && value >= 0 && value < cb.Items.Count)
				{
					cb.SelectedIndex = value;
				}
			}
		}

		public double Value
		{
			get
			{
				return mValue;
			}
		}

		#endregion

		private void FormQuery_Load(object sender, EventArgs e)
		{
			Size sz = tableLayoutPanel1.Size;
			sz.Height += this.Padding.Vertical;
			sz.Width += this.Padding.Horizontal;
			// Example: a 300x120 table with padding 10 on every side gives a 320x140 client area.
			this.ClientSize = sz;
		}

		private void FormQuery_Shown(object sender, EventArgs e)
		{
			if (mCtrl != null)
			{
				mCtrl.Focus();
			}
		}
    }

}
