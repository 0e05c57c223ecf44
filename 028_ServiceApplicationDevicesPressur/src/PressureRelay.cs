/*
 * Models a pressure relay as a checkable device. It holds one pressure variable, two identical
 * tables of switching points (one per contact) and the XML check data. InitFinalCheck sets the
 * error and variation criteria, optionally adjusted by gamma K. It then calls SaveCheck when the
 * examination is not valid. SaveCheck finds the largest error and variation across both contact
 * tables, decides pass or fail and writes the verdict, the serialized tables and the check XML
 * into a check_checks row. GetReportData builds the report from the same check data and tables,
 * while the check control is created on demand and receives forwarded pressure commands only while
 * it exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;
using ServiceApplication.Types;
using ServiceApplication.Check.Common;

namespace ServiceApplication.Devices.PressureRelay
{
	/// <summary>
	/// The property list passed here names the four properties InstanceName, Pmeas, ContactChannel1
	/// and ContactChannel2, and PropertyFilterConverter is attached as the type converter.
	/// </summary>
	[PropertyVisibleList(new string[] { "InstanceName", "Pmeas", "ContactChannel1", "ContactChannel2" })]
	[TypeConverter(typeof(PropertyFilterConverter))]
	public class PressureRelay : DeviceBase,
			ICheckingDevice,
            IDeviceMeasuring,
            IDeviceVariabled,
            IElectricContactPart
	{
        // The only signal this device reports through SupportedSignals and GetVariable, offered in
        // kilopascals or millimetres of mercury.
        private Variable mPmeas;

		#region DeviceBase Members

		public PressureRelay(IHostWindow hostWindow)
                : base(hostWindow)
		{
			// Информация о плагине
			this.mPluginInfo = new PluginInfo();

			// Переменные
			mPmeas = new Variable
				(
					Variable.PressureId, "Pmeas", "Давление",
					new HartUnits[] { HartUnits.kilopascals, HartUnits.millimeters_of_mercury_per_0_degress_C }
				);

			// Информация о поверке
			mCheckData = new XmlCheckData();

            // Restricts the check to the ByStandart method only.
            mCheckData.ConditionInfo.AllowedCheckMethods = CheckMethod.ByStandart;

			mDataLoads = new DataSet("load");
			{
                // The table names contactPoints1 and contactPoints2 are looked up by string in
                // TableContactPoints1/2, GetReportData and SaveCheck, so a rename must be made in
                // every one of those places.
                DataTable signalTable1 = mDataLoads.Tables.Add("contactPoints1");
                DataTable signalTable2 = mDataLoads.Tables.Add("contactPoints2");
				// Each table gets an auto-incrementing integer primary key, so rows added without
				// an id still get a unique one.
				signalTable1.Columns.Add("id", typeof(int)).AutoIncrement = true;
				signalTable1.PrimaryKey = new DataColumn[] { signalTable1.Columns["id"] };

				// The error and variation columns added here are the ones GetMaxErrorAndVariation
				// scans in SaveCheck and the ones columnNames labels in the report.
				signalTable1.Columns.Add("preset", typeof(double));
				signalTable1.Columns.Add("pressureUp", typeof(double));
				signalTable1.Columns.Add("pressureDown", typeof(double));
				signalTable1.Columns.Add("errorUp", typeof(double));
				signalTable1.Columns.Add("errorDown", typeof(double));
				signalTable1.Columns.Add("variation", typeof(double));

                signalTable2.Columns.Add("id", typeof(int)).AutoIncrement = true;
                signalTable2.PrimaryKey = new DataColumn[] { signalTable2.Columns["id"] };

                signalTable2.Columns.Add("preset", typeof(double));
                signalTable2.Columns.Add("pressureUp", typeof(double));
                signalTable2.Columns.Add("pressureDown", typeof(double));
                signalTable2.Columns.Add("errorUp", typeof(double));
                signalTable2.Columns.Add("errorDown", typeof(double));
                signalTable2.Columns.Add("variation", typeof(double));
			}
			mCheckControl = null;
			mLibControl = null;

			mLastCheckSave = DateTime.MinValue;
			mCheckStateData = null;

			// When no saved format exists, the doubled braces survive String.Format as {0} and
			// {1}. For a plugin named Name this gives "Name № {0} КТ {1}", which GetDescription
			// later fills with the serial number and accuracy limit.
			mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
			if (String.IsNullOrEmpty(mDescriptionFormat) == true)
			{
				mDescriptionFormat = String.Format
					("{0} № {{0}} КТ {{1}}", mPluginInfo.Name);
			}

			// Results start as a failed, unfinished check and stay that way until SaveCheck
			// evaluates the tables.
			mCheckData.ResultsInfo.Success = false;
			mCheckData.ResultsInfo.Conclusion = "Не годен";
			mCheckData.ResultsInfo.Comment = "Поверка не завершена";

			// Initial holders returned by StoredPressure and StoredSignal until StoreMeasuredValue
			// or StoreMeasuredSignal replaces them.
			mStoredPressure = new Variable
				(Variable.PressureId, "StoredPressure", "StoredPressure", new HartUnits[] { HartUnits.millimeters_of_mercury_per_0_degress_C });
			mStoredSignal = new Variable
				(Variable.CurrentId, "StoredSignal", "StoredSignal", new HartUnits[] { HartUnits.milliamperes });
		}

        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        [LocalDisplayName(typeof(Properties.Resources), "Pmeas")]
        [VariableEditorOptions(true, AllowReverse = true, ReverseDefault = true)]
        public Variable Pmeas
        {
            get { return mPmeas; }
            set
            {
                mPmeas = value;
            }
        }

		public override void Dispose()
		{
			// Persists the options, which is how a DescriptionFormat accepted earlier in the
			// session is written out.
			SavedContainer<Options>.Save();
		}

		protected override Control MainControlCreate()
		{
			return (Control)new CheckDetails(this);
		}

		public event EventHandler ValueChanged;

		public void LoadFromXml(string xml)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				// Any exception in this block, such as malformed XML or a "loads" node with no
				// children, is swallowed, so ValueChanged is then not raised.
				xmlDocument.LoadXml(xml);

				XmlNode root = xmlDocument.DocumentElement;

				// Ряд поверочных точек хранится, как у технического манометра, первым узлом в "loads".
				if (root["loads"] != null)
				{
					XmlDocument xmlDocVariable = new XmlDocument();
					xmlDocVariable.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><data/>");
					// Only the first child of "loads" is used, and it must be imported because a
					// node cannot be appended to a document other than its own. It is wrapped in a
					// fresh <data> root before being handed to the pressure variable.
					xmlDocVariable.DocumentElement.AppendChild(xmlDocVariable.ImportNode(root["loads"].FirstChild, true));
					mPmeas.XmlLoadSeries = xmlDocVariable;
				}

				CheckDataValid();

				if (ValueChanged != null)
					ValueChanged(this, EventArgs.Empty);
			}
			catch
			{
			}
		}

		public string SaveToXml()
		{
			XmlDocument xmlDocument = new XmlDocument();
			// The output is only <data><type>industrial</type></data>; neither the point tables
			// nor the check data are included.
			xmlDocument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + "<data/>");

			XmlNode root = xmlDocument.DocumentElement;

			XmlNode deviceType = root.AppendChild(xmlDocument.CreateElement("type"));
			deviceType.InnerText = "industrial";

			return xmlDocument.InnerXml;
		}

		public bool IsDataValid
		{
			// Always reports valid data.
			get { return true; }
		}

		public SecondaryDeviceTitlesSource SecondaryDevicesTitles
		{
			get { return SecondaryDeviceTitlesSource.PressureRelay; }
		}

		// Sets mValid to true and returns true.
		private bool CheckDataValid()
		{
			bool result = true;
			mValid = result;
			return result;
		}

		#endregion

		#region PressureRelay members

		// This device supplies no custom data control, so callers receive null.
		public Control GetCustomDataControl()
		{
			return null;
		}

		public void ReturnCustomDataControl()
		{ }

		private bool mValid;
		private DataSet mDataLoads;
		private ElectricContactsControl mCheckControl;

		public DataSet LoadsDataSet { get { return mDataLoads; } set { mDataLoads = value; } }
		// Creates the contact control lazily and reuses it until ReturnCheckControl disposes it
		// and clears the field, after which the next call builds a fresh one.
		public Control GetCheckControl()
		{
			if (mCheckControl == null)
				mCheckControl = new ElectricContactsControl(this);
			return mCheckControl;
		}
		public void ReturnCheckControl()
		{
			if (mCheckControl != null)
			{
				mCheckControl.Dispose();
				mCheckControl = null;
			}
		}

		// Empties the given node, so this device contributes no check points to it.
		public void GetPoints(XmlNode node)
		{
			node.RemoveAll();
		}

		public void InitFinalCheck()
		{
			// Корректировка допустимых значения с учетом гамма К 
			double accuracyLimit = mCheckData.CommonInfo.AccuracyLimit;
			double variationLimit = mCheckData.CommonInfo.VariationLimit;
			// Without gamma K the criteria are the common limits unchanged and gammaK stays 1.0.
			double gammaK = 1.0;

			if (mCheckData.ConditionInfo.UseGammaK == true)
			{
				// Derives gamma K and the adjusted accuracy and variation limits from AlphaP and
				// the common limits.
				Check.CheckMath.MathPressureRelay.GetAccuracyAndVariationLimits(
					mCheckData.Criterions.AlphaP,
					mCheckData.CommonInfo.AccuracyLimit,
					mCheckData.CommonInfo.VariationLimit,
					out gammaK,
					out accuracyLimit,
					out variationLimit);
			}

			// SaveCheck compares against these Criterions values, so they must be set before it
			// runs for the verdict to use current limits.
			mCheckData.Criterions.AccuracyLimit = accuracyLimit;
			mCheckData.Criterions.VariationLimit = variationLimit;
			mCheckData.Criterions.GammaK = gammaK;

			if (mCheckData.ExaminationInfo.Valid == false)
			{
				// Пытаемся выполнить автоматическое заполнение таблицы проверок
				SaveCheck();
			}
		}

		private XmlCheckData mCheckData;
		// The setter discards the assigned value, so the check data object built in the
		// constructor is the one always in use.
		public XmlCheckData CheckData { get { return mCheckData; } set { } }

		private CheckStateData mCheckStateData;
		public CheckStateData CheckStateData { get { return mCheckStateData; } set { mCheckStateData = value; } }

		private CurrentCheckState mCheckState;
		public CurrentCheckState State { get { return mCheckState; } set { mCheckState = value; } }

		private DataValidator mValidator;
		public DataValidator Validator
		{
			// Builds the validator on first access and returns the same instance afterwards.
			get
			{
				if (mValidator == null)
					mValidator = new DataValidator();
				return mValidator;
			}
		}

		// Reports that no electric output signal exists: an empty id, default load points and a
		// false result.
		public bool GetElectricParameters
			(
			out System.Guid electricSignalId,
			out ServiceApplication.Types.LoadPoint minimumSignal,
			out ServiceApplication.Types.LoadPoint maximumSignal
			)
		{
			electricSignalId = Guid.Empty;
			minimumSignal = new LoadPoint();
			maximumSignal = new LoadPoint();

			return false;
		}

        public XmlReportDocument GetReportData(ReportType type)
        {
            XmlReportDocument xmlDocument = new XmlReportDocument();
            // The report starts as a copy of the check data XML, and the nodes set below are
            // written into it.
            xmlDocument.LoadXml(mCheckData.GetXml());

            try
            {
                xmlDocument.SetString("/data/title", "Протокол поверки реле давления");
                // The notification heading depends on the Success flag that SaveCheck last
                // computed.
                if (this.mCheckData.ResultsInfo.Success)
                {
                    xmlDocument.SetString("/data/notificationTitle", "Свидетельство о поверке реле давления");
                }
                else
                {
                    xmlDocument.SetString("/data/notificationTitle", "Извещение о непригодности к применению реле давления");
                }

                // Blanks the lower range value and the zero test in the report.
                xmlDocument.SetString("/data/specification/lrv", String.Empty);
                xmlDocument.SetString("/data/testing/zero", String.Empty);
                // Maps each column name of the contact tables to its report heading, and the same
                // map serves both tables.
                Dictionary<String, String> columnNames = new Dictionary<string, string>();
                columnNames.Add("preset", "Поверочные точки");
                columnNames.Add("pressureUp", "Pсраб.пр.хода");
                columnNames.Add("pressureDown", "Pсраб.обр.хода");
                columnNames.Add("errorUp", "Погрешность пр.хода");
				columnNames.Add("errorDown", "Погрешность обр.хода");
				columnNames.Add("variation", "Вариация");
				
                xmlDocument.AddPointsTable("Определение основной погрешности и вариации первого контакта", columnNames, mDataLoads.Tables["contactPoints1"]);
                xmlDocument.AddPointsTable("Определение основной погрешности и вариации второго контакта", columnNames, mDataLoads.Tables["contactPoints2"]);
            }
            catch (Exception e)
            {
                // Errors are only logged, and the document filled so far is still returned.
                EventLogger.Instance.Log(e);
            }

            return (xmlDocument);
        }

		public event EventHandler<PointFixedEventArgs> PointFixed;

		// Raises PointFixed only when there is a subscriber, and the internal access limits
		// callers to this assembly.
		internal void CallPointFixed(bool checkCompleted, double value, ServiceApplication.Types.HartUnits units)
		{
			if (PointFixed != null)
			{
				PointFixed.Invoke(this, new PointFixedEventArgs(checkCompleted, value, units));
			}
		}

		// Does nothing while the check control has not been created or has been returned.
		public void GotoCheckPoint(ServiceApplication.Types.LoadPoint point, bool reverse)
		{
			if (mCheckControl != null)
				mCheckControl.SetControlValue(point, reverse);
		}

        public int ElectricChannel
        {
            get { return (0); }
        }

        private Variable mStoredPressure;
        private Variable mStoredSignal;

		public Variable StoredPressure { get { return (mStoredPressure); } }
		// Replaces the stored pressure variable, which the StoredPressure getter then returns.
		public void StoreMeasuredValue(Variable var)
        {
            lock (mStoredPressure)
            {
                mStoredPressure = var;
            }
        }

        public Variable StoredSignal { get { return (mStoredSignal); } }
        // Replaces the stored signal variable, which the StoredSignal getter then returns.
        public void StoreMeasuredSignal(Variable var)
        {
            lock (mStoredSignal)
            {
                mStoredSignal = var;
            }
        }

        // Returns -1 as the default point count.
        public int DefaultPointsCount { get { return (-1); } }

		#endregion

		#region Рабочая таблица
		// Revalidates the data and notifies ValueChanged subscribers after a row edit.
		private void SignalPart_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			CheckDataValid();
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}
		#endregion

        #region IElectricContactPart

        // Both tables are looked up by name in the current data set, so a data set assigned
        // through LoadsDataSet without these names yields null here.
        public DataTable TableContactPoints1 { get { return (mDataLoads.Tables["contactPoints1"]); } }

        public DataTable TableContactPoints2 { get { return (mDataLoads.Tables["contactPoints2"]); } }

		[LocalDisplayName(typeof(Properties.Resources), "ContactChannel1")]
		[TypeConverter(typeof(ContactTesterNameTypeConverter))]
		public string ContactChannel1
        {
            get { return (mContactChannel1); }
            set { mContactChannel1 = value; }
        }
        private string mContactChannel1;

        [TypeConverter(typeof(ContactTesterNameTypeConverter))]
        [LocalDisplayName(typeof(Properties.Resources), "ContactChannel2")]
        public string ContactChannel2
        {
            get { return (mContactChannel2); }
            set { mContactChannel2 = value; }
        }
        private string mContactChannel2;

        #endregion

		#region Описание поверяемого прибора
		[LocalDisplayName(typeof(Properties.Resources), "DescriptionFormat")]
		public String DescriptionFormat
		{
			get
			{
				return (mDescriptionFormat);
			}
			set
			{
				// The old format is kept so that it can be restored if formatting fails.
				String oldFormat = mDescriptionFormat;
				try
				{
					mDescriptionFormat = value;

					// GetDescription applies the new format at once, so an invalid format such as
					// "{2}" with only two arguments throws FormatException here. That jumps to the
					// catch before the options are updated.
					String newDescription = GetDescription();
					MessageBox.Show(newDescription, "Принят новый формат описания",
						MessageBoxButtons.OK, MessageBoxIcon.Information);

					// Сохранение опций
					SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
				}
				catch (Exception ex)
				{
					// Restores the previous format so that a rejected value never stays in effect.
					mDescriptionFormat = oldFormat;
					MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		private String mDescriptionFormat;

		public void SaveCheck()
		{
			try
			{
				#region Подготовка таблицы результатов поверки

				DataSet dataSetCheck = new DataSet("data");
				// The result table is built from the database template for check_checks and is
				// filled by the query below.
				dataSetCheck.Tables.Add(Database.Instance.GetTableTemplate("check_checks"));

				#endregion

				// If the database cannot be opened for this device, nothing is saved and only the
				// local data set is cleaned up.
				if (Database.Instance.Open(this))
				{
                    try
                    {
                        DataAdapter dataAdapter;
                        // All checks of this device are loaded, so the Select below can find an
                        // existing row with the current checkId among them.
                        String query = String.Format("SELECT " +
                            "check_checks .* " +
                            "FROM check_checks where check_checks.deviceId = '{0}';",
                            CheckData.CommonInfo.DeviceId);

                        DatabaseResult databaseResult = Database.Instance.GetTable(query, dataSetCheck, "check_checks", out dataAdapter);
                        if (databaseResult)
                        {
                            #region Добавление строки в таблицу

                            DataRow dataRow = null;
                            bool newRow = false;

                            // A known checkId updates its row when one matches, starts a new row
                            // when none does, and is rejected when two or more match.
                            if (mCheckData.CommonInfo.CheckId != Guid.Empty)
                            {
                                DataRow[] rows = dataSetCheck.Tables["check_checks"].Select(
                                    String.Format("checkId = '{0}'", mCheckData.CommonInfo.CheckId.ToString().ToLower()));

                                if (rows.Length == 1)
                                {
                                    dataRow = rows[0];
                                }
                                else if (rows.Length > 1)
                                {
                                    // This exception is caught below, so it is logged, the
                                    // database is closed and nothing is written.
                                    throw new Exception("В базе данных обнаружено две поверки с одним checkId.");
                                }
                                else
                                {
                                    dataRow = dataSetCheck.Tables["check_checks"].NewRow();
                                    newRow = true;
                                }
                            }
                            else
                            {
                                dataRow = dataSetCheck.Tables["check_checks"].NewRow();
                                newRow = true;

                                // A new check receives a fresh id, which is stored in the check
                                // data and so in the xmldata column.
                                mCheckData.CommonInfo.CheckId = Guid.NewGuid();
                            }

                            ((XmlDataContainer)mCheckData).SetString("/data/title", "pressure relay check data");

                            dataRow["checkId"] = mCheckData.CommonInfo.CheckId;
                            dataRow["deviceId"] = mCheckData.CommonInfo.DeviceId;
                            dataRow["checkDate"] = DateTime.Now;
                            mCheckData.CommonInfo.CheckDate = DateTime.Now;
                            // The interval in years becomes whole months through Convert.ToInt32,
                            // which rounds to the nearest integer. For example, 1.5 years gives 18
                            // months, and 0.04 years gives 0.48, which rounds to 0 months.
                            mCheckData.CommonInfo.NextCheckDate = DateTime.Now.AddMonths
                                (Convert.ToInt32(mCheckData.CommonInfo.CheckIntervalYears * 12));
                            dataRow["nextDate"] = mCheckData.CommonInfo.NextCheckDate;

                            #region Результаты проверки
                            double errorMax = 0.0;
                            double variationMax = 0.0;

                            // Both directions of both contacts are scanned, so errorMax is the
                            // largest error in absolute terms over all four columns. variationMax
                            // is likewise taken over the variation column of both tables.
                            GetMaxErrorAndVariation(mDataLoads.Tables["contactPoints1"], "errorUp", "variation", ref errorMax, ref variationMax);
                            GetMaxErrorAndVariation(mDataLoads.Tables["contactPoints1"], "errorDown", "variation", ref errorMax, ref variationMax);
                            GetMaxErrorAndVariation(mDataLoads.Tables["contactPoints2"], "errorUp", "variation", ref errorMax, ref variationMax);
                            GetMaxErrorAndVariation(mDataLoads.Tables["contactPoints2"], "errorDown", "variation", ref errorMax, ref variationMax);

                            mCheckData.ResultsInfo.AccuracyMax = errorMax;
                            mCheckData.ResultsInfo.VariationMax = variationMax;

                            Double accuracyLimit = mCheckData.Criterions.AccuracyLimit;
                            Double variationLimit = mCheckData.Criterions.VariationLimit;

                            List<String> notSuccessReasons = new List<string>();

                            // Each examination item with a non-empty id adds a reason to the list,
                            // and any reason alone makes the check fail.
                            if (mCheckData.ExaminationInfo.HermeticalId != Guid.Empty)
                            {
                                notSuccessReasons.Add("Герметичность: " + mCheckData.ExaminationInfo.HermeticalValue + ".");
                            }
                            if (mCheckData.ExaminationInfo.OperabilityId != Guid.Empty)
                            {
                                notSuccessReasons.Add("Работоспособность: " + mCheckData.ExaminationInfo.OperabilityValue + ".");
                            }
                            if (mCheckData.ExaminationInfo.RevisionId != Guid.Empty)
                            {
                                notSuccessReasons.Add("Внешний осмотр: " + mCheckData.ExaminationInfo.RevisionValue + ".");
                            }
                            if (mCheckData.ExaminationInfo.ZeroId != Guid.Empty)
                            {
                                notSuccessReasons.Add("Установка нуля: " + mCheckData.ExaminationInfo.ZeroValue + ".");
                            }

                            // Magnitudes are compared, so the sign of the limit does not matter.
                            // For example, an error of -0.8 against a limit of 1.0, a variation of
                            // 0.5 against 0.6 and no examination reasons together give "Годен".
                            if (Math.Abs(errorMax) <= Math.Abs(accuracyLimit) &&
                                Math.Abs(variationMax) <= Math.Abs(variationLimit) && notSuccessReasons.Count == 0)
                            {
                                dataRow["successful"] = 1;
                                mCheckData.ResultsInfo.Success = true;
                                mCheckData.ResultsInfo.Conclusion = "Годен";
                            }
                            else
                            {
                                dataRow["successful"] = 0;
                                mCheckData.ResultsInfo.Conclusion = "Не годен";
                                mCheckData.ResultsInfo.Success = false;
                            }
                            // The accuracy and variation reasons are added only after the verdict
                            // is set, so they appear in the comment without changing the decision
                            // already made.
                            if (Math.Abs(errorMax) > Math.Abs(accuracyLimit))
                            {
                                mCheckData.ResultsInfo.AccuracyMessage = "Погрешность превышает допустимые пределы.";
                                notSuccessReasons.Add("Погрешность превышает допустимые пределы.");
                            }
                            else
                            {
                                mCheckData.ResultsInfo.AccuracyMessage = String.Empty;
                            }
                            if (Math.Abs(variationMax) > Math.Abs(variationLimit))
                            {
                                mCheckData.ResultsInfo.VariationMessage = "Вариация превышает допустимые пределы.";
                                notSuccessReasons.Add("Вариация превышает допустимые пределы.");
                            }
                            else
                            {
                                mCheckData.ResultsInfo.VariationMessage = String.Empty;
                            }

                            // Reasons are joined with line breaks, so a passing check gets an
                            // empty comment.
                            mCheckData.ResultsInfo.Comment = String.Join("\n", notSuccessReasons.ToArray());
                            #endregion

                            StringWriter stringWriter = new StringWriter();
                            // Both contact tables are written without schema into a single XML
                            // text in the pointsTable column.
                            mDataLoads.WriteXml(stringWriter, XmlWriteMode.IgnoreSchema);
                            dataRow["pointsTable"] = stringWriter.ToString();

                            dataRow["xmldata"] = ((XmlDataContainer)mCheckData).GetXml();

                            // An existing row was edited in place, and only a new row needs to be
                            // added to the table.
                            if (newRow)
                            {
                                dataSetCheck.Tables["check_checks"].Rows.Add(dataRow);
                            }
                            #endregion

                            if (Database.Instance.UpdateTable(dataSetCheck, "check_checks", dataAdapter))
                            {
                                // LastCheckSave moves forward only when the database update
                                // reports success.
                                mLastCheckSave = DateTime.Now;
                            }
                        }

                        dataAdapter.Dispose();
                    }
                    catch (Exception e)
                    {
                        EventLogger.Instance.Log(e);
                    }
                    finally
                    {
                        Database.Instance.Close(this);
                    }
				}

				// The local data set is released whether or not the database was opened.
				dataSetCheck.Tables["check_checks"].Clear();
				dataSetCheck.Tables.Clear();
				dataSetCheck.Dispose();
			}
			catch (Exception ex)
			{
				EventLogger.Instance.Log(ex);
			}
		}

        public global::System.DateTime LastCheckSave
        {
            get { return (mLastCheckSave); }
        }

        private DateTime mLastCheckSave;


        public void GetMaxErrorAndVariation(DataTable table, string columnError, string columnVariation, ref double errorMax, ref double variationMax)
        {
            double value;
            // The value with the larger magnitude wins and keeps its sign. For example, with
            // errorMax at 0.3, a cell of -0.5 makes errorMax -0.5. Because the comparison is
            // strict, a tie keeps the earlier value.
            foreach (DataRow row in table.Rows)
            {
                // Cells go through Convert.ToString and TryParse, so a DBNull cell becomes an
                // empty string and is skipped.
                if (Double.TryParse(Convert.ToString(row[columnError]), out value) && (Math.Abs(value) > Math.Abs(errorMax)))
                {
                    errorMax = value;
                }

                if (Double.TryParse(Convert.ToString(row[columnVariation]), out value) && (Math.Abs(value) > Math.Abs(variationMax)))
                {
                    variationMax = value;
                }
            }
        }

		#endregion

		#region IDeviceVariabled Members
        public bool GetValue(Guid varId)
        {
             throw new Exception("The method or operation is not implemented.");
        }

		/// @brief Получить множество поддерживаемых сигналов от устройства
		public Guid[] SupportedSignals
		{
			get
			{
				// Reports the pressure variable as the single supported signal.
				return new Guid[] { mPmeas.VarId };
			}
		}

		/// @brief Получить информацию о сигнале
		public Variable GetVariable(Guid varId)
		{
			// Any id other than the pressure variable's gives null.
			if (varId == mPmeas.VarId)
				return mPmeas;
			return null;
		}

		/// @brief Получить диапазон измерения сигнала (вариация остаётся на совести потребителя)
		public bool GetLimits
			(
			Guid varId,   // Идентификатор сигнала
			bool includeSlave,
			LoadPoint desiredUrv, LoadPoint desiredLrv, // Запрашиваемый диапазон
			out LoadPoint availableUrv, out LoadPoint availableLrv, out double accuracy,  // Фактичеcкий предел измерений и предел основной допускаемой вариации выходного сигнала
			System.Collections.Generic.List<string> descriptions // Добавить описание к устройству
			)
		{
			// By default the limits are zero kilopascals and the result is false, while accuracy
			// is filled in for every id.
			bool result = false;
			availableUrv = new LoadPoint(0, ServiceApplication.Types.HartUnits.kilopascals);
			availableLrv = new LoadPoint(0, ServiceApplication.Types.HartUnits.kilopascals);
			accuracy = this.mCheckData.CommonInfo.AccuracyLimit;
			// Only the pressure id yields the variable's own range and units. In that case
			// descriptions must not be null, because a "name № serial КТ accuracy" line is
			// appended to it.
			if (varId == Variable.PressureId)
			{
				availableUrv = new LoadPoint(mPmeas.URV, mPmeas.UsedUnits);
				availableLrv = new LoadPoint(mPmeas.LRV, mPmeas.UsedUnits);
				descriptions.Add(string.Format("{0} № {1} КТ {2}",
					this.mPluginInfo.Name,
					this.mCheckData.CommonInfo.SerialNumber,
					accuracy));
				result = true;
			}
			return result;
		}

		/// @brief Задать установку нуля на устройстве
		public bool SetZero(Guid varId)
		{
			throw new Exception("Method not implemented");
		}

		/// @brief Считать последнее измеренное значение
		public bool GetLastValue()
		{
			throw new Exception("Method not implemented");
		}

		/// @brief Задать единицы измерения выходного значения
		public bool SetUnits
			(
			ServiceApplication.Types.HartUnits units // Единицы измерения
			)
		{
			// Accepts any units and reports success without changing anything.
			return true;
		}

		/// @brief Задать диапазон измерения входного значения
		public bool SetRange
			(
			Guid varId,
			LoadPoint urv, LoadPoint lrv // Диапазон
			)
		{
			// Accepts any range and reports success without changing anything.
			return true;
		}

		/// @brief Определить основную допускаемую вариацию выходного знаения или его создание
		public bool GetAccuracy
			(
			Guid varId,
			out double accuracy,  // Предел допускаемой вариации выходного сигнала
			System.Collections.Generic.List<string> descriptions // Добавить описание к устройству
			)
		{
			bool result = false;
			// Accuracy is filled in for every id, but only the pressure id appends a description
			// and returns true.
			accuracy = this.mCheckData.CommonInfo.AccuracyLimit;
			if (varId == Variable.PressureId)
			{
				descriptions.Add(string.Format("{0} № {1} КТ {2}",
					this.mPluginInfo.Name,
					this.mCheckData.CommonInfo.SerialNumber,
					accuracy));
				result = true;
			}
			return result;
		}

		public string GetDescription()
		{
			// Fills {0} with the serial number and {1} with the accuracy limit. A format using any
			// other index throws, and the DescriptionFormat setter relies on that to reject it.
			return (String.Format(mDescriptionFormat,
			this.mCheckData.CommonInfo.SerialNumber,
			this.mCheckData.CommonInfo.AccuracyLimit));
		}
		#endregion

		#region Ручное управление
		public void PressureStartUp()
		{
			// Manual pressure commands reach the check control only while it exists.
			if (this.mCheckControl != null)
				mCheckControl.PressureStartUp();
		}
		public void PressureStartDown()
		{
			if (this.mCheckControl != null)
				mCheckControl.PressureStartDown();
		}
		#endregion

		public override string SerialNumber
		{
			get
			{
				return mCheckData.CommonInfo.SerialNumber;
			}
			set
			{
				// The serial number lives in the check data, so it flows into the saved XML and
				// descriptions. The base class is then notified of the change.
				mCheckData.CommonInfo.SerialNumber = value;
				base.CallSerialNumberChanged();
			}
		}
	}
}
