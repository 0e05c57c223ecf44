using System;
using System.Drawing;
using System.Windows.Forms;

using ServiceApplication.Core;

namespace ServiceApplication.Types
{
	/// <summary>
	/// Диалог ввода кода доступа, вызывается через DialogInvoker.ShowDialog(typeof(FormSerialCode),
	/// new QuerySerialCodeData(mask), out key). Result - введённый код вместе с разделителями маски
	/// ("1234-5678-..."), при отмене - null.
	/// </summary>
	public class FormSerialCode : Form, IDialogInvoked
	{
		private Label lQuery;
		private MaskedTextBox mtbCode;
		private Button bOk;
		private Button bCancel;
		private object mResult;

		public FormSerialCode(object data)
		{
			InitializeComponent();
			QuerySerialCodeData query = data as QuerySerialCodeData;
			// Without data or with an empty mask, the box keeps its empty designer mask.
			if (query != null && !string.IsNullOrEmpty(query.Mask))
			{
				mtbCode.Mask = query.Mask;
			}
		}

		private void InitializeComponent()
		{
			this.lQuery = new Label();
			this.mtbCode = new MaskedTextBox();
			this.bOk = new Button();
			this.bCancel = new Button();
			this.SuspendLayout();
			// 
			// lQuery
			// 
			this.lQuery.AutoSize = true;
			this.lQuery.Location = new Point(12, 12);
			this.lQuery.Name = "lQuery";
			this.lQuery.Text = "Введите код доступа:";
			// 
			// mtbCode
			// 
			this.mtbCode.Location = new Point(12, 32);
			this.mtbCode.Name = "mtbCode";
			this.mtbCode.Size = new Size(276, 20);
			this.mtbCode.Font = new Font(FontFamily.GenericMonospace, 10F);
			this.mtbCode.TextMaskFormat = MaskFormat.IncludeLiterals;
			// 
			// bOk
			// 
			this.bOk.Location = new Point(132, 64);
			this.bOk.Name = "bOk";
			this.bOk.Size = new Size(75, 23);
			this.bOk.Text = "OK";
			this.bOk.Click += new EventHandler(bOk_Click);
			// 
			// bCancel
			// 
			this.bCancel.DialogResult = DialogResult.Cancel;
			this.bCancel.Location = new Point(213, 64);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new Size(75, 23);
			this.bCancel.Text = "Отмена";
			// 
			// FormSerialCode
			// 
			this.AcceptButton = this.bOk;
			this.CancelButton = this.bCancel;
			this.ClientSize = new Size(300, 99);
			this.Controls.Add(this.lQuery);
			this.Controls.Add(this.mtbCode);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.bCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSerialCode";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Код доступа";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Код принимается только заполненным по маске.
		/// </summary>
		private void bOk_Click(object sender, EventArgs e)
		{
			// An incomplete code keeps the dialog open, and Result stays null.
			if (!mtbCode.MaskCompleted)
			{
				mtbCode.Focus();
				return;
			}
			// With IncludeLiterals, Text carries the mask separators.
			mResult = mtbCode.Text;
			DialogResult = DialogResult.OK;
		}

		#region IDialogInvoked Members

		Form IDialogInvoked.Owner
		{
			get { return this.Owner; }
			set { this.Owner = value; }
		}

		DialogResult IDialogInvoked.ShowDialog()
		{
			return base.ShowDialog();
		}

		public object Result
		{
			get { return mResult; }
		}

		#endregion
	}
}
