/*
 * Lets the user verify a pressure module against a reference. A MonitorWorker polls the device for
 * pressure, and a 200 ms UI timer converts the latest reading into the chosen units, shows it and
 * appends it to the chart. bFixPressure logs a row with the reference point, the reading and the
 * error into a DataTable bound to the grid. The worker and the UI share state through fields:
 * DoWork writes mMonitorReadedValue, which the timer and buttons read, and the zero buttons set
 * mZeroValue plus a flag that DoWork consumes and clears. Settings are read from and written back
 * to SavedContainer<Options>.Instance.Verify. The log can be saved to and loaded from XML, and
 * with exactly nine rows it becomes an XML document that an XSLT resource turns into an RTF
 * report.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m518module.Classes;
using ServiceApplication.Devices.m518module.Classes.Options;
using Options = ServiceApplication.Devices.m518module.Classes.Options.Options;
using ServiceApplication.Devices.m518module.Driver;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.InternalControls.Verify
{
	[ToolboxItem( false )]
	public partial class ControlVerify : UserControl
	{
		/// <summary>
		/// Module object used for all device access: connection, driver exchanges, subranges,
		/// zeroing and module info.
		/// </summary>
		private Selroren518Module mLibObject;
		
		#region ' Fields '

		/// <summary>
		/// Requests set by the zero buttons on the UI side; DoWork carries them out on its next
		/// pass and clears both flags.
		/// </summary>
		private bool mSetZero;
		private bool mSetZeroAll;
		/// <summary>
		/// Last pressure read by DoWork, in mMonitorReadedUnits (kilopascals); the timer and
		/// bFixPressure convert it before use.
		/// </summary>
		private double mMonitorReadedValue;
		/// <summary>
		/// Bounds of the subrange captured when monitoring started, as stored in Subranges; they
		/// stay 0 until the first start and feed the error span and the report.
		/// </summary>
		private double mRangeUrv;
		private double mRangeLrv;
		/// <summary>
		/// Reference pressure entered for zeroing, already converted back to mMonitorReadedUnits.
		/// </summary>
		private double mZeroValue;
		/// <summary>
		/// Subrange index captured at start; Started and the zero-all pass both select this range.
		/// </summary>
		private int mRangeIndex;
		private HartUnits mMonitorReadedUnits;
		/// <summary>
		/// Units picked in the combo box at start; displayed, charted and logged values use them.
		/// </summary>
		private HartUnits mMonitorWantedUnits;
		private MChart2.ChartSerie mSerieMon;
		private MonitorWorker mMonitor;
		/// <summary>
		/// Log of fixed points; its column names are relied on by the grid bindings, the chart
		/// rebuild on load and the report.
		/// </summary>
		private DataTable mMonitoringTable;
		
		#endregion


		public ControlVerify( Selroren518Module libObject )
		{
			InitializeComponent();
			mLibObject = libObject;

			#region ' Графики '

			// The 30 s limit set here is replaced further down by the saved display interval.
			mSerieMon = new MChart2.ChartSerie( System.Drawing.Color.Blue, 1, TimeSpan.FromSeconds( 30 ) );
			mChartMon.AddSerie( mSerieMon );
			mChartMon.AxisTypeX = MChart2.AxisValueType.DateTime;

			#endregion

			#region ' Таблицы '

			// Row layout written by bFixPressure: time, temperature, range span (URV minus LRV),
			// reference point, reading and error in percent of span.
			mMonitoringTable = new DataTable( "tableMonitoringLog" );
			mMonitoringTable.Columns.Add( "timepoint", typeof (DateTime) );
			mMonitoringTable.Columns.Add( "temperature", typeof (double) );
			mMonitoringTable.Columns.Add( "range", typeof (double) );
			mMonitoringTable.Columns.Add( "point", typeof (double) );
			mMonitoringTable.Columns.Add( "value", typeof (double) );
			mMonitoringTable.Columns.Add( "basicError", typeof (double) );

			this.SuspendLayout();
			// Columns are added by hand so order and headers stay fixed; each grid column's Name
			// equals its data column name, which ControlVerify_Load uses to find them.
			dgvMonitoringLog.AutoGenerateColumns = false;
			dgvMonitoringLog.DataSource = mMonitoringTable;

			DataGridViewTextBoxColumn newCell = new DataGridViewTextBoxColumn();
			newCell.DataPropertyName = "timepoint";
			newCell.HeaderText = "Время";
			newCell.Name = newCell.DataPropertyName;
			newCell.ValueType = typeof (DateTime);
			newCell.DefaultCellStyle.Format = "yyyy.MM.dd HH:mm:ss";
			dgvMonitoringLog.Columns.Add( newCell );

			newCell = new DataGridViewTextBoxColumn();
			newCell.DataPropertyName = "temperature";
			newCell.HeaderText = "Температура";
			newCell.Name = newCell.DataPropertyName;
			newCell.ValueType = typeof (double);
			dgvMonitoringLog.Columns.Add( newCell );

			newCell = new DataGridViewTextBoxColumn();
			newCell.DataPropertyName = "range";
			newCell.HeaderText = "Диапазон";
			newCell.Name = newCell.DataPropertyName;
			newCell.ValueType = typeof (double);
			dgvMonitoringLog.Columns.Add( newCell );

			newCell = new DataGridViewTextBoxColumn();
			newCell.DataPropertyName = "point";
			newCell.HeaderText = "Задаваемое значение";
			newCell.Name = newCell.DataPropertyName;
			newCell.ValueType = typeof (double);
			dgvMonitoringLog.Columns.Add( newCell );

			newCell = new DataGridViewTextBoxColumn();
			newCell.DataPropertyName = "value";
			newCell.HeaderText = "Зафиксированные измерения";
			newCell.Name = newCell.DataPropertyName;
			newCell.ValueType = typeof (double);
			dgvMonitoringLog.Columns.Add( newCell );

			newCell = new DataGridViewTextBoxColumn();
			newCell.DataPropertyName = "basicError";
			newCell.HeaderText = "Основная погрешность";
			newCell.Name = newCell.DataPropertyName;
			newCell.ValueType = typeof (string);
			dgvMonitoringLog.Columns.Add( newCell );

			this.ResumeLayout();

			#endregion 

			// Assigning saved values to the numeric boxes fires OnSetupChanged whenever a value
			// differs from the designer default, which writes the same value back to the options.
			mSerieMon.LimitTime = TimeSpan.FromSeconds( SavedContainer<Options>.Instance.Verify.TimeDisplay );
			numMonitoringTimeDisplay.Value = SavedContainer<Options>.Instance.Verify.TimeDisplay;
			numDigits.Value = SavedContainer<Options>.Instance.Verify.DecimalDigits;
			// The reference point input shows as many decimals as the saved rounding setting.
			numFixPoint.DecimalPlaces = SavedContainer<Options>.Instance.Verify.DecimalDigits;
			

			numTemperature.Value = Convert.ToDecimal( SavedContainer<Options>.Instance.Verify.Temperature );
			// The saved damping is applied to the device variable at once, not only when
			// monitoring starts.
			mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.Verify.Damping;
			numDamping.Value = SavedContainer<Options>.Instance.Verify.Damping;

			mMonitorWantedUnits = HartUnits.kilopascals;
			mMonitorReadedUnits = HartUnits.kilopascals;

			// The Sync handlers only touch controls; Started connects and selects the range;
			// DoWork talks to the device on each pass.
			mMonitor = new MonitorWorker();
			mMonitor.StoppedSync += new EventHandler( mMonitor_StoppedSync );
			mMonitor.Stopped += new EventHandler( mMonitor_Stopped );
			mMonitor.DoWork += new EventHandler( mMonitor_DoWork );
			mMonitor.Started += new EventHandler( mMonitor_Started );
			mMonitor.StartedSync += new EventHandler( mMonitor_StartedSync );
			// Must run before the first start, because StartedSync reads the selected subrange and
			// unit from these combo boxes.
			SelectMode();
			// The timer runs for the control's whole life but acts only while the worker is in Run
			// state.
			timerMonitor.Start();
		}

		private void BeforeDisposing()
		{
			// Called from Dispose before the components are released, so the worker goes away with
			// the control.
			mMonitor.Dispose();
		}

		void mMonitor_StartedSync( object sender, EventArgs e )
		{
			// Loading a file sets RegulateCount to false; each new start sets it back to true.
			mSerieMon.RegulateCount = true;

			// Raw readings are always taken as kilopascals; only the wanted units come from the
			// combo box.
			mMonitorReadedUnits = HartUnits.kilopascals;
			mMonitorWantedUnits = (HartUnits) cbMonitoringMeasPUnits.SelectedItem;
			mRangeIndex = cbSubrange.SelectedIndex;
			mRangeUrv = mLibObject.Subranges[mRangeIndex].PressureHigh;
			mRangeLrv = mLibObject.Subranges[mRangeIndex].PressureLow;
			// Range and units are locked while running, since the captured fields would no longer
			// match the combo boxes.
			cbSubrange.Enabled = false;
			cbMonitoringMeasPUnits.Enabled = false;
			bFixPressure.Enabled = true;
			bZero.Enabled = true;
			// Zero all is offered only when the device type is not NotDeformational; Started skips
			// the range switch for that same type.
			if ((Classes.DeviceType)mLibObject.Memory.ModuleInfo.DeviceType != Classes.DeviceType.NotDeformational) {
				bZeroAll.Enabled = true;
			}

			bMonitoringStartStop.Text = "Остановить";
		}

		void mMonitor_Started( object sender, EventArgs e )
		{
			// Connects if needed; once connected, NotDeformational devices need no range switch
			// and others select mRangeIndex. If Connect fails, no status message is set.
			bool result = true;
			if (mMonitorReadedUnits == HartUnits.None) {
				mMonitorReadedUnits = HartUnits.kilopascals;
			}
			if (!mLibObject.IsConnected) {
				result = mLibObject.Connect();
			}
			if (result) {
				if ((Classes.DeviceType)mLibObject.Memory.ModuleInfo.DeviceType == Classes.DeviceType.NotDeformational) {
					result = true;
				} else {
					result = mLibObject.SelectPressureRangeVirtual( mRangeIndex );
				}

				if (result) {
					Statuses.Instance.SetMessage( "Мониторинг включён", mLibObject.StatusId );
				} else {
					Statuses.Instance.SetMessage( "Не удалось установить диапазон, возможно нет связи с устройством.", mLibObject.StatusId );
				}
			}
		}

		/// <summary>
		/// One polling pass: read pressure into the module variable and mMonitorReadedValue, wait
		/// 50 ms, then carry out at most one pending zero request. Any exception is logged and ends
		/// the pass, leaving the flags as they were.
		/// </summary>
		void mMonitor_DoWork( object sender, EventArgs e )
		{
			try {
				Driver518AnswerGetPressure answer;
				// The as-cast gives null for any other answer type; the value is stored only when
				// answer tests true.
				answer = mLibObject.Driver.Exchange( new Driver518RequestGetPressure() ) as Driver518AnswerGetPressure;
				if (answer) {
					mLibObject.Vars.Pmeas.SubValues["Value"].Value = answer.Value;
					mMonitorReadedValue = mLibObject.Vars.Pmeas.SubValues["Value"].Value;
				}

				mLibObject.Sleep( 50 );

				// A single zero applies mZeroValue to the current range only; both flags are
				// cleared, so a zero-all requested at the same time is dropped.
				if (mSetZero) {
					Statuses.Instance.Show( 1, 2, "Обнуление...", mLibObject.StatusId );
					mLibObject.SetZero( mZeroValue );
					mLibObject.Sleep( 100 );
					Statuses.Instance.Show( 2, 2, "Обнуление завершено", mLibObject.StatusId );
					mSetZero = false;
					mSetZeroAll = false;
				} else if (mSetZeroAll) {
					Statuses.Instance.Show( 0, mLibObject.Memory.ModuleInfo.RangesCount + 3, "Обнуление...", mLibObject.StatusId );
					for (int i = 0; i < mLibObject.Memory.ModuleInfo.RangesCount; ++i) {
						Statuses.Instance.Show( 1 + i, mLibObject.Memory.ModuleInfo.RangesCount, string.Format( "Установка диапазона {0}...", i ), mLibObject.StatusId );
						mLibObject.SelectPressureRange( i );
						mLibObject.Sleep( 1000 );

						Statuses.Instance.Show( i, mLibObject.Memory.ModuleInfo.RangesCount, string.Format( "Измерение..." ), mLibObject.StatusId );
						for (int j = 0; j < 10; ++j) {
							answer = mLibObject.Driver.Exchange( new Driver518RequestGetPressure() ) as Driver518AnswerGetPressure;
							if (answer) {
								mLibObject.Vars.Pmeas.SubValues["Value"].Value = answer.Value;
								mMonitorReadedValue = mLibObject.Vars.Pmeas.SubValues["Value"].Value;
							}
						}

						mLibObject.SetZero( mZeroValue );
						mLibObject.Sleep( 100 );
					}

					Statuses.Instance.Show( 2 + mLibObject.Memory.ModuleInfo.RangesCount, mLibObject.Memory.ModuleInfo.RangesCount + 3, "Возврат на прежний диапазон...", mLibObject.StatusId );
					// Returns to the range captured at start so monitoring continues on it.
					mLibObject.SelectPressureRangeVirtual( mRangeIndex );
					mLibObject.Sleep( 1000 );

					Statuses.Instance.Show( 2, 2, "Обнуление завершено", mLibObject.StatusId );
					mSetZero = false;
					mSetZeroAll = false;
				}

			} catch (Exception ex) {
				EventLogger.Instance.Log( ex );
			}
		}

		void mMonitor_Stopped( object sender, EventArgs e )
		{
			Statuses.Instance.SetMessage( "Мониторинг остановлен", mLibObject.StatusId );
		}

		void mMonitor_StoppedSync( object sender, EventArgs e )
		{
			// Reverses the locks that StartedSync applied.
			cbSubrange.Enabled = true;
			cbMonitoringMeasPUnits.Enabled = true;
			bFixPressure.Enabled = false;
			bZero.Enabled = false;
			bZeroAll.Enabled = false;

			bMonitoringStartStop.Text = "Запустить";
		}


		private void OnMonitorStartStopClick( object sender, EventArgs e )
		{
			// State is read again after Stop, so a new run starts only if the worker is already
			// Idle by the second check.
			if (mMonitor.State != MonitorWorker.States.Idle) {
				mMonitor.Stop();
			}
			if (mMonitor.State == MonitorWorker.States.Idle) {
				// Old points are cleared so the chart and the zero-button average cover only the
				// new run.
				mSerieMon.Clear();
				mMonitor.Start();
			}
		}

		private void SelectMode()
		{
			// Labels are rounded to the saved digits and always show kilopascals; list order
			// matches Subranges, so SelectedIndex serves as the subrange index.
			cbSubrange.Items.Clear();
			foreach (Subrange518 range in mLibObject.Subranges) {
				cbSubrange.Items.Add( string.Format( "{0}...{1} {2}",
														Math.Round( range.PressureLow, SavedContainer<Options>.Instance.Verify.DecimalDigits ),
														Math.Round( range.PressureHigh, SavedContainer<Options>.Instance.Verify.DecimalDigits ),
														GlobalEnumConverter.Conv( typeof (HartUnits) ).ConvertToString( HartUnits.kilopascals ) ) );
			}
			if (cbSubrange.Items.Count > 0) {
				cbSubrange.SelectedIndex = 0;
			}

			cbMonitoringMeasPUnits.Items.Clear();
			// Unit list comes from the converter's pressure units; the module's own unit is
			// preselected when the list holds it, else the first entry.
			foreach (HartUnits unit in UnitsConvertor.GetUnits( Variable.PressureId )) {
				cbMonitoringMeasPUnits.Items.Add( unit );
			}
			if (cbMonitoringMeasPUnits.Items.Count > 0) {
				if (cbMonitoringMeasPUnits.Items.Contains( Selroren518Module.Units518ToHart( mLibObject.Memory.ModuleInfo.ModuleUnits ) )) {
					cbMonitoringMeasPUnits.SelectedItem = Selroren518Module.Units518ToHart( mLibObject.Memory.ModuleInfo.ModuleUnits );
				} else {
					cbMonitoringMeasPUnits.SelectedIndex = 0;
				}
			}
		}


		/// <summary>
		/// One handler for all numeric settings: each change is stored in the options at once and,
		/// where needed, applied to the chart window, the point decimals or the device damping.
		/// Temperature is only stored, and bFixPressure reads it back from the options.
		/// </summary>
		private void OnSetupChanged( object sender, EventArgs e )
		{
			if (sender == numMonitoringTimeDisplay) {
				SavedContainer<Options>.Instance.Verify.TimeDisplay = Convert.ToInt32( numMonitoringTimeDisplay.Value );
				mSerieMon.LimitTime = TimeSpan.FromSeconds( SavedContainer<Options>.Instance.Verify.TimeDisplay );
			}
			if (sender == numDigits) {
				SavedContainer<Options>.Instance.Verify.DecimalDigits = Convert.ToInt32( numDigits.Value );
				numFixPoint.DecimalPlaces = SavedContainer<Options>.Instance.Verify.DecimalDigits;
			}
			if (sender == numTemperature) {
				SavedContainer<Options>.Instance.Verify.Temperature = Convert.ToDouble( numTemperature.Value );
			}
			if (sender == numDamping) {
				SavedContainer<Options>.Instance.Verify.Damping = Convert.ToInt32( numDamping.Value );
				mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.Verify.Damping;
			}
		}


		private void bMonLogClear_Click( object sender, EventArgs e )
		{
			// Only the log rows go; the chart keeps its points.
			mMonitoringTable.Rows.Clear();
		}

		private void OnClick( object sender, EventArgs e )
		{
			// Every value is rounded to the saved digits before the error is computed. With 3
			// digits, point 50.000, reading 50.120 and range 0...100 give span 100 and error
			// (50.12 − 50) × 100 / 100 = 0.12 %. A span of 0 yields infinity or NaN from the
			// double division.
			if (sender == bFixPressure) {
				// The reading is converted from kilopascals to the wanted units so it compares
				// with the entered point.
				double readedVal = UnitsConvertor.Convert( mMonitorReadedValue,
															mMonitorReadedUnits, mMonitorWantedUnits );
				double temp = Math.Round( SavedContainer<Options>.Instance.Verify.Temperature, SavedContainer<Options>.Instance.Verify.DecimalDigits );
				double point = Math.Round( Convert.ToDouble( numFixPoint.Value ), SavedContainer<Options>.Instance.Verify.DecimalDigits );
				double value = Math.Round( readedVal, SavedContainer<Options>.Instance.Verify.DecimalDigits );
				double rUrv = Math.Round( mRangeUrv, SavedContainer<Options>.Instance.Verify.DecimalDigits );
				double rLrv = Math.Round( mRangeLrv, SavedContainer<Options>.Instance.Verify.DecimalDigits );
				double rRange = rUrv - rLrv;
				double error = Math.Round( (value - point) * 100 / rRange, SavedContainer<Options>.Instance.Verify.DecimalDigits );
				mMonitoringTable.Rows.Add( DateTime.Now, temp, rRange, point, value, error );
			}

			if (sender == bZero) {
				// The average of the charted values, in wanted units, becomes the dialog's
				// default. With no points len is 0 and val ends as 0/0, that is NaN.
				int len = mSerieMon.Values.Count;
				double val = 0;
				for (int i = 0; i < len; ++i) {
					val += Convert.ToDouble( mSerieMon.Values[i].Y );
				}
				val /= len;

				using (FormQuery form = new FormQuery( "Обнуление", "Введите эталонное значение текущего давления", val, -100, 1000000 )) {
					if (form.ShowDialog() == DialogResult.OK) {
						// The entered reference is converted back to the device's units; DoWork
						// picks up the flag on its next pass.
						mZeroValue = UnitsConvertor.Convert( form.Value, mMonitorWantedUnits, mMonitorReadedUnits );
						mSetZero = true;
					}
				}
			}

			if (sender == bZeroAll) {
				// Same average and prompt as bZero, but the request covers every range.
				int len = mSerieMon.Values.Count;
				double val = 0;
				for (int i = 0; i < len; ++i) {
					val += Convert.ToDouble( mSerieMon.Values[i].Y );
				}
				val /= len;

				using (FormQuery form = new FormQuery( "Обнуление", "Введите эталонное значение текущего давления", val, -100, 1000000 )) {
					if (form.ShowDialog() == DialogResult.OK) {
						mZeroValue = UnitsConvertor.Convert( form.Value, mMonitorWantedUnits, mMonitorReadedUnits );
						mSetZeroAll = true;
					}
				}
			}

			if (sender == bSaveToFile) {
				try {
					using (SaveFileDialog sfd = new SaveFileDialog()) {
						sfd.Title = "Сохранить таблицы как...";
						sfd.DefaultExt = ".xml";
						sfd.CheckPathExists = true;
						sfd.AddExtension = true;
						sfd.Filter = "XML files (*.xml)|*.xml";
						sfd.FilterIndex = 1;
						if (sfd.ShowDialog() == DialogResult.OK) {
							// The schema is written with the data so column types survive a
							// reload.
							mMonitoringTable.WriteXml( sfd.FileName, XmlWriteMode.WriteSchema );
						}
					}
				} catch (Exception ex) {
					EventLogger.Instance.Log( ex );
				}
			}

			if (sender == bLoadFromFile) {
				try {
					using (OpenFileDialog ofd = new OpenFileDialog()) {
						ofd.Title = "Сохранить таблицы как...";
						ofd.DefaultExt = ".xml";
						ofd.CheckPathExists = true;
						ofd.CheckFileExists = true;
						ofd.AddExtension = true;
						ofd.Filter = "XML files (*.xml)|*.xml";
						ofd.FilterIndex = 1;
						if (ofd.ShowDialog() == DialogResult.OK) {
							// Rows are cleared first so the file's rows replace the log instead of
							// adding to it.
							mMonitoringTable.Rows.Clear();
							XmlReaderSettings readerSettings = new XmlReaderSettings();
							// DTDs are rejected and no resolver is set, so external references in
							// the file are not fetched.
							readerSettings.DtdProcessing = DtdProcessing.Prohibit;
							readerSettings.XmlResolver = null;
							using (XmlReader reader = XmlReader.Create( ofd.FileName, readerSettings )) {
								mMonitoringTable.ReadXml( reader );
							}
							// The chart is rebuilt from the loaded readings at their logged times
							// with RegulateCount off; StartedSync turns it back on.
							mSerieMon.Clear();
							mSerieMon.RegulateCount = false;
							foreach (DataRow row in mMonitoringTable.Rows) {
								double val = Convert.ToDouble( row["value"] );
								DateTime time = Convert.ToDateTime( row["timepoint"] );
								mSerieMon.Add( time, val );
							}
						}
					}
				} catch (Exception ex) {
					EventLogger.Instance.Log( ex );
				}
			}

			if (sender == bMakeReport) {
				try {
					if (mMonitoringTable != null) {
						// The report is built only for exactly nine rows, read by position; any
						// other count shows a message instead.
						if (mMonitoringTable.Rows.Count == 9) {
							XmlDocument doc = new XmlDocument();
							doc.LoadXml( @"<?xml version=""1.0"" encoding=""utf-8"" ?><data/>" );
							XmlNode root = doc.DocumentElement;
							root.AppendChild( doc.CreateElement( "generator" ) ).InnerText = Application.ProductName;
							root.AppendChild( doc.CreateElement( "name" ) ).InnerText = mLibObject.Memory.ModuleInfo.Name;
							root.AppendChild( doc.CreateElement( "serial" ) ).InnerText = mLibObject.Memory.ModuleInfo.SerialNumber;
							// Vacuum and GageVacuum both map to vacuum-gauge; any other module
							// type gets no type element.
							switch (mLibObject.ModuleType) {
							case Classes.ModuleType.Absolute:
								root.AppendChild( doc.CreateElement( "type" ) ).InnerText = "absolute";
								break;
							case Classes.ModuleType.Vacuum:
								root.AppendChild( doc.CreateElement( "type" ) ).InnerText = "vacuum-gauge";
								break;
							case Classes.ModuleType.Gage:
								root.AppendChild( doc.CreateElement( "type" ) ).InnerText = "gauge";
								break;
							case Classes.ModuleType.GageVacuum:
								root.AppendChild( doc.CreateElement( "type" ) ).InnerText = "vacuum-gauge";
								break;
							default:
								break;
							}
							// Range bounds come from the subrange captured at the last start, not
							// from the table; temperature comes from the numeric box, not from the
							// rows.
							double urv = Math.Round( mRangeUrv, SavedContainer<Options>.Instance.Verify.DecimalDigits );
							double lrv = Math.Round( mRangeLrv, SavedContainer<Options>.Instance.Verify.DecimalDigits );
							root.AppendChild( doc.CreateElement( "lrv" ) ).InnerText = Convert.ToString( lrv, System.Globalization.CultureInfo.InvariantCulture );
							root.AppendChild( doc.CreateElement( "urv" ) ).InnerText = Convert.ToString( urv, System.Globalization.CultureInfo.InvariantCulture );
							root.AppendChild( doc.CreateElement( "units" ) ).InnerText = GlobalEnumConverter.Conv( typeof (HartUnits) ).ConvertToString( mMonitorWantedUnits );
							root.AppendChild( doc.CreateElement( "temperature" ) ).InnerText = Convert.ToString( numTemperature.Value, System.Globalization.CultureInfo.InvariantCulture );
							DateTime wDate = DateTime.Now;
							XmlNode xDate = root.AppendChild( doc.CreateElement( "date" ) );
							// Date parts become child elements by setting InnerXml on the date
							// node.
							string dateCode = string.Format(
								@"<year>{0:yyyy}</year><month>{0:MM}</month><day>{0:dd}</day><hour>{0:HH}</hour><min>{0:mm}</min><sec>{0:ss}</sec>",
								wDate );
							xDate.InnerXml = dateCode;
							double maxError = 0, maxVariation = 0;
							XmlNode xPoints = root.AppendChild( doc.CreateElement( "points" ) );
							for (int i = 0; i < 9; ++i) {
								DataRow row = mMonitoringTable.Rows[i];
								XmlNode xPoint = xPoints.AppendChild( doc.CreateElement( "point" ) );
								double standart = Convert.ToDouble( row["point"] );
								double measure = Convert.ToDouble( row["value"] );
								double accuracy = Convert.ToDouble( row["basicError"] );
								double variation = double.NaN;
								// maxError keeps the signed error whose magnitude is largest. For
								// errors of 0.1, -0.3 and 0.2 it ends at -0.3.
								if (Math.Abs( accuracy ) > Math.Abs( maxError )) {
									maxError = accuracy;
								}
								// Rows 4 to 8 pair with row 8 − i: 4 with itself (variation 0), 5
								// with 3, 6 with 2, 7 with 1, 8 with 0. Rows 0 to 3 have no
								// partner and get "-". maxVariation keeps the signed value of
								// largest magnitude and is written as its absolute value.
								if (i > 3) {
									double var = Convert.ToDouble( mMonitoringTable.Rows[4 - (i - 4)]["value"] );
									variation = measure - var;
									if (Math.Abs( variation ) > Math.Abs( maxVariation )) {
										maxVariation = variation;
									}
								}

								xPoint.AppendChild( doc.CreateElement( "standart" ) ).InnerText = Convert.ToString( standart, System.Globalization.CultureInfo.InvariantCulture );
								xPoint.AppendChild( doc.CreateElement( "measure" ) ).InnerText = Convert.ToString( measure, System.Globalization.CultureInfo.InvariantCulture );
								xPoint.AppendChild( doc.CreateElement( "accuracy" ) ).InnerText = Convert.ToString( accuracy, System.Globalization.CultureInfo.InvariantCulture );
								if (double.IsNaN( variation )) {
									xPoint.AppendChild( doc.CreateElement( "variation" ) ).InnerText = "-";
								} else {
									xPoint.AppendChild( doc.CreateElement( "variation" ) ).InnerText = Convert.ToString( Math.Round( Math.Abs( variation ), 3 ), System.Globalization.CultureInfo.InvariantCulture );
								}
							}

							XmlNode xMaxPoints = root.AppendChild( doc.CreateElement( "maxpoints" ) );
							xMaxPoints.AppendChild( doc.CreateElement( "accuracy" ) ).InnerText = Convert.ToString( maxError, System.Globalization.CultureInfo.InvariantCulture );
							xMaxPoints.AppendChild( doc.CreateElement( "variation" ) ).InnerText = Convert.ToString( Math.Abs( maxVariation ), System.Globalization.CultureInfo.InvariantCulture );

							XmlNode xLimits = root.AppendChild( doc.CreateElement( "limits" ) );
							// Both limits use the module's stored error, rounded to 3 places.
							float modError = mLibObject.Memory.ModuleInfo.Error;
							xLimits.AppendChild( doc.CreateElement( "accuracy" ) ).InnerText = Convert.ToString( Math.Round( modError, 3 ), System.Globalization.CultureInfo.InvariantCulture );
							xLimits.AppendChild( doc.CreateElement( "variation" ) ).InnerText = Convert.ToString( Math.Round( modError, 3 ), System.Globalization.CultureInfo.InvariantCulture );

							using (SaveFileDialog sfd = new SaveFileDialog()) {
								sfd.Title = "Сохранить отчёт как...";
								sfd.DefaultExt = ".rtf";
								sfd.CheckPathExists = true;
								sfd.AddExtension = true;
								sfd.Filter = "Rich Text Format (*.rtf)|*.rtf";
								sfd.FilterIndex = 1;
								if (sfd.ShowDialog() == DialogResult.OK) {

									// Создаем объект XslCompiledTransform
									XslCompiledTransform xslt = new XslCompiledTransform();

									// The stylesheet is read from the embedded resource text, so
									// no stylesheet file is needed at run time.
									TextReader xmlReaderText = new StringReader( Properties.Resources.ModuleTest_xslt );
									XmlReader xslReader = XmlReader.Create( xmlReaderText );
									xslt.Load( xslReader );
									xslReader.Close();

									try {
										// Output uses the system default encoding; the file is
										// opened with the shell only after the writer is closed.
										XmlTextWriter writer = new XmlTextWriter( sfd.FileName, Encoding.Default );
										xslt.Transform( doc, null, writer );

										// Закрываем XmlWriter
										writer.Close();
										ServiceApplication.Core.AppOptions.OpenWithShell( sfd.FileName );
									} catch (Exception ex) {
										EventLogger.Instance.Log( ex );
									}
								}
							}
						} else {
							MessageBox.Show( mLibObject.HostWindow.Win, "Для построения отчёта необходимо наличие 9 зафиксированных точек", "Отчёт", MessageBoxButtons.OK, MessageBoxIcon.Information );
						}
					}
				} catch (Exception ex) {
					EventLogger.Instance.Log( ex );
				}
			}
		}

		private void timerMonitor_Tick( object sender, EventArgs e )
		{
			// Runs every 200 ms. If the driver has closed, Stop is requested, but this tick still
			// shows and charts the last reading.
			if (mMonitor.State == MonitorWorker.States.Run) {
				if (!mLibObject.Driver.IsOpen) {
					mMonitor.Stop();
				}
				string measure;
				double reval = UnitsConvertor.Convert( mMonitorReadedValue, mMonitorReadedUnits, mMonitorWantedUnits );
				// With 3 digits a reading of 12.3456 becomes 12.346 through the F3 format,
				// followed by the unit name.
				measure = string.Format( "{0:F" + SavedContainer<Options>.Instance.Verify.DecimalDigits + "} {1}",
											Math.Round( reval, SavedContainer<Options>.Instance.Verify.DecimalDigits ),
													GlobalEnumConverter.Conv( typeof (HartUnits) ).ConvertToString( mMonitorWantedUnits ) );

				lMeasMonValues.Text = measure;
				mSerieMon.Add( DateTime.Now, reval );
			}
		}

		private void ControlVerify_Load( object sender, EventArgs e )
		{
			// Done on Load rather than in the constructor; all columns but the last size to their
			// content, and basicError fills the remaining width.
			dgvMonitoringLog.Columns["timepoint"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			dgvMonitoringLog.Columns["temperature"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			dgvMonitoringLog.Columns["range"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			dgvMonitoringLog.Columns["point"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			dgvMonitoringLog.Columns["value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			dgvMonitoringLog.Columns["basicError"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		}
	}
}
