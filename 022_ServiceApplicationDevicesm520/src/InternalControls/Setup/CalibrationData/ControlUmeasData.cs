/*
 * Edits the voltage-measurement calibration table of a device for one range and exchanges it with
 * the device through mLibObject.Driver. A DataSet table bound to the grid holds 35 rows: 11 points
 * for each of three temperature groups (0, 20 and 50), then a shift row and a scale row.
 * CoeffsToGui fills the table from mCalibrationData and GuiToCoeffs reads it back in the same row
 * order. Driver exchanges are queued through EnqueueAsyncMethod on a ThreadWorker, and grid or
 * label updates through EnqueueSyncMethod. The worker's idle method polls the current reading, and
 * the two subclasses pick the range.
 */
using System;
using System.Windows.Forms;
using System.Data;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.CalibrationData
{
	[System.ComponentModel.ToolboxItem(false)]
	public partial class ControlUmeasData : UserControl
	{
		private Selroren520 mLibObject;
		private DataSet mDataset;
		private ThreadWorker mWorker;
		private IUmeasCalibrationData mCalibrationData;
		/// <summary>
		/// Each request reads this field when its delegate runs, so the range a subclass assigns
		/// after the base constructor returns applies to later exchanges.
		/// </summary>
		protected UmeasRange mRange;

		public ControlUmeasData(Selroren520 libObject)
		{
			InitializeComponent();

			mLibObject = libObject;
			mRange = UmeasRange.Umeas5V;

			// The order matters: the table must exist before CoeffsToGui fills it, and mWorker
			// must exist before the last line queues work on it.
			CreateDataSet();
			InitInfoControls();
			CreateDataStructures();

			mWorker = new ThreadWorker();
			mWorker.IdleMethod = IdleReader;

			// Fills the grid with a default calibration so the table shows all 35 rows before
			// anything is read from the device.
			bDefaultCoeffs_Click(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called from Dispose in the designer part, so the worker is disposed before the child
		/// components.
		/// </summary>
		private void BeforeDisposing()
		{
			mWorker.Dispose();
		}

		private void CreateDataSet()
		{
			mDataset = new DataSet("data");
			// The temperature column is what GuiToCoeffs uses to pick each row's temperature
			// group, so the grid makes it read-only.
			DataTable tableCoeffs = mDataset.Tables.Add("coeffs");
			tableCoeffs.Columns.Add("value", typeof(float));
			tableCoeffs.Columns.Add("codeU", typeof(uint));
			tableCoeffs.Columns.Add("codeT", typeof(uint));
			tableCoeffs.Columns.Add("temperature", typeof(int));

			// With auto-generation off, the grid shows only the four columns declared below, each
			// bound by DataPropertyName to a column of the "coeffs" table.
			dgvCoeffs.AutoGenerateColumns = false;
			dgvCoeffs.Columns.Clear();
			dgvCoeffs.DataSource = mDataset;
			dgvCoeffs.DataMember = "coeffs";

			DataGridViewTextBoxColumn col;
			col = new DataGridViewTextBoxColumn();
			col.HeaderText = "Точка";
			col.DataPropertyName = "value";
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			col.Name = "value";
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dgvCoeffs.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.HeaderText = "Код напряжения";
			col.DataPropertyName = "codeU";
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			col.Name = "codeU";
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dgvCoeffs.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.HeaderText = "Код температуры";
			col.DataPropertyName = "codeT";
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			col.Name = "codeT";
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dgvCoeffs.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.HeaderText = "Температура";
			col.DataPropertyName = "temperature";
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			col.Name = "temperature";
			col.ReadOnly = true;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dgvCoeffs.Columns.Add(col);
		}

		private void InitInfoControls()
		{
		}

		private void CreateDataStructures()
		{
			mCalibrationData = new IUmeasCalibrationData();
		}

		private void DefaultCoeffs()
		{
			mCalibrationData = new IUmeasCalibrationData();
		}

		/// <summary>
		/// Rebuilds the table in a fixed layout: rows 0–10 are Low (temperature 0), rows 11–21
		/// Middle (20), rows 22–32 High (50), row 33 Shift and row 34 Scale. Any exception is
		/// logged, which can leave the table only partly filled.
		/// </summary>
		private void CoeffsToGui()
		{
			try
			{
				mDataset.Tables["coeffs"].Rows.Clear();
				for (int i = 0; i < 11; i++)
				{
					DataRow dr = mDataset.Tables["coeffs"].NewRow();
					dr["value"] = mCalibrationData.GetValue(IUmeasCalibrationData.TemperatureRange.Low, i);
					dr["codeU"] = mCalibrationData.GetCodePrimary(IUmeasCalibrationData.TemperatureRange.Low, i);
					dr["codeT"] = mCalibrationData.GetCodeSecondary(IUmeasCalibrationData.TemperatureRange.Low, i);
					dr["temperature"] = 0;
					mDataset.Tables["coeffs"].Rows.Add(dr);
				}
				for (int i = 0; i < 11; i++)
				{
					DataRow dr = mDataset.Tables["coeffs"].NewRow();
					dr["value"] = mCalibrationData.GetValue(IUmeasCalibrationData.TemperatureRange.Middle, i);
					dr["codeU"] = mCalibrationData.GetCodePrimary(IUmeasCalibrationData.TemperatureRange.Middle, i);
					dr["codeT"] = mCalibrationData.GetCodeSecondary(IUmeasCalibrationData.TemperatureRange.Middle, i);
					dr["temperature"] = 20;
					mDataset.Tables["coeffs"].Rows.Add(dr);
				}
				for (int i = 0; i < 11; i++)
				{
					DataRow dr = mDataset.Tables["coeffs"].NewRow();
					dr["value"] = mCalibrationData.GetValue(IUmeasCalibrationData.TemperatureRange.High, i);
					dr["codeU"] = mCalibrationData.GetCodePrimary(IUmeasCalibrationData.TemperatureRange.High, i);
					dr["codeT"] = mCalibrationData.GetCodeSecondary(IUmeasCalibrationData.TemperatureRange.High, i);
					dr["temperature"] = 50;
					mDataset.Tables["coeffs"].Rows.Add(dr);
				}
				{
					DataRow dr = mDataset.Tables["coeffs"].NewRow();
					dr["value"] = mCalibrationData.Shift;
					mDataset.Tables["coeffs"].Rows.Add(dr);
				}
				{
					DataRow dr = mDataset.Tables["coeffs"].NewRow();
					dr["value"] = mCalibrationData.Scale;
					mDataset.Tables["coeffs"].Rows.Add(dr);
				}
			}
			catch (Exception exc)
			{
				EventLogger.Instance.Log(exc);
			}
		}

		private void GuiToCoeffs()
		{
			// Reads back the 33 point rows in the same order CoeffsToGui wrote them. Convert
			// throws on an empty cell; the write click catches it.
			for (int i = 0; i < 11 * 3; i++)
			{
				DataRow dr = mDataset.Tables["coeffs"].Rows[i];
				float fv = Convert.ToSingle(dr["value"]);
				uint uiCodeU = Convert.ToUInt32(dr["codeU"]);
				uint uiCodeT = Convert.ToUInt32(dr["codeT"]);
				int iTemperature = Convert.ToInt32(dr["temperature"]);

				// Any temperature other than 20 or 50 falls to Low. For row 15, temperature 20
				// selects Middle and the point index is 15 % 11 = 4.
				IUmeasCalibrationData.TemperatureRange tr = IUmeasCalibrationData.TemperatureRange.Low;
				if (iTemperature == 20)
					tr = IUmeasCalibrationData.TemperatureRange.Middle;
				else if (iTemperature == 50)
					tr = IUmeasCalibrationData.TemperatureRange.High;

				mCalibrationData.SetValue(tr, i % 11, fv);
				mCalibrationData.SetCodePrimary(tr, i % 11, uiCodeU);
				mCalibrationData.SetCodeSecondary(tr, i % 11, uiCodeT);
			}

			// Shift and scale are read from the fixed positions 33 and 34 that CoeffsToGui used.
			DataRow t1 = mDataset.Tables["coeffs"].Rows[33];
			float sh = Convert.ToSingle(t1["value"]);
			mCalibrationData.Shift = sh;
			DataRow t2 = mDataset.Tables["coeffs"].Rows[34];
			float sc = Convert.ToSingle(t2["value"]);
			mCalibrationData.Scale = sc;
		}

		/// <summary>
		/// Replaces the calibration with a fresh default instance, then redraws the grid from it.
		/// </summary>
		private void bDefaultCoeffs_Click(object sender, EventArgs e)
		{
			mWorker.EnqueueSyncMethod(
				delegate
				{
					DefaultCoeffs();
					CoeffsToGui();
				});
		}

		private void bReadCoeffs_Click(object sender, EventArgs e)
		{
			// Shows step 1 of 2, requests this range's coefficients and casts the reply. Only when
			// the `if (answer)` test passes is mCalibrationData replaced and the grid redrawn in a
			// sync method.
			mWorker.EnqueueAsyncMethod(
				delegate
				{
					Statuses.Instance.Show(1, 2, "Чтение данных...", mLibObject.StatusId);
					Driver520UMeasAnswerGetCoeffs answer = mLibObject.Driver.Exchange(new Driver520UMeasRequestGetCoeffs(mRange)) as Driver520UMeasAnswerGetCoeffs;
					if (answer)
					{
						Statuses.Instance.Show(2, 2, "Чтение данных завершено", mLibObject.StatusId);

						mCalibrationData = answer.CalibrationData;
						mWorker.EnqueueSyncMethod(
							delegate
							{
								CoeffsToGui();
							});
					}
				}
			);
		}

		/// <summary>
		/// The grid is parsed before anything is queued. If a cell fails to convert, the error is
		/// logged and no write request is sent.
		/// </summary>
		private void bWriteCoeffs_Click(object sender, EventArgs e)
		{
			try
			{
				GuiToCoeffs();
			}
			catch (Exception exc)
			{
				EventLogger.Instance.Log(exc);
				return;
			}
			// After the write request, a sync method shows completion and runs the read handler,
			// so the grid is refilled from what the device returns.
			mWorker.EnqueueAsyncMethod(
				delegate
				{
					Statuses.Instance.Show(1, 2, "Запись данных...", mLibObject.StatusId);
					mLibObject.Driver.Exchange(new Driver520UMeasRequestSetCoeffs(mRange, mCalibrationData));
					mWorker.EnqueueSyncMethod(
						delegate
						{
							Statuses.Instance.Show(2, 2, "Запись данных завершена", mLibObject.StatusId);
							bReadCoeffs_Click(this, EventArgs.Empty);
						}
					);
				}
			);
		}

		/// <summary>
		/// The worker's idle method. Each call requests one measurement for mRange and, if the
		/// answer passes its test, shows it with four decimals; for example 1.23456 shows as
		/// "1.2346".
		/// </summary>
		private void IdleReader()
		{
			Driver520UMeasAnswerMeas answer = mLibObject.Driver.Exchange(new Driver520UMeasRequestMeas(mRange)) as Driver520UMeasAnswerMeas;
			if (answer)
			{
				float value = answer.Value;
				mWorker.EnqueueSyncMethod(
					delegate
					{
						labelValue.Text = string.Format("{0:F4}", value);
					}
				);
			}
		}

		private void buttonSetZero_Click(object sender, EventArgs e)
		{
			// The spinner value is converted on the calling thread, so the queued delegate sends
			// that captured number even if the spinner changes afterwards.
			float shift = Convert.ToSingle(numZero.Value);
			mWorker.EnqueueAsyncMethod(
				delegate
				{
					mLibObject.Driver.Exchange(new Driver520UMeasRequestSetCoeffShift(mRange, shift));
				}
			);
		}

		private void buttonSetScale_Click(object sender, EventArgs e)
		{
			float scale = Convert.ToSingle(numScale.Value);
			mWorker.EnqueueAsyncMethod(
				delegate
				{
					mLibObject.Driver.Exchange(new Driver520UMeasRequestSetCoeffScale(mRange, scale));
				}
			);
		}
	}

	/// <summary>
	/// Sets the 5 V range after the base constructor and takes its caption from its own descriptor.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class ControlUmeasData5 : ControlUmeasData
	{
		public ControlUmeasData5(Selroren520 libObject)
			: base(libObject)
		{
			mRange = UmeasRange.Umeas5V;
			Text = GetDescriptor().Name;
		}
		/// <summary>
		/// A static method, so the mode can be listed with its name, icon and control type without
		/// creating the control.
		/// </summary>
		public static ModeDescriptor GetDescriptor()
		{
			ModeDescriptor descriptor = new ModeDescriptor("Umeas 5", "", Resources.icon_default, typeof(ControlUmeasData5));
			return descriptor;
		}
	}

	/// <summary>
	/// Same as the 5 V variant, but sets the 50 V range.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class ControlUmeasData50 : ControlUmeasData
	{
		public ControlUmeasData50(Selroren520 libObject)
			: base(libObject)
		{
			mRange = UmeasRange.Umeas50V;
			Text = GetDescriptor().Name;
		}
		public static ModeDescriptor GetDescriptor()
		{
			ModeDescriptor descriptor = new ModeDescriptor("Umeas 50", "", Resources.icon_default, typeof(ControlUmeasData50));
			return descriptor;
		}
	}
}
