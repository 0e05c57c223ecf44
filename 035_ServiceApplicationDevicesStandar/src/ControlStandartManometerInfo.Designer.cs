using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Devices;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using System.Globalization;

namespace ServiceApplication.Devices.StandartManometer
{
    [ToolboxItem(false)]
    public class ControlStandartManometerInfo : UserControl
	{
		#region Переменные блока

		private StandartManometer mLibObject;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown numStep;
		private System.Windows.Forms.NumericUpDown numDivisionCount;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.DataGridView dgvGraduation;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ErrorProvider ep;
		private System.Windows.Forms.Button bCreateLoadRow;
		private System.Windows.Forms.Button bPreviewScale;
		private int ticks = 160;
		private int step = 10;
		#endregion

		public ControlStandartManometerInfo(StandartManometer libObject)
		{
			InitializeComponent();
			mLibObject = libObject;

			dgvGraduation.AutoGenerateColumns = true;
			DataGridViewTextBoxColumn col;

			col = new DataGridViewTextBoxColumn();
			col.DataPropertyName = "point";
			col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col.HeaderText = "Точка";
			col.Name = col.DataPropertyName;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dgvGraduation.Columns.Add(col);

			col = new DataGridViewTextBoxColumn();
			col.DataPropertyName = "value";
			col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col.HeaderText = "Показания";
			col.Name = col.DataPropertyName;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dgvGraduation.Columns.Add(col);
            
			dgvGraduation.DataSource = mLibObject.Graduation;

            UpdateValues();
			ticks = (int)numDivisionCount.Value;
			step = (int)numStep.Value;
			CheckData();
			bCreateLoadRow_Click(null,null);
		}


		private void OnValueChanged(object sender, EventArgs e)
		{
			if (sender == numDivisionCount)
			{
				mLibObject.DivisionCount = Convert.ToInt32(numDivisionCount.Value);
			}
			if (sender == numStep)
			{
				mLibObject.Step = Convert.ToInt32(numStep.Value);
			}

			CheckData();
		}

        public void UpdateValues()
        {
            try
            {
                numDivisionCount.Value = Convert.ToDecimal(mLibObject.DivisionCount);
            }
            catch
            {
                numDivisionCount.Value = 160;
            }
            try
            {
                numStep.Value = Convert.ToDecimal(mLibObject.Step);
            }
            catch
            {
                numStep.Value = 10;
            }
        }

        private bool CheckData()
		{
			bool ret = true;
			
			return ret;
		}

		private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			MessageBox.Show(mLibObject.HostWindow.Win, e.Exception.Message, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void bCopy_Click(object sender, EventArgs e)
		{
			if (mLibObject.Graduation.Rows.Count > 0)
			{
				if (MessageBox.Show(mLibObject.HostWindow.Win, "Заменить градуировочные показания манометра эталонными?", "Внимание",
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					return;
				}
			}

			foreach (DataRow row in mLibObject.Graduation.Rows)
			{
				row["value"] = row["point"];
			}
		}

		private void dgvGraduation_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			double dia = 0;
			if (!string.IsNullOrEmpty(e.FormattedValue.ToString()) && !double.TryParse(e.FormattedValue.ToString(), out dia))
			{
				e.Cancel = true;
			}
		}
        
		//Фнкция создания градуировочного ряда
        private void bCreateLoadRow_Click(object sender, EventArgs e)
        {
            /*Если в таблице градуировочного ряда не пусто, спрашиваем оператора 
             * о его намерении заменить введеные в таблицу значения */ 

            bool data_in_table = false; // Устанавливаем флаг. 
            foreach (DataRow currRow in mLibObject.Graduation.Rows)
            {
                if ( ! ( currRow[1] is DBNull ) )
                {
                    data_in_table=true;
                    break;
                }
            }

            if (data_in_table) // если данные обнаружены
            {
            
                if (MessageBox.Show(this, "В таблице с градуировочным рядом обнаружены данные. " + 
                    "Пересчёт таблицы с указанным количеством делений ряда манометра и шагом оцифрованных делений " +
                    "приведёт к потере введённых в градуировочную таблицу данных. Пересчитать?",
                    "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) 
                    == DialogResult.No)
                {
                    numDivisionCount.Value = ticks;
                    numStep.Value = step;
                }
                else // если нажато "Да"- подтверждено
                {
                    mLibObject.Graduation.Rows.Clear();
                }          
            }
            else
            {
                mLibObject.Graduation.Rows.Clear(); // иначе - необходимости спрашивать нет, очищаем таблицу.
            }
               
                 ticks = (int)numDivisionCount.Value;
                 step  = (int)numStep.Value;
                
                 if (mLibObject.Graduation.Rows.Count == 0)//если таблица градуировочного ряда пуста, заполняется
                 {
                     Int32 ticks_div_step = ticks / step;

                     for (Int32 num_tick = 0; num_tick <= ticks_div_step; num_tick++)
                     {
                         mLibObject.Graduation.Rows.Add(num_tick * step, num_tick * step);
                     }
                     for (Int32 i = ticks_div_step - 1; i >= 0; i--)
                     {
                         mLibObject.Graduation.Rows.Add(i * step, i * step);
                     }
                 }
        }

		private void ControlStandartManometerInfo_Load(object sender, EventArgs e)
		{
			dgvGraduation.Columns["point"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			dgvGraduation.Columns["value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		}

		private void OnPreviewClick(object sender, EventArgs e)
		{
			using (FormScalePreview form = new FormScalePreview(mLibObject, Convert.ToInt32(numDivisionCount.Value,NumberFormatInfo.InvariantInfo),  Convert.ToDouble(numStep.Value,NumberFormatInfo.InvariantInfo)))
			{
				form.ShowDialog();
			}
		}

		#region Component Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			numStep = new System.Windows.Forms.NumericUpDown();
			numDivisionCount = new System.Windows.Forms.NumericUpDown();
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			bCreateLoadRow = new System.Windows.Forms.Button();
			groupBox1 = new System.Windows.Forms.GroupBox();
			dgvGraduation = new System.Windows.Forms.DataGridView();
			bPreviewScale = new System.Windows.Forms.Button();
			ep = new System.Windows.Forms.ErrorProvider(components);
			((System.ComponentModel.ISupportInitialize)(numStep)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numDivisionCount)).BeginInit();
			tableLayoutPanel1.SuspendLayout();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dgvGraduation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(ep)).BeginInit();
			SuspendLayout();
			// 
			// label3
			// 
			label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
			label3.AutoSize = true;
			label3.BackColor = System.Drawing.Color.Transparent;
			label3.Location = new System.Drawing.Point(3, 6);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(153, 13);
			label3.TabIndex = 0;
			label3.Text = "Шаг оцифрованных делений:";
			label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
			label4.AutoSize = true;
			label4.BackColor = System.Drawing.Color.Transparent;
			label4.Location = new System.Drawing.Point(69, 32);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(87, 13);
			label4.TabIndex = 2;
			label4.Text = "Число делений:";
			label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numStep
			// 
			numStep.Location = new System.Drawing.Point(162, 3);
			numStep.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			numStep.Name = "numStep";
			numStep.Size = new System.Drawing.Size(109, 20);
			numStep.TabIndex = 1;
			numStep.Value = new decimal(new int[] { 10, 0, 0, 0 });
			numStep.ValueChanged += new System.EventHandler(OnValueChanged);
			// 
			// numDivisionCount
			// 
			numDivisionCount.Location = new System.Drawing.Point(162, 29);
			numDivisionCount.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
			numDivisionCount.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
			numDivisionCount.Name = "numDivisionCount";
			numDivisionCount.Size = new System.Drawing.Size(109, 20);
			numDivisionCount.TabIndex = 3;
			numDivisionCount.Value = new decimal(new int[] { 250, 0, 0, 0 });
			numDivisionCount.ValueChanged += new System.EventHandler(OnValueChanged);
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			tableLayoutPanel1.ColumnCount = 3;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute,
                115F));
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel1.Controls.Add(bCreateLoadRow, 0, 2);
			tableLayoutPanel1.Controls.Add(numDivisionCount, 1, 1);
			tableLayoutPanel1.Controls.Add(numStep, 1, 0);
			tableLayoutPanel1.Controls.Add(label3, 0, 0);
			tableLayoutPanel1.Controls.Add(label4, 0, 1);
			tableLayoutPanel1.Controls.Add(groupBox1, 2, 0);
			tableLayoutPanel1.Controls.Add(bPreviewScale, 0, 3);
			tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 4;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.Size = new System.Drawing.Size(549, 237);
			tableLayoutPanel1.TabIndex = 2;
			// 
			// bCreateLoadRow
			// 
			bCreateLoadRow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
			bCreateLoadRow.BackColor = System.Drawing.Color.Transparent;
			tableLayoutPanel1.SetColumnSpan(bCreateLoadRow, 2);
			bCreateLoadRow.Cursor = System.Windows.Forms.Cursors.Default;
			bCreateLoadRow.Location = new System.Drawing.Point(3, 55);
			bCreateLoadRow.Name = "bCreateLoadRow";
			bCreateLoadRow.Size = new System.Drawing.Size(268, 23);
			bCreateLoadRow.TabIndex = 7;
			bCreateLoadRow.Text = "Создать ряд";
			bCreateLoadRow.UseVisualStyleBackColor = true;
			bCreateLoadRow.Click += new System.EventHandler(bCreateLoadRow_Click);
			// 
			// groupBox1
			// 
			groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top
                | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
			groupBox1.Controls.Add(dgvGraduation);
			groupBox1.Location = new System.Drawing.Point(277, 3);
			groupBox1.Name = "groupBox1";
			tableLayoutPanel1.SetRowSpan(groupBox1, 4);
			groupBox1.Size = new System.Drawing.Size(269, 231);
			groupBox1.TabIndex = 5;
			groupBox1.TabStop = false;
			groupBox1.Text = "Градуировочный ряд";
			// 
			// dgvGraduation
			// 
			dgvGraduation.AllowUserToAddRows = false;
			dgvGraduation.AllowUserToResizeColumns = false;
			dgvGraduation.AllowUserToResizeRows = false;
			dgvGraduation.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			dgvGraduation.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			dgvGraduation.BackgroundColor = System.Drawing.SystemColors.Window;
			dgvGraduation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			dgvGraduation.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgvGraduation.Dock = System.Windows.Forms.DockStyle.Fill;
			dgvGraduation.Location = new System.Drawing.Point(3, 16);
			dgvGraduation.Name = "dgvGraduation";
			dgvGraduation.RowHeadersWidth = 26;
			dgvGraduation.Size = new System.Drawing.Size(263, 212);
			dgvGraduation.TabIndex = 4;
			dgvGraduation.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(dgvGraduation_CellValidating);
			dgvGraduation.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(OnDataError);
			// 
			// bPreviewScale
			// 
			bPreviewScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
			bPreviewScale.BackColor = System.Drawing.Color.Transparent;
			tableLayoutPanel1.SetColumnSpan(bPreviewScale, 2);
			bPreviewScale.Cursor = System.Windows.Forms.Cursors.Default;
			bPreviewScale.Location = new System.Drawing.Point(3, 84);
			bPreviewScale.Name = "bPreviewScale";
			bPreviewScale.Size = new System.Drawing.Size(268, 23);
			bPreviewScale.TabIndex = 7;
			bPreviewScale.Text = "Предварительный просмотр...";
			bPreviewScale.UseVisualStyleBackColor = true;
			bPreviewScale.Click += new System.EventHandler(OnPreviewClick);
			// 
			// ep
			// 
			ep.ContainerControl = this;
			// 
			// ControlStandartManometerInfo
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			AutoSize = true;
			AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			BackColor = System.Drawing.Color.Transparent;
			Controls.Add(tableLayoutPanel1);
			Name = "ControlStandartManometerInfo";
			Size = new System.Drawing.Size(555, 243);
			Load += new System.EventHandler(this.ControlStandartManometerInfo_Load);
			((System.ComponentModel.ISupportInitialize)(numStep)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numDivisionCount)).EndInit();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(dgvGraduation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(ep)).EndInit();
			ResumeLayout(false);

		}
		#endregion
	}
}
