/*
 * Reads the archive from the device through the driver on a background worker and fills two things
 * from it: a DataSet with one row per sensor page and one row per measurement, and an XML document
 * with one device and one check per page. ReadArchive computes each measurement's error and
 * variation while filling both, using the variation method captured from the combo box when Read
 * is clicked. The grids are unbound before the worker starts and bound again to "pages" and the
 * "pages.page_record" relation in ReadArchiveCompleted. The Save button writes the XML document,
 * in whatever state it is at that moment, to a file the user picks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core;
using ServiceApplication.Devices.m515sa.Driver;
using ServiceApplication.Devices.m515sa.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m515sa.InternalControls.Archive
{
	[ToolboxItem(false)]
	public partial class ControlArchive : UserControl
	{
		Selroren515 mLibObject;
		/// <summary>
		/// XML result of the last read. The root "data" element made in the constructor is kept,
		/// and ReadArchive clears its children on every read, so a read replaces the previous one
		/// instead of appending to it.
		/// </summary>
		XmlDocument mArchiveDocument;
		BackgroundWorker mWorker;
		/// <summary>
		/// Index of the variation method (0, 1 or 2), copied from the combo box in OnClick before
		/// the worker starts, so the worker never reads the combo box itself.
		/// </summary>
		int mVariationCalcMethod;
		/// <summary>
		/// Holds the "pages", "records" and "units" tables. The worker writes to it while the grids
		/// are unbound, and the grids read it after completion.
		/// </summary>
		DataSet mData;
		
		public ControlArchive(Selroren515 libObject)
		{
			InitializeComponent();
			
			// The root is created here so that ReadArchive can call RemoveAll on DocumentElement,
			// and a save before any read writes only the declaration and an empty data element.
			mArchiveDocument = new XmlDocument() ;
			mArchiveDocument.AppendChild( mArchiveDocument.CreateXmlDeclaration( "1.0", "utf-8", null ) );
			mArchiveDocument.AppendChild( mArchiveDocument.CreateElement( "data" ) );

			mLibObject = libObject;
		
			Text = "Архив";
			
			try {
				mData = new DataSet("data");
				mData.Tables.Add("pages");
				mData.Tables.Add("records");
				mData.Tables.Add("units");
				mData.Tables["units"].Columns.Add("unitId", typeof(int));
				mData.Tables["units"].Columns.Add("unitName", typeof(string));
				// The units table is the lookup list for the combo box column in the pages grid;
				// unitId stores each HartUnits value as its integer.
				HartUnits [] units = UnitsConvertor.GetUnits(Variable.PressureId);
				foreach(HartUnits u in units) {
					mData.Tables["units"].Rows.Add(new object[]{
					                               	Convert.ToInt32(u),
					                               	GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(u)});
				}
				
				mData.Tables["pages"].Columns.Add("id", typeof(Guid)).DefaultValue = Guid.Empty;
				mData.Tables["pages"].Columns.Add("number", typeof(int));
				mData.Tables["pages"].Columns.Add("units", typeof(int));
				mData.Tables["pages"].Columns.Add("pmin", typeof(double));
				mData.Tables["pages"].Columns.Add("pmax", typeof(double));
				mData.Tables["pages"].Columns.Add("imin", typeof(double));
				mData.Tables["pages"].Columns.Add("imax", typeof(double));
				// Expression column built from the two current limits, e.g. imin 4 and imax 20
				// give the text "4...20".
				mData.Tables["pages"].Columns.Add("irange", typeof(string), "imin + '...' + imax");
				
				mData.Tables["records"].Columns.Add("pageid", typeof(Guid)).DefaultValue = Guid.Empty;
				mData.Tables["records"].Columns.Add("used", typeof(bool));
				mData.Tables["records"].Columns.Add("p", typeof(double));
				mData.Tables["records"].Columns.Add("i", typeof(double));
				mData.Tables["records"].Columns.Add("time", typeof(DateTime));
				mData.Tables["records"].Columns.Add("error", typeof(double));
				mData.Tables["records"].Columns.Add("variation", typeof(double));
				
				// Passing false creates no constraints, only the relation; it is what dgvRecords
				// binds to through "pages.page_record" and what GetChildRows uses later.
				mData.Relations.Add("page_record", mData.Tables["pages"].Columns["id"], mData.Tables["records"].Columns["pageid"], false);
				
				columnUnits.DataSource = mData;
				columnUnits.DisplayMember = "units.unitName";
				columnUnits.ValueMember = "units.unitId";
				
				mWorker = new BackgroundWorker();
				mWorker.DoWork += ReadArchive;
				mWorker.RunWorkerCompleted += ReadArchiveCompleted;
				mWorker.WorkerSupportsCancellation = false;
				
				cbVariationCalcMethod.Items.Add("по поверяемому");
				cbVariationCalcMethod.Items.Add("по образцовому");
				cbVariationCalcMethod.Items.Add("по разнице погрешностей");
				mVariationCalcMethod = 0;
				// Keeps the visible selection and the stored method index both at 0 until the
				// first click.
				cbVariationCalcMethod.SelectedIndex = 0;
			}
			catch(Exception ex) {
				EventLogger.Instance.Log(ex);
			}
		}
		
		/// <summary>
		/// Called from Dispose in the designer part before the designer components are disposed.
		/// </summary>
		void BeforeDisposing() {
			mWorker.Dispose();
		}
		
		/// <summary>
		/// Runs on the worker thread. The status shows step 1 of 2 before the driver call and step
		/// 2 of 2 with the outcome; the tables and XML are then cleared and rebuilt from the pages
		/// of arc.
		/// </summary>
		void ReadArchive(object sender, DoWorkEventArgs e) {
			PKDE error = PKDE.InvalidHandle;
			
			try{
				TPKD501Archive arc = new TPKD501Archive();
				Statuses.Instance.Show(1, 2, "Чтение архива...", mLibObject.PluginInfo.Guid);
				error = mLibObject.Driver.ReadArchive(ref arc, 14);
				if (error == PKDE.Success) {
					Statuses.Instance.Show(2, 2, "Архив считан успешно", mLibObject.PluginInfo.Guid);
				}
				else  {
					Statuses.Instance.Show(2, 2, "Ошибка при чтении архива", mLibObject.PluginInfo.Guid);
				}
			
			
				mData.Tables["records"].Rows.Clear();
				mData.Tables["pages"].Rows.Clear();
				
				XmlNode node = mArchiveDocument.DocumentElement;
				node.RemoveAll();
				
				// Scratch document for fragments, which are then copied into mArchiveDocument with
				// ImportNode, since XmlDocument does not accept nodes created by another document.
				XmlDocument doc = new XmlDocument() ;
				doc.AppendChild( doc.CreateXmlDeclaration( "1.0", "utf-8", null ) );
				doc.AppendChild( doc.CreateElement( "data" ) );
				
				XmlNode devicesArchiveNode = mArchiveDocument.DocumentElement.AppendChild(mArchiveDocument.CreateElement("devices"));
				
				foreach(TPKD501ArchivePage p in arc.Pages) {
					if (p.SensorNo != 0)//0-несуществующий датчик
					{
						// This one Guid ties together the page row, its record rows (pageid), the
						// XML deviceId, and the deviceId of the check built below.
						Guid pageid = Guid.NewGuid();
						DataRow pageRow = mData.Tables["pages"].NewRow();
						pageRow["id"] = pageid;
						
						pageRow["number"] = Convert.ToInt32(p.SensorNo);
						HartUnits hartUnits = Selroren515.Units501ToHart(p.Units);
						pageRow["units"] = hartUnits;
						// Pressures arrive in kilopascals; they are converted to the page's own
						// units and rounded to 5 digits, while currents are rounded to 4.
						int uncertaintyDigits = 5;
						pageRow["pmin"] = Math.Round(UnitsConvertor.Convert(Convert.ToDouble(p.PressureMin), HartUnits.kilopascals, hartUnits), uncertaintyDigits);
						pageRow["pmax"] = Math.Round(UnitsConvertor.Convert(Convert.ToDouble(p.PressureMax), HartUnits.kilopascals, hartUnits), uncertaintyDigits);
						pageRow["imin"] = Math.Round(Convert.ToDouble(p.SignalMin), 4);
						pageRow["imax"] = Math.Round(Convert.ToDouble(p.SignalMax), 4);
						mData.Tables["pages"].Rows.Add(pageRow);
											
						
						XmlNode record = devicesArchiveNode.AppendChild(mArchiveDocument.CreateElement("device"));
						record.AppendChild(mArchiveDocument.CreateElement("deviceId")).InnerText = Convert.ToString(pageid, CultureInfo.InvariantCulture);
						record.AppendChild(mArchiveDocument.CreateElement("typeId")).InnerText = "ad48ca37-563c-453d-987d-62ebbb4b5842";
						record.AppendChild(mArchiveDocument.CreateElement("serialNumber")).InnerText = Convert.ToString(p.SensorNo, CultureInfo.InvariantCulture);
						record.AppendChild(mArchiveDocument.CreateElement("lrv")).InnerText = Convert.ToString(pageRow["pmin"], CultureInfo.InvariantCulture);
						record.AppendChild(mArchiveDocument.CreateElement("urv")).InnerText = Convert.ToString(pageRow["pmax"], CultureInfo.InvariantCulture);
						record.AppendChild(mArchiveDocument.CreateElement("units")).InnerText = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Selroren515.Units501ToHart(p.Units));
						{
							// Reset from the fixed template for every page, then only the first
							// and last signal values are filled in from the rounded imin and imax.
							doc.DocumentElement.RemoveAll();
							doc.LoadXml("<data><type>transducer</type><signalType>Current</signalType><firstSignalValue/><lastSignalValue/><errorLimit>1</errorLimit><variationLimit>1</variationLimit><resistance>270</resistance><power>24</power></data>");
							doc.SelectSingleNode("/data/firstSignalValue").InnerText = Convert.ToString(pageRow["imin"], CultureInfo.InvariantCulture);
							doc.SelectSingleNode("/data/lastSignalValue").InnerText = Convert.ToString(pageRow["imax"], CultureInfo.InvariantCulture);
							XmlNode infoCustomNode = record.AppendChild(mArchiveDocument.CreateElement("infoCustom"));
							infoCustomNode.AppendChild(mArchiveDocument.ImportNode(doc.DocumentElement, true));
						}
						// Records of the current page added so far; each new record is compared
						// only against these earlier ones.
						List<DataRow> processedRecords = new List<DataRow>();
						
						foreach(TPKD501ArchiveMeasure m in p.Measure) {
							if (m.Used != 0) {
								DataRow recordRow = mData.Tables["records"].NewRow();
								recordRow["pageid"] = pageid;
								recordRow["used"] = Convert.ToBoolean(m.Used);
								recordRow["p"] = Math.Round(UnitsConvertor.Convert(Convert.ToDouble(m.Pressure), HartUnits.kilopascals, hartUnits),
								                            uncertaintyDigits);
								recordRow["i"] = Math.Round(Convert.ToDouble(m.Signal), 4);
								recordRow["time"] = Convert.ToDateTime((DateTime)m.Time);
								
								// Maps the measured signal linearly into the pressure range, in
								// raw kilopascals. E.g. range 0..100, signal 4..20, signal 12
								// gives 100*8/16 = 50; with a measured 49.5 the error is
								// (50-49.5)*100/100 = 0.5 percent of span.
								double pressureByCurrent =
									(p.PressureMax - p.PressureMin) * (m.Signal - p.SignalMin) / (p.SignalMax - p.SignalMin) + p.PressureMin;
								double errorByPressure = (pressureByCurrent - m.Pressure) * 100 / (p.PressureMax - p.PressureMin);
								errorByPressure = Math.Round(Convert.ToDouble(errorByPressure), 2);
								recordRow["error"] = errorByPressure;
								
								mData.Tables["records"].Rows.Add(recordRow);
								processedRecords.Add(recordRow);
								
								// Stays 0 unless an earlier record's pressure matches within 1% of
								// the page span. E.g. span 100 gives a tolerance of 1, so 50.2 and
								// 49.6 match and method 0 gives 0.6*100/100 = 0.6. When several
								// earlier records match, the last one in list order sets the
								// value.
								double variation = 0;
								foreach(var r in processedRecords) {
									if (r != recordRow) {
										
										double r_error = Convert.ToDouble(r["error"]);
										double r_p = Convert.ToDouble(r["p"]);
										double r_i = Convert.ToDouble(r["i"]);
										double r_pressureByCurrent = (p.PressureMax - p.PressureMin) * (r_i - p.SignalMin) / (p.SignalMax - p.SignalMin) + p.PressureMin;
										
										double uncertainty = (Convert.ToDouble(pageRow["pmax"]) - Convert.ToDouble(pageRow["pmin"])) * 0.01;
										if (NumbersComparer.Equals(Convert.ToDouble(recordRow["p"]), r_p, uncertainty)) {
											switch(mVariationCalcMethod) {
												case 0: {
													variation = Math.Abs(Convert.ToDouble(recordRow["p"]) - r_p);
													variation = variation * 100 / (Convert.ToDouble(pageRow["pmax"]) - Convert.ToDouble(pageRow["pmin"]));
													break;
												}
												case 1: {
													// Uses the current-derived pressures in kilopascals,
													// divided by the kilopascal span, so the result is
													// percent of span like method 0.
													variation = Math.Abs(pressureByCurrent - r_pressureByCurrent);
													variation = variation * 100 / (p.PressureMax - p.PressureMin);
													break;
												}
												case 2: {
													variation = Math.Abs(errorByPressure - r_error);
													break;
												}
											}
										
											variation = Math.Round(Convert.ToDouble(variation), 2);
										}
									}
								}
								
								recordRow["variation"] = variation;
							}
						}
						
						// Returns the first child element named "checks"; it is created once per
						// device element, and this read adds one check to it.
						XmlNode commonChecksNode = record["checks"];
						if (commonChecksNode == null)
							commonChecksNode = record.AppendChild(mArchiveDocument.CreateElement("checks"));
						XmlNode checkNode = commonChecksNode.AppendChild(mArchiveDocument.CreateElement("check"));
						Guid checkid = Guid.NewGuid();
						checkNode.AppendChild(mArchiveDocument.CreateElement("checkId")).InnerText = Convert.ToString(checkid);
						checkNode.AppendChild(mArchiveDocument.CreateElement("deviceId")).InnerText = Convert.ToString(pageid);
						DateTime checkDate = DateTime.Now;
						
						// Through the relation, this returns only the records whose pageid equals
						// this page's id, in the order they were added.
						DataRow[] recordRows = pageRow.GetChildRows("page_record");
						{
							double pmax = Convert.ToDouble(pageRow["pmax"]);
							double pmin = Convert.ToDouble(pageRow["pmin"]);
							int imin = Convert.ToInt32(pageRow["imin"]);
							int imax = Convert.ToInt32(pageRow["imax"]);
							checkDate = DateTime.Now;
							{
								doc = new XmlDocument() ;
								doc.AppendChild( doc.CreateXmlDeclaration( "1.0", "utf-8", null ) );
								doc.AppendChild( doc.CreateElement( "load" ) );
								double maxError = 0;
								double maxVariation = 0;
								// Builds one "points" element per record with id k. maxError keeps
								// the signed error whose absolute value is largest, e.g. errors
								// 0.3 and -0.7 leave -0.7.
								for(int k=0; k<recordRows.Length; k++) {
									DataRow rec = recordRows[k];
									double current = Convert.ToDouble(rec["i"]);
									double pressureByCurrent = (pmax - pmin) * (current - imin) / (imax - imin) + pmin;
									double pressure = Convert.ToDouble(rec["p"]);
									double currentByPressure = (imax - imin) * (pressure - pmin) / (pmax - pmin) + imin;
									double currentError = Convert.ToDouble(rec["error"]);
									double variation = Convert.ToDouble(rec["variation"]);
									current = Math.Round(current, 3);
									pressureByCurrent = Math.Round(pressureByCurrent, uncertaintyDigits);
									currentByPressure = Math.Round(currentByPressure, 3);
									pressure = Math.Round(pressure, uncertaintyDigits);
									if (Math.Abs(currentError) > Math.Abs(maxError))
										maxError = currentError;
									XmlNode pointsNode = doc.DocumentElement.AppendChild(doc.CreateElement("points"));
									pointsNode.AppendChild(doc.CreateElement("id")).InnerText = Convert.ToString(k, CultureInfo.InvariantCulture);
									pointsNode.AppendChild(doc.CreateElement("point")).InnerText = Convert.ToString(pressure, CultureInfo.InvariantCulture);
									pointsNode.AppendChild(doc.CreateElement("transducerValue")).InnerText = Convert.ToString(pressureByCurrent, CultureInfo.InvariantCulture);
									pointsNode.AppendChild(doc.CreateElement("standartValue")).InnerText = Convert.ToString(rec["p"], CultureInfo.InvariantCulture);
									pointsNode.AppendChild(doc.CreateElement("electricValue")).InnerText = Convert.ToString(current, CultureInfo.InvariantCulture);
									pointsNode.AppendChild(doc.CreateElement("error")).InnerText = Convert.ToString(currentError, CultureInfo.InvariantCulture);
									pointsNode.AppendChild(doc.CreateElement("standartSignal")).InnerText = Convert.ToString(currentByPressure, CultureInfo.InvariantCulture);
									// Only the second half of the points carries variation: with 7
									// records floor(3.5) = 3, so k = 3..6; with 6 records k =
									// 3..5. maxVariation is taken only over these points.
									if (k>=Math.Floor((recordRows.Length)/2.0)) {
										if (Math.Abs(variation) > Math.Abs(maxVariation))
											maxVariation = variation;
										
										pointsNode.AppendChild(doc.CreateElement("variation")).InnerText = Convert.ToString(variation, CultureInfo.InvariantCulture);
									}
									// After the loop checkDate holds the time of the last record;
									// with no records it keeps the DateTime.Now set above.
									checkDate = Convert.ToDateTime(rec["time"]);
								}
								
								XmlNode pointsTableNode = checkNode.AppendChild(mArchiveDocument.CreateElement("pointsTable"));
								pointsTableNode.AppendChild(mArchiveDocument.ImportNode(doc.DocumentElement, true));
								
								// The "o" format writes checkDate as a round-trip ISO 8601 string
								// that does not depend on the current culture.
								checkNode.AppendChild(mArchiveDocument.CreateElement("checkDate")).InnerText = string.Format(CultureInfo.InvariantCulture, "{0:o}", checkDate);
								
								XmlDataContainer dataN = new XmlDataContainer();
								// The check data starts from a template stored in the resources,
								// and the setters below fill its paths with the device, its
								// ranges, the measuring instrument and the results.
								dataN.LoadXml(Resources.XmlCheckDataTemplate);
								
								dataN.SetGuid("/data/deviceId", pageid);
								dataN.SetGuid("/data/checkId", checkid);
								dataN.SetDateTime("/data/checkDate", checkDate);
								
								dataN.SetInt32("/data/commonInfo/serialNumber", Convert.ToInt32(p.SensorNo));
								dataN.SetDouble("/data/specification/urv", pmax);
								dataN.SetDouble("/data/specification/lrv", pmin);
								dataN.SetString("/data/specification/units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Selroren515.Units501ToHart(p.Units)));
								dataN.SetDouble("/data/specification/electricOutput/urv", imax);
								dataN.SetDouble("/data/specification/electricOutput/lrv", imin);
								dataN.SetString("/data/specification/electricOutput/units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(HartUnits.milliamperes));
								
								dataN.SetGuid("/data/secondaryDevices/pressureMeasurer/pluginId", mLibObject.PluginInfo.Guid);
								dataN.SetString("/data/secondaryDevices/pressureMeasurer/name", mLibObject.PluginInfo.Name);
								dataN.SetString("/data/secondaryDevices/pressureMeasurer/description", mLibObject.PluginInfo.Description);
								dataN.SetString("/data/secondaryDevices/pressureMeasurer/serialNumber", mLibObject.SerialNumber);
								
								dataN.SetGuid("/data/secondaryDevices/electricMeasurer/pluginId", mLibObject.PluginInfo.Guid);
								dataN.SetString("/data/secondaryDevices/electricMeasurer/name", mLibObject.PluginInfo.Name);
								dataN.SetString("/data/secondaryDevices/electricMeasurer/description", mLibObject.PluginInfo.Description);
								dataN.SetString("/data/secondaryDevices/electricMeasurer/serialNumber", mLibObject.SerialNumber);
								
								dataN.SetString(
									"/data/secondaryDevices/devicesShortList",
									string.Format("{0} Сер.№ {1}", mLibObject.PluginInfo.Name, mLibObject.SerialNumber));
								
								dataN.SetDouble("/data/results/accuracy/max", maxError);
								dataN.SetDouble("/data/results/variation/max", maxVariation);
								
								// Records the variation method chosen for this read as the check
								// method; allowedCheckMethods gets the same single value.
								switch(mVariationCalcMethod) {
									case 0: {
										dataN.SetString("/data/checkConditions/allowedCheckMethods", "ByStandart");
										dataN.SetString("/data/checkConditions/checkMethod", "ByStandart");
										break;
									}
									case 1: {
										dataN.SetString("/data/checkConditions/allowedCheckMethods", "ByChecking");
										dataN.SetString("/data/checkConditions/checkMethod", "ByChecking");
										break;
									}
									case 2: {
										dataN.SetString("/data/checkConditions/allowedCheckMethods", "ByErrorDifference");
										dataN.SetString("/data/checkConditions/checkMethod", "ByErrorDifference");
										break;
									}
								}

								// The filled template is imported under this check's "data"
								// element, after pointsTable and checkDate.
								XmlNode dataNode = checkNode.AppendChild(mArchiveDocument.CreateElement("data"));
								dataNode.AppendChild(mArchiveDocument.ImportNode(dataN.Document.DocumentElement, true));
							}
						}
					}
				}
			}
			catch(Exception ex) {
				// A failure is logged and the worker ends normally, so ReadArchiveCompleted still
				// binds the grids to whatever rows were added before the exception.
				EventLogger.Instance.Log(ex);
			}
		}
		
		/// <summary>
		/// A BackgroundWorker started from the UI thread raises this on that thread, so the grids
		/// can be touched here. The records grid uses the relation path, so it shows only the
		/// records of the page selected in dgvPages.
		/// </summary>
		void ReadArchiveCompleted(object sender, RunWorkerCompletedEventArgs e) {
			bReadArchive.Enabled = true;
			bSaveArchive.Enabled = true;
			dgvPages.AutoGenerateColumns = false;
			dgvPages.DataSource = mData;
			dgvPages.DataMember = "pages";

			dgvRecords.AutoGenerateColumns = false;
			dgvRecords.DataSource = mData;
			dgvRecords.DataMember = "pages.page_record";
		}
		
		/// <summary>
		/// Handles both buttons, told apart by sender.
		/// </summary>
		void OnClick(object sender, EventArgs e) {
			if (sender == bReadArchive) {
				// The grids are unbound before the worker changes mData from another thread, so no
				// bound grid reacts to those changes.
				dgvPages.DataMember = string.Empty;
				dgvRecords.DataMember = string.Empty;
				dgvPages.DataSource = null;
				dgvRecords.DataSource = null;
				mVariationCalcMethod = cbVariationCalcMethod.SelectedIndex;
				mWorker.RunWorkerAsync();
				// Both buttons stay disabled until ReadArchiveCompleted. This stops a second
				// RunWorkerAsync while the worker is busy, which BackgroundWorker rejects with
				// InvalidOperationException, and stops a save of a half-built document.
				bReadArchive.Enabled = false;
				bSaveArchive.Enabled = false;
			}
			
			if (sender == bSaveArchive) {
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.AddExtension = true;
				dialog.CheckPathExists = true;
				dialog.DefaultExt = ".xml";
				dialog.Filter = "XML files (*.xml)|*.xml";
				dialog.FilterIndex = 1;
				dialog.OverwritePrompt = true;
				dialog.RestoreDirectory = true;
				dialog.Title = string.Format("Сохранение архива");
				if (dialog.ShowDialog() == DialogResult.OK) {
					// Writes the whole mArchiveDocument, including the declaration; the dialog has
					// already asked before overwriting an existing file.
					mArchiveDocument.Save(dialog.FileName);
				}
			}
		}
		
		/// <summary>
		/// Shared by both grids. Instead of the default error dialog, the exception message is
		/// shown as the error text of the cell that failed to format, and the exception is
		/// suppressed.
		/// </summary>
		void dgvRecords_DataError(object sender, DataGridViewDataErrorEventArgs e) {
			DataGridView view = sender as DataGridView;
			view[e.ColumnIndex, e.RowIndex].ErrorText = e.Exception.Message;
			e.ThrowException = false;
		}
	}
}
