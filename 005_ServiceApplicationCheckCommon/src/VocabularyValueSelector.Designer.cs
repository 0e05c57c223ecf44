namespace ServiceApplication.Check.Common
{
	partial class VocabularyValueSelector
	{
		/// <summary> 
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			BeforeDisposing();

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Обязательный метод для поддержки конструктора - не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.dgvList = new System.Windows.Forms.DataGridView();
			this.bCancel = new System.Windows.Forms.Button();
			this.bOk = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgvList)).BeginInit();
			this.SuspendLayout();
			// 
			// dgvList
			// 
			this.dgvList.AllowUserToDeleteRows = false;
			this.dgvList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgvList.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvList.ColumnHeadersVisible = false;
			this.dgvList.Location = new System.Drawing.Point(3, 0);
			this.dgvList.MultiSelect = false;
			this.dgvList.Name = "dgvList";
			this.dgvList.Size = new System.Drawing.Size(385, 84);
			this.dgvList.StandardTab = true;
			this.dgvList.TabIndex = 0;
            this.dgvList.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(dgvList_UserDeletingRow);
            this.dgvList.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(dgvList_CellBeginEdit);
            this.dgvList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(dgvList_CellEndEdit);
            this.dgvList.SelectionChanged += new System.EventHandler(onDataChanged);
			// 
			// bCancel
			// 
			this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bCancel.BackColor = System.Drawing.Color.Transparent;
			this.bCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(313, 90);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 3;
			this.bCancel.Text = "Отмена";
			this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(OnClick);
			// 
			// bOk
			// 
			this.bOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bOk.BackColor = System.Drawing.Color.Transparent;
			this.bOk.Cursor = System.Windows.Forms.Cursors.Default;
			this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOk.Location = new System.Drawing.Point(232, 90);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(75, 23);
			this.bOk.TabIndex = 2;
			this.bOk.Text = "Ok";
			this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(OnClick);
			// 
			// VocabularyValueSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.dgvList);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.bCancel);
            this.Name = "VocabularyValueSelector";
			this.Size = new System.Drawing.Size(391, 116);
            this.Load += new System.EventHandler(FormDataBlockSelector_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgvList)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.DataGridView dgvList;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bOk;
	}
}
