/*
 * A user control that edits an ArchiveDeviceInfo. SetValue copies the record's fields into the
 * controls, and GetValue writes the controls back into the same record. Every designer control
 * sends its change events to OnValueChanged, but only a device-type change does anything: it
 * enables the Transducer or Manometer group box and raises DeviceTypeChange. A DataTable bound to
 * the grid holds the reference points, and the grid offers a new row only while the table has
 * fewer than nine rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
	[ToolboxItem(false)]
	public partial class DeviceInfoEditor : UserControl
	{
		/// <summary>
		/// Holds the record last given to SetValue. GetValue changes and returns this same
		/// instance, and creates a new one only if SetValue was never called.
		/// </summary>
		private ArchiveDeviceInfo mInfo;
		/// <summary>
		/// Its single float column "value" matches columnValue's DataPropertyName, so the grid
		/// shows and edits this table directly.
		/// </summary>
		private DataTable mTablePoints;
		private DataTable mTableIntervals;

		public DeviceInfoEditor()
		{
			InitializeComponent();

			cbDeviceType.Items.Add(ArchiveDeviceType.None);
			cbDeviceType.Items.Add(ArchiveDeviceType.Transducer);
			cbDeviceType.Items.Add(ArchiveDeviceType.Manometer);
			cbDeviceType.Items.Add(ArchiveDeviceType.Relay);
			// Selecting index 0 already runs OnValueChanged, so both group boxes start disabled
			// for the None type.
			cbDeviceType.SelectedIndex = 0;

			cbUnits.Items.Add(Units520.Celsius);
			cbUnits.Items.Add(Units520.Fahrenheit);
			cbUnits.Items.Add(Units520.Kelvin);
			cbUnits.Items.Add(Units520.megapascals);
			cbUnits.Items.Add(Units520.kilopascals);
			cbUnits.Items.Add(Units520.bars);
			cbUnits.Items.Add(Units520.kgf_per_sq_cm);
			cbUnits.Items.Add(Units520.pascals);
			cbUnits.Items.Add(Units520.mmHg_on_0C);
			cbUnits.Items.Add(Units520.mmH2O_on_4C);
		    cbUnits.SelectedItem = Units520.Celsius;


            cbOutputType.Items.Add(ArchiveDeviceOutputType.None);
            cbOutputType.Items.Add(ArchiveDeviceOutputType.Hart);
            cbOutputType.Items.Add(ArchiveDeviceOutputType.Voltage);
            cbOutputType.Items.Add(ArchiveDeviceOutputType.Pressure);
            cbOutputType.Items.Add(ArchiveDeviceOutputType.Current);
		    cbOutputType.SelectedIndex = 0;

			mTablePoints = new DataTable("points");
			mTablePoints.Columns.Add("value", typeof (float));
			dgvPoints.DataSource = mTablePoints;

			// Both events share one handler, so the add-row limit is recomputed after rows are
			// added, edited or deleted.
			mTablePoints.RowChanged += mTablePoints_RowChanged;
			mTablePoints.RowDeleted += mTablePoints_RowChanged;


			// With ValueMember set to "years", SelectedValue is a double; for example, picking "6
			// месяцев" yields 0.5.
			mTableIntervals = new DataTable("intervals");
			mTableIntervals.Columns.Add("years", typeof (double));
			mTableIntervals.Columns.Add("string", typeof (string));
			mTableIntervals.Rows.Add(0.5, "6 месяцев");
			mTableIntervals.Rows.Add(1.0, "1 год");
			mTableIntervals.Rows.Add(2.0, "2 года");
			mTableIntervals.Rows.Add(3.0, "3 года");
			mTableIntervals.Rows.Add(4.0, "4 года");
			mTableIntervals.Rows.Add(5.0, "5 лет");
			mTableIntervals.Rows.Add(6.0, "6 лет");
			mTableIntervals.Rows.Add(7.0, "7 лет");
			mTableIntervals.Rows.Add(8.0, "8 лет");
			mTableIntervals.Rows.Add(9.0, "9 лет");
			mTableIntervals.Rows.Add(10.0, "10 лет");
			cbCheckInterval.Items.Clear();
			cbCheckInterval.DataSource = mTableIntervals;
			cbCheckInterval.ValueMember = "years";
			cbCheckInterval.DisplayMember = "string";
			cbCheckInterval.SelectedIndex = 0;

		}

		void mTablePoints_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// With 8 rows the user can still add a ninth; after that the placeholder row
			// disappears until a row is deleted.
			dgvPoints.AllowUserToAddRows = (mTablePoints.Rows.Count < 9); 
		}

		public void SetValue(ArchiveDeviceInfo deviceInfo)
		{
			try
			{
				mInfo = deviceInfo;
				// This assignment fires OnValueChanged first, so the group boxes are enabled and
				// DeviceTypeChange is raised before the other fields are loaded.
				cbDeviceType.SelectedItem = deviceInfo.DeviceType;
				// For None only the type is applied. The other controls keep their previous
				// contents, and GetValue writes those back.
				if (deviceInfo.DeviceType != ArchiveDeviceType.None)
				{
					numLrv.AssignValue(deviceInfo.Lrv);
					numUrv.AssignValue(deviceInfo.Urv);
					// Unknown units fall back to kilopascals here, while GetValue falls back to
					// Celsius when nothing is selected.
					if (cbUnits.Items.Contains(deviceInfo.Units))
						cbUnits.SelectedItem = deviceInfo.Units;
					else
						cbUnits.SelectedItem = Units520.kilopascals;
					tbModel.Text = deviceInfo.Model;
					tbSerialNumber.Text = deviceInfo.SerialNumber;
					tbInventoryNumber.Text = deviceInfo.InventoryNumber;
					tbUsingPlace.Text = deviceInfo.UsingPlace;
					tbMedium.Text = deviceInfo.Medium;
					numError.AssignValue(deviceInfo.ErrorLimit);
					cbCheckInterval.SelectedValue = deviceInfo.CheckIntervalYears;

					numOutputLrv.AssignValue(deviceInfo.OutputLrv);
					numOutputUrv.AssignValue(deviceInfo.OutputUrv);
					if (cbOutputType.Items.Contains(deviceInfo.OutputType))
						cbOutputType.SelectedItem = deviceInfo.OutputType;
					else
						cbOutputType.SelectedItem = ArchiveDeviceOutputType.None;
					numPower.AssignValue(deviceInfo.Power);
					numResistance.AssignValue(deviceInfo.Resistance);

					numPoints.AssignValue(deviceInfo.Points);
					numStep.AssignValue(deviceInfo.Step);

					mTablePoints.Rows.Clear();
					// Each Rows.Add below fires RowChanged, which recomputes this flag from the
					// row count.
					dgvPoints.AllowUserToAddRows = true;
					for (int j = 0; j < deviceInfo.PointsCount; j++)
					{
						mTablePoints.Rows.Add(deviceInfo.PointsList[j]);
					}
				}
			}
			catch (Exception ee)
			{
				// Exceptions are logged and swallowed, so the controls may be left partly loaded.
				EventLogger.Instance.Log(ee);
			}
		}
		public ArchiveDeviceInfo GetValue()
		{
			if (mInfo == null)
				mInfo = new ArchiveDeviceInfo();

			mInfo.DeviceType = (ArchiveDeviceType)cbDeviceType.SelectedItem;
			mInfo.Lrv = Convert.ToSingle(numLrv.Value);
			mInfo.Urv = Convert.ToSingle(numUrv.Value);
		    if (cbUnits.SelectedIndex >= 0)
		        mInfo.Units = ((Units520) (cbUnits.SelectedItem));
		    else
		        mInfo.Units = Units520.Celsius;
			mInfo.Model = tbModel.Text;
			mInfo.SerialNumber = tbSerialNumber.Text;
			mInfo.InventoryNumber = tbInventoryNumber.Text;
			mInfo.UsingPlace = tbUsingPlace.Text;
			mInfo.Medium = tbMedium.Text;
			mInfo.ErrorLimit = Convert.ToSingle(numError.Value);
			// The interval's double "years" value is narrowed to float.
			mInfo.CheckIntervalYears = Convert.ToSingle(cbCheckInterval.SelectedValue);

			mInfo.OutputLrv = Convert.ToSingle(numOutputLrv.Value);
			mInfo.OutputUrv = Convert.ToSingle(numOutputUrv.Value);
			mInfo.OutputType = (ArchiveDeviceOutputType) cbOutputType.SelectedItem;
			mInfo.Power = Convert.ToSingle(numPower.Value);
			mInfo.Resistance = Convert.ToSingle(numResistance.Value);
			mInfo.Points = Convert.ToInt32(numPoints.Value);
			mInfo.Step = Convert.ToSingle(numStep.Value);
			// Only the first PointsCount entries of PointsList are overwritten; any later entries
			// keep their previous values.
			mInfo.PointsCount = Convert.ToInt32(mTablePoints.Rows.Count);
			for (int j = 0; j < mTablePoints.Rows.Count; j++)
			{
				mInfo.PointsList[j] = Convert.ToSingle(mTablePoints.Rows[j]["value"]);
			}
			return mInfo;
		}

		public event EventHandler<DeviceTypeChangeEventArgs> DeviceTypeChange;

		private void OnValueChanged(object sender, EventArgs e)
		{
			// Edits to other controls are not handled here; GetValue reads them when it is called.
			if (sender == cbDeviceType)
			{
				ArchiveDeviceType newType = (ArchiveDeviceType)cbDeviceType.SelectedItem;
				// For None and Relay both group boxes end up disabled.
				gbManometer.Enabled = (newType == ArchiveDeviceType.Manometer);
				gbTransducer.Enabled = (newType == ArchiveDeviceType.Transducer);
				if(DeviceTypeChange != null)
					DeviceTypeChange(this, new DeviceTypeChangeEventArgs(newType));
			}
		}


	}
}
