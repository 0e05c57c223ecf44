/*
 * Windows Forms panel that reads and writes two-point calibration data for the m520 current path,
 * sets a DAC code, and shows a live current reading. The data is two codes, two measured readings
 * and two reference readings. Button and value-changed handlers queue driver exchanges on a
 * ThreadWorker. Results go into the six private fields and are copied to the NumericUpDown
 * controls through EnqueueSyncMethod. When the worker is idle, it polls a measurement and updates
 * the current label.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.CalibrationData
{
	/// <summary>
	/// Предоставление интерфейса для работы с данными характеризации тракта измерения силы тока
	/// </summary>
	[ToolboxItem(false)]
	public class ControlIgenData : UserControl
	{
		private System.ComponentModel.IContainer components;
		private Button bRead;
		private Button bWrite;
		private TableLayoutPanel tableLayoutPanel1;
		private NumericUpDown numCode1;
		private NumericUpDown numCode2;
		private NumericUpDown numMeas2;
		private NumericUpDown numMeas1;
		private NumericUpDown numStandard1;
		private NumericUpDown numStandard2;
		private NumericUpDown numCurrentCode;
		private Label labelCurrentValue;

		/// <summary>
		/// Основной библиотечный модуль
		/// </summary>
		private readonly Selroren520 mLibObject;
		/// <summary>
		/// Менеджер потоков
		/// </summary>
		private readonly ThreadWorker mWorker;

		#region Локальное содержимое

		/// <summary>
		/// Кодовое значение гальванического тракта
		/// </summary>
		private UInt32 mCode1;
		/// <summary>
		/// Кодовое значение гальванического тракта
		/// </summary>
		private UInt32 mCode2;
		/// <summary>
		/// Измеренное значение гальванического тракта
		/// </summary>
		private float mValue1;
		/// <summary>
		/// Измеренное значение гальванического тракта
		/// </summary>
		private float mValue2;
		/// <summary>
		/// Данные эталонного тракта
		/// </summary>
		private float mStandard1;
		/// <summary>
		/// Данные эталонного тракта
		/// </summary>
		private float mStandard2;

		#endregion

		protected override void Dispose(bool disposing)
		{
			// Disposes the worker on every call, even when disposing is false, before the
			// components and the base control are released.
			BeforeDisposing();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Инициализация

		/// <summary>
		/// Инициализация компонентов окна
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.GroupBox groupBox2;
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.numCode1 = new System.Windows.Forms.NumericUpDown();
			this.numCode2 = new System.Windows.Forms.NumericUpDown();
			this.numMeas2 = new System.Windows.Forms.NumericUpDown();
			this.numMeas1 = new System.Windows.Forms.NumericUpDown();
			this.numStandard1 = new System.Windows.Forms.NumericUpDown();
			this.numStandard2 = new System.Windows.Forms.NumericUpDown();
			System.Windows.Forms.Label label10;
			System.Windows.Forms.Label label12;
			System.Windows.Forms.Label label1;
			System.Windows.Forms.Label label2;
			System.Windows.Forms.Label label4;
			System.Windows.Forms.Label label7;
			System.Windows.Forms.Label label9;
			this.labelCurrentValue = new System.Windows.Forms.Label();
			this.bRead = new System.Windows.Forms.Button();
			this.bWrite = new System.Windows.Forms.Button();
			this.numCurrentCode = new System.Windows.Forms.NumericUpDown();
			groupBox2 = new System.Windows.Forms.GroupBox();
			label10 = new System.Windows.Forms.Label();
			label12 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			label7 = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			groupBox2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numCode1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numCode2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMeas2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMeas1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numStandard1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numStandard2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numCurrentCode)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			groupBox2.AutoSize = true;
			groupBox2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			groupBox2.Controls.Add(this.tableLayoutPanel1);
			groupBox2.Location = new System.Drawing.Point(3, 33);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new System.Drawing.Size(515, 117);
			groupBox2.TabIndex = 16;
			groupBox2.TabStop = false;
			groupBox2.Text = "Характеризация";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 4;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(label4, 1, 0);
			this.tableLayoutPanel1.Controls.Add(label7, 2, 0);
			this.tableLayoutPanel1.Controls.Add(label9, 3, 0);
			this.tableLayoutPanel1.Controls.Add(label12, 0, 2);
			this.tableLayoutPanel1.Controls.Add(label10, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.numCode1, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.numCode2, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.numMeas2, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.numMeas1, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.numStandard1, 3, 1);
			this.tableLayoutPanel1.Controls.Add(this.numStandard2, 3, 2);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 19);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(10);
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(503, 79);
			this.tableLayoutPanel1.TabIndex = 18;
			// 
			// label4
			// 
			label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(118, 10);
			label4.Name = "label5";
			label4.Size = new System.Drawing.Size(120, 13);
			label4.TabIndex = 17;
			label4.Text = "Код";
			// 
			// label7
			// 
			label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(244, 10);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(120, 13);
			label7.TabIndex = 17;
			label7.Text = "Показания тока";
			// 
			// label9
			// 
			label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			label9.AutoSize = true;
			label9.Location = new System.Drawing.Point(370, 10);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(120, 13);
			label9.TabIndex = 17;
			label9.Text = "Показания эталона";
			// 
			// label12
			// 
			label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			label12.AutoSize = true;
			label12.Location = new System.Drawing.Point(13, 52);
			label12.Name = "label12";
			label12.Size = new System.Drawing.Size(99, 13);
			label12.TabIndex = 17;
			label12.Text = "Верхнее значение";
			// 
			// label10
			// 
			label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			label10.AutoSize = true;
			label10.Location = new System.Drawing.Point(13, 29);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(99, 13);
			label10.TabIndex = 17;
			label10.Text = "Нижнее значение";
			// 
			// numCode1
			// 
			this.numCode1.Location = new System.Drawing.Point(118, 26);
			this.numCode1.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numCode1.Name = "numCode1";
			this.numCode1.Size = new System.Drawing.Size(120, 20);
			this.numCode1.TabIndex = 15;
			this.numCode1.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// numCode2
			// 
			this.numCode2.Location = new System.Drawing.Point(118, 52);
			this.numCode2.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numCode2.Name = "numCode2";
			this.numCode2.Size = new System.Drawing.Size(120, 20);
			this.numCode2.TabIndex = 15;
			this.numCode2.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// numMeas2
			// 
			this.numMeas2.DecimalPlaces = 4;
			this.numMeas2.Location = new System.Drawing.Point(244, 52);
			this.numMeas2.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
			this.numMeas2.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            -2147483648});
			this.numMeas2.Name = "numMeas2";
			this.numMeas2.Size = new System.Drawing.Size(120, 20);
			this.numMeas2.TabIndex = 15;
			// 
			// numMeas1
			// 
			this.numMeas1.DecimalPlaces = 4;
			this.numMeas1.Location = new System.Drawing.Point(244, 26);
			this.numMeas1.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
			this.numMeas1.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            -2147483648});
			this.numMeas1.Name = "numMeas1";
			this.numMeas1.Size = new System.Drawing.Size(120, 20);
			this.numMeas1.TabIndex = 15;
			// 
			// numStandard1
			// 
			this.numStandard1.DecimalPlaces = 4;
			this.numStandard1.Location = new System.Drawing.Point(370, 26);
			this.numStandard1.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
			this.numStandard1.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            -2147483648});
			this.numStandard1.Name = "numStandard1";
			this.numStandard1.Size = new System.Drawing.Size(120, 20);
			this.numStandard1.TabIndex = 15;
			// 
			// numStandard2
			// 
			this.numStandard2.DecimalPlaces = 4;
			this.numStandard2.Location = new System.Drawing.Point(370, 52);
			this.numStandard2.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
			this.numStandard2.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            -2147483648});
			this.numStandard2.Name = "numStandard2";
			this.numStandard2.Size = new System.Drawing.Size(120, 20);
			this.numStandard2.TabIndex = 15;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(9, 9);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(110, 13);
			label1.TabIndex = 17;
			label1.Text = "Основной код ШИМ:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(287, 9);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(92, 13);
			label2.TabIndex = 17;
			label2.Text = "Показания тока:";
			// 
			// labelCurrentValue
			// 
			this.labelCurrentValue.AutoSize = true;
			this.labelCurrentValue.Location = new System.Drawing.Point(385, 9);
			this.labelCurrentValue.Name = "labelCurrentValue";
			this.labelCurrentValue.Size = new System.Drawing.Size(31, 13);
			this.labelCurrentValue.TabIndex = 17;
			this.labelCurrentValue.Text = "0 мА";
			// 
			// bRead
			// 
			this.bRead.Location = new System.Drawing.Point(3, 156);
			this.bRead.Name = "bRead";
			this.bRead.Size = new System.Drawing.Size(125, 23);
			this.bRead.TabIndex = 16;
			this.bRead.Text = "Считать";
			this.bRead.UseVisualStyleBackColor = true;
			this.bRead.Click += new System.EventHandler(this.bReadCoeffs_Click);
			// 
			// bWrite
			// 
			this.bWrite.Location = new System.Drawing.Point(134, 156);
			this.bWrite.Name = "bWrite";
			this.bWrite.Size = new System.Drawing.Size(125, 23);
			this.bWrite.TabIndex = 16;
			this.bWrite.Text = "Записать";
			this.bWrite.UseVisualStyleBackColor = true;
			this.bWrite.Click += new System.EventHandler(this.bWriteCoeffs_Click);
			// 
			// numCurrentCode
			// 
			this.numCurrentCode.Location = new System.Drawing.Point(125, 7);
			this.numCurrentCode.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numCurrentCode.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.numCurrentCode.Name = "numCurrentCode";
			this.numCurrentCode.Size = new System.Drawing.Size(120, 20);
			this.numCurrentCode.TabIndex = 15;
			this.numCurrentCode.Value = new decimal(new int[] {
            30000,
            0,
            0,
            0});
			this.numCurrentCode.ValueChanged += new System.EventHandler(this.numCurrentCode_ValueChanged);
			// 
			// ControlIgenData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.labelCurrentValue);
			this.Controls.Add(label2);
			this.Controls.Add(label1);
			this.Controls.Add(groupBox2);
			this.Controls.Add(this.numCurrentCode);
			this.Controls.Add(this.bRead);
			this.Controls.Add(this.bWrite);
			this.Name = "ControlIgenData";
			this.Size = new System.Drawing.Size(826, 502);
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numCode1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numCode2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMeas2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMeas1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numStandard1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numStandard2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numCurrentCode)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Создает экземпляр класса управления задающим устройством
		/// </summary>
		public ControlIgenData(Selroren520 libObject)
		{
			InitializeComponent();
			mLibObject = libObject;
			Text = GetDescriptor().Name;

			// Until the first read these fields stay zero, while the controls show their designer
			// defaults (for example, 100 for both codes).
			mCode1 = 0;
			mCode2 = 0;
			mValue1 = 0;
			mValue2 = 0;
			mStandard1 = 0;
			mStandard2 = 0;

			mWorker = new ThreadWorker();
			// IdleReader becomes the worker's idle step, so the current label is refreshed without
			// any button press.
			mWorker.IdleMethod = IdleReader;
		}

		private void BeforeDisposing()
		{
			mWorker.Dispose();
		}

		#endregion

		#region Операции

		private void CoeffsToGui()
		{
			try
			{
				// If a device value falls outside a control's range, the Value setter throws, for
				// example a measured 30 against a maximum of 25. The catch logs it and skips the
				// remaining assignments, so later fields are not shown.
				numCode1.Value = Convert.ToDecimal(mCode1);
				numCode2.Value = Convert.ToDecimal(mCode2);
				numMeas1.Value = Convert.ToDecimal(mValue1);
				numMeas2.Value = Convert.ToDecimal(mValue2);
				numStandard1.Value = Convert.ToDecimal(mStandard1);
				numStandard2.Value = Convert.ToDecimal(mStandard2);
			}
			catch (Exception ex)
			{
				EventLogger.Instance.Log(ex);
			}
		}

		private void GuiToCoeffs()
		{
			// The codes are limited to 0..65535 by the controls, so ToUInt32 cannot overflow; the
			// readings are limited to ±25 with four decimals.
			mCode1 = Convert.ToUInt32(numCode1.Value);
			mCode2 = Convert.ToUInt32(numCode2.Value);
			mValue1 = Convert.ToSingle(numMeas1.Value);
			mValue2 = Convert.ToSingle(numMeas2.Value);
			mStandard1 = Convert.ToSingle(numStandard1.Value);
			mStandard2 = Convert.ToSingle(numStandard2.Value);
		}

		#endregion

		#region Обработчики

		private void bReadCoeffs_Click(object sender, EventArgs e)
		{
			// The whole read runs as one queued step, with status showing step 1 of 2 until the
			// answer arrives.
			mWorker.EnqueueAsyncMethod(delegate
			{
				Statuses.Instance.Show(
					1,
					2,
					"Чтение данных...",
					mLibObject.StatusId);
				var response =
					mLibObject.Driver.Exchange(
						new Driver520IGenRequestGetCoeffs()) as Driver520IGenAnswerGetCoeffs;
				// The fields change only when the answer passes this test, so a failed read keeps
				// the previous values and shows no completion status.
				if (response)
				{
					Statuses.Instance.Show(
						2,
						2,
						"Чтение данных завершено",
						mLibObject.StatusId);
					mValue1 = response.Value1;
					mValue2 = response.Value2;
					mCode1 = response.Code1;
					mCode2 = response.Code2;
					mStandard1 = response.Standard1;
					mStandard2 = response.Standard2;
					// The fields are filled inside the queued step and then pushed to the controls
					// through the sync queue.
					mWorker.EnqueueSyncMethod(CoeffsToGui);
				}
			});
		}

		private void bWriteCoeffs_Click(object sender, EventArgs e)
		{
			// Runs before queuing, so the queued write uses the fields and does not touch the
			// controls.
			GuiToCoeffs();
			mWorker.EnqueueAsyncMethod(delegate
			{
				Statuses.Instance.Show(
					1,
					2,
					"Запись данных...",
					mLibObject.StatusId);
				var response =
					mLibObject.Driver.Exchange(new Driver520IGenRequestSetCoeffs(mCode1, mCode2, mValue1, mValue2, mStandard1, mStandard2)) as Driver520IGenAnswerSetCoeffs;
				if (response)
				{
					Statuses.Instance.Show(
						2,
						2,
						"Запись данных завершена",
						mLibObject.StatusId);
					mWorker.EnqueueSyncMethod(delegate
					{
						// After a successful write, the click handler is called again, which
						// queues a fresh read so the controls show what the device returns.
						bReadCoeffs_Click(this, EventArgs.Empty);
					});
				}
				else
				{
					Statuses.Instance.Show(
						2,
						2,
						"Запись данных не удалась",
						mLibObject.StatusId);
				}
			});
		}

		#endregion

		#region Обработчики потоковой обработки данных

		private void IdleReader()
		{
			var response =
				mLibObject.Driver.Exchange(new Driver520IMeasRequestMeas()) as Driver520IMeasAnswerMeas;
			if (response)
			{
				// Formats with four decimals, for example 12.34567 becomes "12.3457". This
				// replaces the initial "0 мА" text with the number alone.
				var text = String.Format("{0:F4}", response.Value);
				mWorker.EnqueueSyncMethod(delegate
				{
					labelCurrentValue.Text = text;

				});
			}
		}

		#endregion
		/// <summary>
		/// Создает описание контрола, используемого для настройки
		/// </summary>
		/// <returns>Описание контрола, используемого для настройки</returns>
		public static ModeDescriptor GetDescriptor()
		{
			// Its Name becomes the panel's Text in the constructor.
			return new ModeDescriptor("Igen", "",
				 Resources.icon_default, typeof(ControlIgenData));
		}

		private void numCurrentCode_ValueChanged(object sender, EventArgs e)
		{
			// The control keeps this within 100..65535. Each change queues one DAC request with a
			// fixed secondary code, and the answer is not checked.
			var codeMain = Convert.ToUInt32(numCurrentCode.Value);
			uint codeSecondary = 0x4000;
			mWorker.EnqueueAsyncMethod(delegate
			{
				mLibObject.Driver.Exchange(new Driver520IGenRequestSetDac(codeMain, codeSecondary));
			});
		}
	}
}
