using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Check.CheckMath;
using ServiceApplication.Types;
using ServiceApplication.Check.Common;

namespace ServiceApplication.Devices.PressureRelay
{
	/// <summary>
	/// Компонент для контактов преобразователей давления.
	/// </summary>
	[ToolboxItem(false)]
	public class ElectricContactsControl : UserControl, IElectricContactPart
	{
		/// <summary>
		/// Ссылка на библиотеку поверки.
		/// </summary>
		private PressureRelay mLibObject;

		/// <summary>
		/// Номер канала реле №1 коммутатора пороговых таблиц.
		/// </summary>
		private int mChannel1;
		/// <summary>
		/// Номер канала реле №2 коммутатора пороговых таблиц.
		/// </summary>
		private int mChannel2;
		
		/// <summary>
		/// Предыдущее состояние контакта №1.
		/// </summary>
		private bool mState1;
		/// <summary>
		/// Предыдущее состояние контакта №2.
		/// </summary>
		private bool mState2;

		/// <summary>
		/// Текущее направление хода давления: прямой/обратный ход.
		/// </summary>
		private bool mDirectionUp;
		/// <summary>
		/// Признак изменения измеренных пороговых значений.
		/// </summary>
		private bool mDataChanged;
		/// <summary>
		/// Точка, заданная GotoCheckPoint и ещё не зафиксированная.
		/// </summary>
		private LoadPoint mPendingPoint;
		/// <summary>
		/// Начало непрерывной готовности задатчика давления.
		/// </summary>
		private DateTime mTimeStartReady;
		#region Control stuff

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private DataGridView dgvPresets1;
		private DataGridView dgvPresets2;
		private Label lState1;
		private Label lState2;
		private Timer timerUpdate;
		private SplitContainer splitContainer1;
		private Label lLastCheckSave;

		public ElectricContactsControl(PressureRelay libObject)
		{
			InitializeComponent();

			mLibObject = libObject;

			dgvPresets1.AutoGenerateColumns = false;
			dgvPresets1.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;
			dgvPresets2.AutoGenerateColumns = false;
			dgvPresets2.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;
			// Mono не может подобрать ширину колонок AllCells, пока есть строка для новой записи:
			// она включается после колонок и строк уставок (раньше Mono сделал бы её пустой строкой таблицы).
			dgvPresets1.AllowUserToAddRows = dgvPresets2.AllowUserToAddRows = false;

			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			column.DataPropertyName = "id";
			column.HeaderText = @"id";
			column.Name = column.DataPropertyName;
			column.ReadOnly = true;
			column.SortMode = DataGridViewColumnSortMode.NotSortable;

			dgvPresets1.Columns.Add((DataGridViewColumn)column.Clone());
			dgvPresets2.Columns.Add((DataGridViewColumn)column.Clone());

			column.DataPropertyName = "preset";
			column.HeaderText = @"Уставка";
			column.Name = column.DataPropertyName;
			column.ReadOnly = false;

			dgvPresets1.Columns.Add((DataGridViewColumn)column.Clone());
			dgvPresets2.Columns.Add((DataGridViewColumn)column.Clone());

			column.DataPropertyName = "pressureUp";
			column.HeaderText = @"Давление на прямом ходе";
			column.Name = column.DataPropertyName;

			dgvPresets1.Columns.Add((DataGridViewColumn)column.Clone());
			dgvPresets2.Columns.Add((DataGridViewColumn)column.Clone());

			column.DataPropertyName = "pressureDown";
			column.HeaderText = @"Давление на обратном ходе";
			column.Name = column.DataPropertyName;

			dgvPresets1.Columns.Add((DataGridViewColumn)column.Clone());
			dgvPresets2.Columns.Add((DataGridViewColumn)column.Clone());

			column.DataPropertyName = "errorUp";
			column.HeaderText = @"Погрешность на прямом ходе, %";
			column.Name = column.DataPropertyName;

			dgvPresets1.Columns.Add((DataGridViewColumn)column.Clone());
			dgvPresets2.Columns.Add((DataGridViewColumn)column.Clone());

			column.DataPropertyName = "errorDown";
			column.HeaderText = @"Погрешность на обратном ходе, %";
			column.Name = column.DataPropertyName;

			dgvPresets1.Columns.Add((DataGridViewColumn)column.Clone());
			dgvPresets2.Columns.Add((DataGridViewColumn)column.Clone());

			column.DataPropertyName = "variation";
			column.HeaderText = @"Вариация, %";
			column.Name = column.DataPropertyName;

			dgvPresets1.Columns.Add((DataGridViewColumn)column.Clone());
			dgvPresets2.Columns.Add((DataGridViewColumn)column.Clone());

			dgvPresets1.DataSource = mLibObject.TableContactPoints1;
			dgvPresets2.DataSource = mLibObject.TableContactPoints2;

			if (mLibObject.TableContactPoints1.Rows.Count == 0)
			{
				DataRow row = mLibObject.TableContactPoints1.NewRow();
				row["preset"] = mLibObject.Pmeas.LRV;
				mLibObject.TableContactPoints1.Rows.Add(row);
				row = mLibObject.TableContactPoints1.NewRow();
				row["preset"] = mLibObject.Pmeas.URV;
				mLibObject.TableContactPoints1.Rows.Add(row);
			}
			if (mLibObject.TableContactPoints2.Rows.Count == 0)
			{
				DataRow row = mLibObject.TableContactPoints2.NewRow();
				row["preset"] = mLibObject.Pmeas.LRV;
				mLibObject.TableContactPoints2.Rows.Add(row);
				row = mLibObject.TableContactPoints2.NewRow();
				row["preset"] = mLibObject.Pmeas.URV;
				mLibObject.TableContactPoints2.Rows.Add(row);
			}
			dgvPresets1.AllowUserToAddRows = dgvPresets2.AllowUserToAddRows = true;

			mChannel1 = -1;
			mChannel2 = -1;
			string body;
			if (!SerialPorts.ExtractSwitchAndChannel(mLibObject.ContactChannel1, out body, out mChannel1))
			{
				mChannel1 = -1;
			}
			if (!SerialPorts.ExtractSwitchAndChannel(mLibObject.ContactChannel2, out body, out mChannel2))
			{
				mChannel2 = -1;
			}

			mDirectionUp = false;

			timerUpdate.Start();
		}

		private void OnClick(object sender, EventArgs e)
		{
			try
			{
				if (sender == timerUpdate)
				{
					if (mLibObject.CheckStateData.ContactTester != null)
					{
						bool value1 = false;
						bool value2 = false;

						if ((mChannel1 > 0) || (mChannel2 > 0))
						{
							if (mChannel1 > 0)
							{
								value1 = mLibObject.CheckStateData.ContactTester.GetState(mChannel1);
							}

							if (mChannel2 > 0)
							{
								value2 = mLibObject.CheckStateData.ContactTester.GetState(mChannel2);
							}
						}

						if (value1)
						{
							lState1.Text = @"Состояние: Включено";
							lState1.BackColor = Color.Green;
						}
						else
						{
							lState1.Text = @"Состояние: Выключено";
							lState1.BackColor = Color.Transparent;
						}

						if (value2)
						{
							lState2.Text = @"Состояние: Включено";
							lState2.BackColor = Color.Green;
						}
						else
						{
							lState2.Text = @"Состояние: Выключено";
							lState2.BackColor = Color.Transparent;
						}

						Variable paramPressure = mLibObject.StoredPressure;

						if (value1 != mState1)
						{
							ObjectsContainer.Instance.GetByName(mLibObject.CheckData.SecondaryDevices.PressureControllerName);
							if (dgvPresets1.CurrentRow != null)
							{
								if (mLibObject.CheckStateData.InputSignalController.Enum != null)
								{
									mDirectionUp = !mLibObject.CheckStateData.InputSignalController.Enum.ReverseMode;
								}
								DataRow row = (dgvPresets1.CurrentRow.DataBoundItem as DataRowView).Row;
								if (mDirectionUp)
								{
									row["pressureUp"] = Math.Round(paramPressure.SubValues["Value"].Value, 3);
									row["errorUp"] = Math.Round(MathPressureRelay.ContactsError(Convert.ToDouble(row["preset"]), paramPressure.SubValues["Value"].Value, mLibObject.CheckData.CommonInfo.URV, mLibObject.CheckData.CommonInfo.LRV), 3);
								}
								else
								{
									row["pressureDown"] = Math.Round(paramPressure.SubValues["Value"].Value, 3);
									row["errorDown"] = Math.Round(MathPressureRelay.ContactsError(Convert.ToDouble(row["preset"]), paramPressure.SubValues["Value"].Value, mLibObject.CheckData.CommonInfo.URV, mLibObject.CheckData.CommonInfo.LRV), 3);
								}

								row["variation"] = 0;
								if (row["pressureUp"] is double && row["pressureDown"] is double)
								{
									row["variation"] = Math.Round(MathPressureRelay.ContactsVariation(Convert.ToDouble(row["pressureUp"]), Convert.ToDouble(row["pressureDown"]), mLibObject.CheckData.CommonInfo.URV, mLibObject.CheckData.CommonInfo.LRV), 3);
								}

								mDataChanged = true;
							}

							mState1 = value1;
						}

						if (value2 != mState2)
						{
							if (mLibObject.CheckStateData.InputSignalController.Enum != null)
							{
								mDirectionUp = !mLibObject.CheckStateData.InputSignalController.Enum.ReverseMode;
							}
							if (dgvPresets2.CurrentRow != null)
							{
								DataRow row = (dgvPresets2.CurrentRow.DataBoundItem as DataRowView).Row;
								if (mDirectionUp)
								{
									row["pressureUp"] = Math.Round(paramPressure.SubValues["Value"].Value, 3);
									row["errorUp"] = Math.Round(MathPressureRelay.ContactsError(Convert.ToDouble(row["preset"]), paramPressure.SubValues["Value"].Value, mLibObject.CheckData.CommonInfo.URV, mLibObject.CheckData.CommonInfo.LRV), 3);
								}
								else
								{
									row["pressureDown"] = Math.Round(paramPressure.SubValues["Value"].Value, 3);
									row["errorDown"] = Math.Round(MathPressureRelay.ContactsError(Convert.ToDouble(row["preset"]), paramPressure.SubValues["Value"].Value, mLibObject.CheckData.CommonInfo.URV, mLibObject.CheckData.CommonInfo.LRV), 3);
								}
								if (row["pressureUp"] is double && row["pressureDown"] is double)
								{
									row["variation"] = Math.Round(MathPressureRelay.ContactsVariation(Convert.ToDouble(row["pressureUp"]), Convert.ToDouble(row["pressureDown"]), mLibObject.CheckData.CommonInfo.URV, mLibObject.CheckData.CommonInfo.LRV), 3);
								}

								mDataChanged = true;
							}
							mState2 = value2;
						}

						if (mDataChanged)
						{
							DataRow[] rows = mLibObject.TableContactPoints1.Select("(errorUp is null) or (errorDown is null)");
							if (rows.Length == 0)
							{
								rows = mLibObject.TableContactPoints2.Select("(errorUp is null) or (errorDown is null)");
								if (rows.Length == 0)
								{
									mLibObject.CheckStateData.InputSignalController.Abort();
									mLibObject.SaveCheck();
								}
							}
							mDataChanged = false;
						}
					}

					// Точка фиксируется, когда задатчик готов дольше ReadyDelay: контакты,
					// сработавшие на пути к ней, уже записаны в таблицы.
					if (!mLibObject.CheckStateData.InputSignalController.Ready)
					{
						mTimeStartReady = DateTime.Now;
					}
					if (mPendingPoint != null && mLibObject.State == CurrentCheckState.ReadData && mLibObject.CheckStateData.InputSignalController.Ready &&
						DateTime.Now - mTimeStartReady > TimeSpan.FromSeconds(mLibObject.CheckStateData.ReadyDelay))
					{
						LoadPoint point = mPendingPoint;
						mPendingPoint = null;
						bool completed = mLibObject.TableContactPoints1.Select("(errorUp is null) or (errorDown is null)").Length == 0 &&
							mLibObject.TableContactPoints2.Select("(errorUp is null) or (errorDown is null)").Length == 0;
						mLibObject.CallPointFixed(completed, point.Value, point.Units);
					}

					if (mLibObject.LastCheckSave > DateTime.MinValue)
					{
						lLastCheckSave.Text = string.Format("Последнее сохранение поверки: {0}", mLibObject.LastCheckSave);
					}
				}
			}
			catch (Exception ex)
			{
				EventLogger.Instance.Log(ex);
			}
		}

		/// <summary>
		/// Уведомление об начале прямого хода точки поверки. Необходимо для определения направления измерения в заданной точке поверки.
		/// </summary>
		public void PressureStartUp()
		{
			mDirectionUp = true;
			if (mChannel1 >= 0)
			{
				mState1 = mLibObject.CheckStateData.ContactTester.GetState(mChannel1);
			}
			if (mChannel2 >= 0)
			{
				mState2 = mLibObject.CheckStateData.ContactTester.GetState(mChannel2);
			}
		}
		/// <summary>
		/// Уведомление об начале обратного хода точки поверки. Необходимо для определения направления измерения в заданной точке поверки.
		/// </summary>
		public void PressureStartDown()
		{
			mDirectionUp = false;
			if (mChannel1 >= 0)
			{
				mState1 = mLibObject.CheckStateData.ContactTester.GetState(mChannel1);
			}
			if (mChannel2 >= 0)
			{
				mState2 = mLibObject.CheckStateData.ContactTester.GetState(mChannel2);
			}
		}

		/// <summary>
		/// Переход задатчика к точке поверки: в таблицах выбираются уставки, ближайшие к точке,
		/// направление хода берётся из признака реверса.
		/// </summary>
		internal void SetControlValue(LoadPoint point, bool reverse)
		{
			double value = UnitsConvertor.Convert(point, mLibObject.Pmeas.UsedUnits).Value;
			foreach (DataGridView dgv in new DataGridView[] { dgvPresets1, dgvPresets2 })
			{
				int index = -1;
				double min = double.MaxValue;
				foreach (DataGridViewRow row in dgv.Rows)
				{
					double preset;
					if (double.TryParse(Convert.ToString(row.Cells["preset"].Value), out preset) && Math.Abs(value - preset) < min)
					{
						min = Math.Abs(value - preset);
						index = row.Index;
					}
				}
				if (index >= 0)
				{
					dgv.CurrentCell = dgv[0, index];
				}
			}
			if (mLibObject.CheckStateData.ContactTester != null)
			{
				if (reverse)
				{
					PressureStartDown();
				}
				else
				{
					PressureStartUp();
				}
			}
			mTimeStartReady = DateTime.Now;
			mPendingPoint = point;
		}

		private void dgvPresets_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			DataGridView dgv = sender as DataGridView;
			if ((dgv != null) && (dgv.CurrentRow != null))
			{
				if (e.RowIndex == dgv.CurrentRow.Index)
				{
					e.CellStyle.BackColor = Color.Orange;
				}
			}
		}
		private void dgvPresets_SelectionChanged(object sender, EventArgs e)
		{
			DataGridView dgv = sender as DataGridView;
			if (dgv != null)
			{
				dgv.Invalidate();
			}
		}
		private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			MessageBox.Show(mLibObject.HostWindow.Win, e.Exception.Message, @"Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			this.groupBox1 = new GroupBox();
			this.dgvPresets1 = new DataGridView();
			this.lState1 = new Label();
			this.groupBox2 = new GroupBox();
			this.dgvPresets2 = new DataGridView();
			this.lState2 = new Label();
			this.splitContainer1 = new SplitContainer();
			this.timerUpdate = new Timer(this.components);
			this.lLastCheckSave = new Label();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)(this.dgvPresets1)).BeginInit();
			this.groupBox2.SuspendLayout();
			((ISupportInitialize)(this.dgvPresets2)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.dgvPresets1);
			this.groupBox1.Controls.Add(this.lState1);
			this.groupBox1.Dock = DockStyle.Fill;
			this.groupBox1.Location = new Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(625, 133);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = @"Уставка №1";
			// 
			// dgvPresets1
			// 
			dataGridViewCellStyle1.BackColor = Color.Beige;
			this.dgvPresets1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvPresets1.BackgroundColor = SystemColors.Window;
			this.dgvPresets1.BorderStyle = BorderStyle.None;
			this.dgvPresets1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvPresets1.Dock = DockStyle.Fill;
			this.dgvPresets1.Location = new Point(3, 29);
			this.dgvPresets1.Name = "dgvPresets1";
			this.dgvPresets1.Size = new Size(619, 101);
			this.dgvPresets1.TabIndex = 0;
			this.dgvPresets1.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvPresets_CellFormatting);
			this.dgvPresets1.DataError += new DataGridViewDataErrorEventHandler(this.OnDataError);
			this.dgvPresets1.SelectionChanged += new EventHandler(this.dgvPresets_SelectionChanged);
			// 
			// lState1
			// 
			this.lState1.AutoSize = true;
			this.lState1.Dock = DockStyle.Top;
			this.lState1.Location = new Point(3, 16);
			this.lState1.Name = "lState1";
			this.lState1.Size = new Size(70, 13);
			this.lState1.TabIndex = 1;
			this.lState1.Text = @"Состояние 1";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.dgvPresets2);
			this.groupBox2.Controls.Add(this.lState2);
			this.groupBox2.Dock = DockStyle.Fill;
			this.groupBox2.Location = new Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(625, 130);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = @"Уставка №2";
			// 
			// dgvPresets2
			// 
			dataGridViewCellStyle2.BackColor = Color.Beige;
			this.dgvPresets2.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
			this.dgvPresets2.BackgroundColor = SystemColors.Window;
			this.dgvPresets2.BorderStyle = BorderStyle.None;
			this.dgvPresets2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvPresets2.Dock = DockStyle.Fill;
			this.dgvPresets2.Location = new Point(3, 29);
			this.dgvPresets2.Name = "dgvPresets2";
			this.dgvPresets2.Size = new Size(619, 98);
			this.dgvPresets2.TabIndex = 0;
			this.dgvPresets2.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvPresets_CellFormatting);
			this.dgvPresets2.DataError += new DataGridViewDataErrorEventHandler(this.OnDataError);
			this.dgvPresets2.SelectionChanged += new EventHandler(this.dgvPresets_SelectionChanged);
			// 
			// lState2
			// 
			this.lState2.AutoSize = true;
			this.lState2.Dock = DockStyle.Top;
			this.lState2.Location = new Point(3, 16);
			this.lState2.Name = "lState2";
			this.lState2.Size = new Size(70, 13);
			this.lState2.TabIndex = 1;
			this.lState2.Text = @"Состояние 2";
			// 
			// splitContainer1
			// 
			this.splitContainer1.BackColor = Color.Transparent;
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.Location = new Point(0, 13);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
			this.splitContainer1.Size = new Size(625, 267);
			this.splitContainer1.SplitterDistance = 133;
			this.splitContainer1.TabIndex = 1;
			// 
			// timerUpdate
			// 
			this.timerUpdate.Tick += new EventHandler(this.OnClick);
			// 
			// lLastCheckSave
			// 
			this.lLastCheckSave.AutoSize = true;
			this.lLastCheckSave.Dock = DockStyle.Top;
			this.lLastCheckSave.Location = new Point(0, 0);
			this.lLastCheckSave.Name = "lLastCheckSave";
			this.lLastCheckSave.Size = new Size(340, 13);
			this.lLastCheckSave.TabIndex = 10;
			this.lLastCheckSave.Text = @"Проверка сохранится автоматически после заполнения таблицы";
			// 
			// ElectricContactsControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.lLastCheckSave);
			this.Name = "ElectricContactsControl";
			this.Size = new Size(625, 280);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)(this.dgvPresets1)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((ISupportInitialize)(this.dgvPresets2)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#endregion
	}
}
