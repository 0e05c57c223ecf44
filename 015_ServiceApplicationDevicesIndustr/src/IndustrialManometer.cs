/*
 * Models one industrial pressure gauge under check: its settings, its contact setpoints, the table
 * of measured check points, the check verdict and the data for the printed report. Settings arrive
 * through the property setters or LoadFromXml; each setter revalidates (CheckDataValid) and raises
 * ValueChanged, and SaveToXml writes the settings back out. The check controls fill the tables in
 * mDataLoads. InitFinalCheck writes the error and variation limits into mCheckData.Criterions and
 * may call SaveCheck. SaveCheck judges the points against those limits, records the verdict in
 * mCheckData and stores both in the database. GetReportData then builds the report from the same
 * mCheckData and mDataLoads, so these two objects are the state the whole class shares.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Types;
using ServiceApplication.Check.Common;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;
using ServiceApplication.Check.CheckMath;

namespace ServiceApplication.Devices.IndustrialManometer
{
	/// <summary>
	/// Класс описывает устройство проверки индустриальных манометров с указанием индивидуальных характеристик.
	/// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList("InstanceName", "Pmeas", "ContactChannel1", "ContactChannel2")]
	public class IndustrialManometer : DeviceBase, ICheckingDevice, IDeviceMeasuring, IDeviceCommon, ILibraryControl, IDisposable, IDeviceVariabled, IElectricContactPart
	{
        /// <summary>
        /// The single pressure variable this device measures. It is the only id in SupportedSignals
        /// and the only variable GetVariable returns. Its load series is filled by LoadFromXml and
        /// written back into the device record by SaveCheck.
        /// </summary>
        private Variable mPmeas;
        /// <summary>
        /// Counts as valid only within 10..1000 inclusive (see CheckDataValid); the constructor
        /// starts it at 160.
        /// </summary>
        private double mDivisionCount;
        /// <summary>
        /// Must be greater than zero for IsDataValid to be true; the constructor starts it at 0.1.
        /// </summary>
        private double mStep;
        /// <summary>
        /// Created on first GetCustomDataControl and disposed by ReturnCustomDataControl. While it
        /// exists, LoadFromXml refreshes it.
        /// </summary>
        private ControlIndustrialManometerInfo mControlEdit;
        private XmlCheckData mCheckData;
        /// <summary>
        /// Holds the two contact setpoint tables preset1 and preset2, which are persisted under the
        /// presets element of SaveToXml. Adding, changing or deleting any row revalidates and
        /// raises ValueChanged.
        /// </summary>
        private DataSet mDataPresets;
        /// <summary>
        /// Saved and loaded with the other settings, but CheckDataValid does not test it; it starts
        /// at 1.
        /// </summary>
        private double mContactsMaxError;
        private double mContactsMaxVariation;
        /// <summary>
        /// Exists only when GetCheckControl found setpoint rows. While it is null, PressureStartUp
        /// and PressureStartDown do nothing.
        /// </summary>
        private ElectricContactsControl mElectricContactsControl;
        private string mContactChannel1;
        private string mContactChannel2;
        private Control mCheckControl;
        /// <summary>
        /// Stays at DateTime.MinValue until SaveCheck first gets a successful update of the
        /// check_checks table.
        /// </summary>
        private DateTime mLastCheckSave;
        private CheckStateData mCheckStateData;
        private CurrentCheckState mCheckState;
        private string mDescriptionFormat;
        private DataValidator mValidator;
        /// <summary>
        /// Replaced as a whole by StoreMeasuredValue; the getter returns whichever instance was
        /// stored last.
        /// </summary>
        private Variable mStoredPressure;
        private Variable mStoredSignal;

        public event EventHandler ValueChanged;

		public IndustrialManometer(IHostWindow hostWindow)
			: base(hostWindow)
		{
            // Must be assigned before the description format default below, which reads
            // mPluginInfo.Name.
            this.mPluginInfo = new PluginInfo();

            this.mPmeas = new Variable(
                Variable.PressureId,
                "Pmeas",
                "Давление",
                new HartUnits[] { HartUnits.kilopascals, HartUnits.pascals });

            // Both defaults pass CheckDataValid, so a new instance starts with IsDataValid true.
            this.mDivisionCount = 160;
            this.mStep = 0.1;
            CheckDataValid();

            this.mDataPresets = new System.Data.DataSet("dataset");
            this.mDataPresets.Tables.Add("preset1");
            this.mDataPresets.Tables.Add("preset2");

            // Auto-increment ids let the editors add setpoint rows without supplying a key.
            this.mDataPresets.Tables["preset1"].Columns.Add("id", typeof(Int32)).AutoIncrement = true;
            this.mDataPresets.Tables["preset1"].Columns.Add("value", typeof(Double));

            this.mDataPresets.Tables["preset2"].Columns.Add("id", typeof(Int32)).AutoIncrement = true;
            this.mDataPresets.Tables["preset2"].Columns.Add("value", typeof(Double));

            // Row changes and row deletions go to the same handler, so every edit of either preset
            // table revalidates and notifies listeners.
            this.mDataPresets.Tables["preset1"].RowChanged += this.SignalPart_RowChanged;
            this.mDataPresets.Tables["preset2"].RowChanged += this.SignalPart_RowChanged;
            this.mDataPresets.Tables["preset1"].RowDeleted += this.SignalPart_RowChanged;
            this.mDataPresets.Tables["preset2"].RowDeleted += this.SignalPart_RowChanged;

            this.mCheckData = new XmlCheckData();

            // The allowed check methods are a flag combination; any of the three may be chosen for
            // this device.
            this.mCheckData.ConditionInfo.AllowedCheckMethods =
                CheckMethod.ByErrorDifference | CheckMethod.ByChecking | CheckMethod.ByStandart;

            this.mElectricContactsControl = null;

            // The "points" table is keyed by id but does not auto-increment, so whoever fills it
            // must supply unique ids; adding a duplicate id violates the primary key and throws.
            this.mDataLoads = new DataSet("load");
            DataTable points = this.mDataLoads.Tables.Add("points");

            points.Columns.Add("id", typeof(Int32));
            points.Columns.Add("point", typeof(Double));
            points.Columns.Add("scaleValue", typeof(Double));
            points.Columns.Add("standartValue", typeof(Double));
            points.Columns.Add("error", typeof(Double));
            points.Columns.Add("variation", typeof(Double));
            points.PrimaryKey = new DataColumn[] { points.Columns["id"] };

            // The two contact tables share one layout: the setpoint, the pressures at which the
            // contact trips on the forward and reverse strokes, their errors and the variation.
            DataTable contactPoints1 = this.mDataLoads.Tables.Add("contactPoints1");
            DataTable contactPoints2 = this.mDataLoads.Tables.Add("contactPoints2");

            contactPoints1.Columns.Add("id", typeof(Int32)).AutoIncrement = true;
            contactPoints1.PrimaryKey = new DataColumn[] { contactPoints1.Columns["id"] };
            contactPoints1.Columns.Add("preset", typeof(Double));
            contactPoints1.Columns.Add("pressureUp", typeof(Double));
            contactPoints1.Columns.Add("pressureDown", typeof(Double));
            contactPoints1.Columns.Add("errorUp", typeof(Double));
            contactPoints1.Columns.Add("errorDown", typeof(Double));
            contactPoints1.Columns.Add("variation", typeof(Double));

            contactPoints2.Columns.Add("id", typeof(Int32)).AutoIncrement = true;
            contactPoints2.PrimaryKey = new DataColumn[] { contactPoints2.Columns["id"] };
            contactPoints2.Columns.Add("preset", typeof(Double));
            contactPoints2.Columns.Add("pressureUp", typeof(Double));
            contactPoints2.Columns.Add("pressureDown", typeof(Double));
            contactPoints2.Columns.Add("errorUp", typeof(Double));
            contactPoints2.Columns.Add("errorDown", typeof(Double));
            contactPoints2.Columns.Add("variation", typeof(Double));

            this.mCheckControl = null;

            this.mLibControl = null;
            this.mContactsMaxError = 1;
            this.mContactsMaxVariation = 1;
			mLastCheckSave = DateTime.MinValue;
			mCheckStateData = null;
			// The double braces survive the first Format, so a plugin named "Name" gets "Name №
			// {0} КТ {1}". GetDescription later fills {0} with the serial number and {1} with the
			// accuracy limit.
			mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
			if (String.IsNullOrEmpty(mDescriptionFormat))
			{
				mDescriptionFormat = String.Format("{0} № {{0}} КТ {{1}}", mPluginInfo.Name);
			}

			// The results start as failed, so a check that never reaches SaveCheck reports the
			// gauge as unfit.
			mCheckData.ResultsInfo.Success = false;
			mCheckData.ResultsInfo.Conclusion = "Не годен";
			mCheckData.ResultsInfo.Comment = "Поверка не завершена";

			// The stored pressure and signal start as placeholder variables in pascals and
			// milliamperes until the Store methods replace them.
			mStoredPressure = new Variable(
				Variable.PressureId,
				"StoredPressure",
				"StoredPressure",
				new HartUnits[] { HartUnits.pascals }
				);

			mStoredSignal = new Variable(
				Variable.CurrentId,
				"StoredSignal",
				"StoredSignal",
				new HartUnits[] { HartUnits.milliamperes }
				);
		}

		#region public properties

        /// <summary>
        /// Измеряемое давление.
        /// </summary>
        [VariableEditorOptions(
            true,
            AllowReverse = true,
            ReverseDefault = true)]
        [LocalDisplayName(typeof(Properties.Resources), "Pmeas")]
        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public Variable Pmeas 
        {
            // Setting a new variable also changes what SupportedSignals, GetVariable and GetLimits
            // report, since all of them read this field.
            get { return this.mPmeas; }
            set { this.mPmeas = value; }
        }

        /// <summary>
        /// Each preset table is detached from the handler only if it is present. The edit and
        /// data-operation controls are released before base.Dispose. Saving Options last writes any
        /// DescriptionFormat accepted during the session to disk.
        /// </summary>
        public override void Dispose()
        {
            if (this.mDataPresets.Tables.Contains("preset1"))
            {
                this.mDataPresets.Tables["preset1"].RowChanged -= this.SignalPart_RowChanged;
                this.mDataPresets.Tables["preset1"].RowDeleted -= this.SignalPart_RowChanged;
            }

            if (this.mDataPresets.Tables.Contains("preset2"))
            {
                this.mDataPresets.Tables["preset2"].RowChanged -= this.SignalPart_RowChanged;
                this.mDataPresets.Tables["preset2"].RowDeleted -= this.SignalPart_RowChanged;
            }

            this.ReturnCustomDataControl();
            this.ReturnDataOperationControl();

            base.Dispose();

            SavedContainer<Options>.Save();
        }
        #endregion

        #region abstract DevicePart members
        /// <summary>
        /// Заводской номер устройства, данные о котором редактируются.
        /// </summary>
        public override string SerialNumber
        {
            get
            {
                // The serial number lives inside the check data, so it goes into the report XML
                // and into the stored xmldata together with the other results.
                return this.mCheckData.CommonInfo.SerialNumber;
            }
            set
            {
                this.mCheckData.CommonInfo.SerialNumber = value;
                // Listeners are told after the value is stored, so they read the new serial
                // number.
                this.CallSerialNumberChanged();
            }
        }
        #endregion

        #region specific device members

        protected override Control MainControlCreate()
        {
            // The main control is a CheckDetails view bound to this device instance.
            return new CheckDetails(this);
        }

		/// <summary>
		/// Цена деления шкалы манометра >=10 <=1000.
		/// </summary>
		public double DivisionCount
		{
			get
			{
				return this.mDivisionCount;
			}
			set
			{
				// The value is stored even when it is out of range. For example, 5 is kept,
				// CheckDataValid sets IsDataValid to false, and listeners are still notified.
				this.mDivisionCount = value;

                CheckDataValid();

                if (this.ValueChanged != null)
                    this.ValueChanged(this, EventArgs.Empty);
            }
		}

		/// <summary>
		/// Величина шага изменения выходного сигнала, указывается в процентах.
		/// </summary>
		public double Step
		{
			get
			{
				return this.mStep;
			}
			set
			{
				// A step of 0 or less is kept but makes IsDataValid false.
				this.mStep = value;

                CheckDataValid();

                if (this.ValueChanged != null)
                    this.ValueChanged(this, EventArgs.Empty);
            }
		}

        /// <summary>
        /// Максимальное значение погрешности контактов.
        /// </summary>
        public double ContactsMaxError
        {
            get
            {
                return this.mContactsMaxError;
            }
            set
            {
                // The contact limits do not affect validity, but the setter still revalidates and
                // notifies so that bound views refresh.
                this.mContactsMaxError = value;

                CheckDataValid();

                if (this.ValueChanged != null)
                    this.ValueChanged(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Максимальное значение вариации контактов.
        /// </summary>
        public double ContactsMaxVariation
        {
            get
            {
                return this.mContactsMaxVariation;
            }
            set
            {
                this.mContactsMaxVariation = value;

                CheckDataValid();

                if (this.ValueChanged != null)
                    this.ValueChanged(this, EventArgs.Empty);
            }
        }
        #endregion

		#region описание устройства

		/// <summary>
		/// Описание с указанием полей для подстановки.
		/// </summary>
		[LocalDisplayName(typeof(Properties.Resources), "DescriptionFormat")]
		public String DescriptionFormat
		{
			get { return mDescriptionFormat; }
			set
			{
				// The new format is tried at once through GetDescription. String.Format throws on
				// a malformed template, such as "{2}" with only two arguments or an unbalanced
				// brace, and the catch then restores the previous format and shows the error.
				string oldFormat = mDescriptionFormat;
				try
				{
					mDescriptionFormat = value;
					string description = GetDescription();
					MessageBox.Show((IWin32Window)mHostWindow.Win, description, "Принят новый формат описания", MessageBoxButtons.OK, MessageBoxIcon.Information);

					// Сохраняем введенный шаблон, чтобы при следующем создании экземпляра класса использовать запомненное значение.
					SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
				}
				catch (Exception ex)
				{
					mDescriptionFormat = oldFormat;
					MessageBox.Show((IWin32Window)mHostWindow.Win, ex.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		#endregion

		#region IPlugin Interface

		/// <summary>
		/// Each setting element is optional; a missing one leaves the current value. Numbers are
		/// parsed with the invariant culture, so "0.5" reads the same under any locale. Any
		/// exception ends the load in the empty catch, and fields assigned before the failure keep
		/// their new values.
		/// </summary>
		public void LoadFromXml(String xml)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(xml);

				XmlReplacer.Replace(xmlDocument);

				XmlNode nodeRoot = xmlDocument.DocumentElement;

				// Fields are assigned directly rather than through the properties, so validation
				// and ValueChanged run once at the end instead of once per setting.
				if (nodeRoot["step"] != null)
				{
					this.mStep = Convert.ToDouble(nodeRoot["step"].InnerText, CultureInfo.InvariantCulture);
				}
				if (nodeRoot["divisionCount"] != null)
				{
					this.mDivisionCount = Convert.ToDouble(nodeRoot["divisionCount"].InnerText, CultureInfo.InvariantCulture);
				}
                if (nodeRoot["contactsMaxError"] != null)
                {
                    this.mContactsMaxError = Convert.ToDouble(nodeRoot["contactsMaxError"].InnerText, CultureInfo.InvariantCulture);
                }
                if (nodeRoot["contactsMaxVariation"] != null)
                {
                    this.mContactsMaxVariation = Convert.ToDouble(nodeRoot["contactsMaxVariation"].InnerText, CultureInfo.InvariantCulture);
                }
                // Only the first child of loads is wrapped in a new data document. SaveCheck reads
                // the series back through DocumentElement.FirstChild, so the two shapes match. An
                // empty loads element gives a null FirstChild, ImportNode throws, and the catch
                // also skips the presets.
                if (nodeRoot["loads"] != null)
                {
                    XmlNode nodeLoads = nodeRoot["loads"];
                    XmlDocument xmlDocVariable = new XmlDocument();
                    xmlDocVariable.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><data/>");
                    XmlNode nodeVarList = xmlDocVariable.DocumentElement;
                    nodeVarList.AppendChild(xmlDocVariable.ImportNode(nodeLoads.FirstChild, true));

                    this.mPmeas.XmlLoadSeries = xmlDocVariable;
                }

                // The element content is the DataSet XML that SaveToXml writes. The rows read are
                // added to preset1 and preset2 without clearing those tables first.
                XmlNode nodePresets = nodeRoot["presets"];
                if (nodePresets != null)
                {
                    StringReader reader = new StringReader(nodePresets.InnerXml);
                    this.mDataPresets.ReadXml(reader);
                }

                // Refreshes the edit control, if it is open, so it shows the loaded numbers.
                if (this.mControlEdit != null)
                    this.mControlEdit.UpdateValues();

                CheckDataValid();

                if (this.ValueChanged != null)
                    this.ValueChanged(this, EventArgs.Empty);
			}
			catch
			{
				//Игнорируем ошибки чтения Xml устройства.
			}
		}

		/// <summary>
		/// Writes the type marker, the four numeric settings in the invariant culture (a step of
		/// 0.1 becomes "0.1"), and the setpoint tables. The load series is not written here;
		/// SaveCheck stores it in the device record instead.
		/// </summary>
		public String SaveToXml()
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data/>");

			XmlNode nodeRoot = xmlDocument.DocumentElement;

			nodeRoot.AppendChild(xmlDocument.CreateElement("type")).InnerText = "industrial";

            nodeRoot.AppendChild(xmlDocument.CreateElement("step")).InnerText =
				Convert.ToString(this.mStep, CultureInfo.InvariantCulture);
			nodeRoot.AppendChild(xmlDocument.CreateElement("divisionCount")).InnerText =
				Convert.ToString(this.mDivisionCount, CultureInfo.InvariantCulture);
            nodeRoot.AppendChild(xmlDocument.CreateElement("contactsMaxError")).InnerText =
                Convert.ToString(this.mContactsMaxError, CultureInfo.InvariantCulture);
            nodeRoot.AppendChild(xmlDocument.CreateElement("contactsMaxVariation")).InnerText =
                Convert.ToString(this.mContactsMaxVariation, CultureInfo.InvariantCulture);

            // insert presets
            string presetsString = this.mDataPresets.GetXml();
            XmlNode nodePresets = nodeRoot.AppendChild(xmlDocument.CreateElement("presets"));
            // Assigning InnerXml parses the string into child nodes rather than storing it as
            // escaped text.
            nodePresets.InnerXml = presetsString;

            return xmlDocument.InnerXml;
		}
        #endregion

        #region IDataValidatable Interface

        private bool mValid;

        public bool IsDataValid
        {
            get { return mValid; }
        }

        /// <summary>
        /// Only the division count and the step decide validity. For example, 160 and 0.1 pass,
        /// 1000 passes because the bounds are inclusive, and 1001 or a step of 0 fails. The result
        /// is cached in mValid for IsDataValid.
        /// </summary>
        private bool CheckDataValid()
        {
            bool result = true;

            if (this.mDivisionCount < 10 || this.mDivisionCount > 1000)
                result = false;

            if (this.mStep <= 0)
                result = false;

            this.mValid = result;

            return result;
        }
        #endregion

        #region ILibraryPart Members
        /// <summary>
        /// Created lazily and reused, so repeated calls return the same control until
        /// ReturnCustomDataControl disposes it.
        /// </summary>
        public Control GetCustomDataControl()
        {
            if (this.mControlEdit == null)
                this.mControlEdit = new ControlIndustrialManometerInfo(this);

            return this.mControlEdit;
        }

        public void ReturnCustomDataControl()
        {
            if (this.mControlEdit != null)
            {
                this.mControlEdit.Dispose();
                this.mControlEdit = null;
            }
        }

        private DataSet mDataLoads;

        public DataSet LoadsDataSet { get { return this.mDataLoads; } set { this.mDataLoads = value; } }

        /// <summary>
        /// The contact check panel is added only when the control is first created. Setpoints added
        /// later appear only after ReturnCheckControl and a new call to this method.
        /// </summary>
        public Control GetCheckControl()
        {
            if (this.mCheckControl == null)
            {
                this.mCheckControl = new CheckControl(this);
                // Уставки контактов заданы: под таблицей точек показывается проверка контактов.
                if (this.TablePreset1.Rows.Count > 0 || this.TablePreset2.Rows.Count > 0)
                {
                    this.mElectricContactsControl = new ElectricContactsControl(this);
                    this.mElectricContactsControl.Dock = DockStyle.Bottom;
                    this.mCheckControl.Controls.Add(this.mElectricContactsControl);
                }
            }

            return this.mCheckControl;
        }

        public void ReturnCheckControl()
        {
            if (this.mCheckControl != null)
            {
                // Disposing the parent control also disposes the contact panel docked inside it,
                // so that field only needs clearing.
                this.mCheckControl.Dispose();
                this.mCheckControl = null;
                this.mElectricContactsControl = null;
            }
        }

        /// <summary>
        /// Builds three chart series from the points table and splits the rows by position at
        /// middleIndex = Count / 2. With 11 rows the middle index is 5: rows 0–5 form the forward
        /// stroke and rows 5–10 the reverse, so the middle row joins the two curves. Rows whose
        /// point or error does not parse, such as DBNull, which converts to an empty string, are
        /// skipped but still advance the index. Variation is plotted only for reverse-half rows.
        /// </summary>
        public void GetPoints(XmlNode node)
        {
            // Removes the series from any earlier call, so the node holds only this call's data.
            node.RemoveAll();
            DataTable table = this.mDataLoads.Tables["points"];

            XmlNode nodePointsA = node.AppendChild(node.OwnerDocument.CreateElement("serie"));
            nodePointsA.Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = "Прямой ход";
            nodePointsA.Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = System.Drawing.Color.Blue.Name;

            XmlNode nodePointsB = node.AppendChild(node.OwnerDocument.CreateElement("serie"));
            nodePointsB.Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = "Обратный ход";
            nodePointsB.Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = System.Drawing.Color.Green.Name;

            XmlNode nodePointsV = node.AppendChild(node.OwnerDocument.CreateElement("serie"));
            nodePointsV.Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = "Вариация";
            nodePointsV.Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = System.Drawing.Color.Gray.Name;

            double point, error, variation;
            Int32 index = 0;
            int middleIndex = table.Rows.Count / 2;

            foreach (DataRow dr in table.Rows)
            {
                if (Double.TryParse(Convert.ToString(dr["point"]), out point) &&
                    Double.TryParse(Convert.ToString(dr["error"]), out error))
                {
                    if (index <= middleIndex)
                    {
                        XmlNode nodePoint = nodePointsA.AppendChild(node.OwnerDocument.CreateElement("point"));
                        nodePoint.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value = Convert.ToString(point, CultureInfo.InvariantCulture);
                        nodePoint.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value = Convert.ToString(error, CultureInfo.InvariantCulture);
                    }

                    if (index >= middleIndex)
                    {
                        XmlNode nodePoint = nodePointsB.AppendChild(node.OwnerDocument.CreateElement("point"));
                        nodePoint.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value = Convert.ToString(point, CultureInfo.InvariantCulture);
                        nodePoint.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value = Convert.ToString(error, CultureInfo.InvariantCulture);

                        variation = 0;
                        if (Double.TryParse(Convert.ToString(dr["variation"]), out variation))
                        {
                            XmlNode nodeVariation = nodePointsV.AppendChild(node.OwnerDocument.CreateElement("point"));
                            nodeVariation.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value = Convert.ToString(point, CultureInfo.InvariantCulture);
                            nodeVariation.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value = Convert.ToString(variation, CultureInfo.InvariantCulture);
                        }
                    }
                }
                index++;
            }
        }
        #endregion

        #region ICheckingDevice Members

        /// <summary>
        /// The limits default to the common accuracy and variation limits with gamma 1. When
        /// UseGammaK is set, MathIndustrialManometer computes replacement values from AlphaP.
        /// SaveCheck and ValidateRow compare against the Criterions values written here.
        /// </summary>
        public void InitFinalCheck()
        {
            double accuracy = this.mCheckData.CommonInfo.AccuracyLimit;
            double variation = this.mCheckData.CommonInfo.VariationLimit;
            double gamma = 1.0;

            //Требуется пересчет пределов погрешности с учетом коэффициента gamma
            if (this.mCheckData.ConditionInfo.UseGammaK)
            {
                MathIndustrialManometer.GetAccuracyAndVariationLimits(
                    this.mCheckData.Criterions.AlphaP,
                    this.mCheckData.CommonInfo.AccuracyLimit,
                    this.mCheckData.CommonInfo.VariationLimit,
                    out gamma,
                    out accuracy,
                    out variation);
            }

            this.mCheckData.Criterions.AccuracyLimit = accuracy;
            this.mCheckData.Criterions.VariationLimit = variation;
            this.mCheckData.Criterions.GammaK = gamma;

            // Saves immediately only when the examination data is not valid.
            if (!this.mCheckData.ExaminationInfo.Valid)
            {
                this.SaveCheck();
            }
        }

        /// <summary>
        /// Получает параметры электрического сигнала устройства,
        /// соответствующие пределам диапазона сигналов устройства,
        /// а также идентификатор переменной этого сигнала.
        /// </summary>
        /// <param name="electricSignalId">Идентификатор переменой электрического сигнала.</param>
        /// <param name="minimumSignal">Минимальный электрический сигнал устройства.</param>
        /// <param name="maximumSignal">Максимальный электрический сигнал устройтва.</param>
        /// <remarks>Метод возвращает true, если устройство поддерживает электрические сигналы.</remarks>
        public bool GetElectricParameters(out Guid electricSignalId, out LoadPoint minimumSignal, out LoadPoint maximumSignal)
        {
            // Reports that the device has no electric signal: an empty id, default load points and
            // false.
            electricSignalId = Guid.Empty;
            minimumSignal = new LoadPoint();
            maximumSignal = new LoadPoint();

            return false;
        }
        #endregion

        #region IReportProvider Members

        /// <summary>
        /// Возвращает данные для печати протокола поверки.
        /// </summary>
        /// <param name="type">Тип отчета.</param>
        /// <returns>Данные для отчета.</returns>
        public XmlReportDocument GetReportData(ReportType type)
        {
            // The report starts from the check data XML and then gets the titles, the point tables
            // and the chart. An exception is logged and the partly filled document is still
            // returned.
            XmlReportDocument xmlData = new XmlReportDocument();
            xmlData.LoadXml(this.mCheckData.GetXml());

            try
            {
                xmlData.SetString("/data/title", "Протокол поверки технического манометра");
                // The notification title depends on the verdict SaveCheck last stored.
                if (this.mCheckData.ResultsInfo.Success)
                {
                    xmlData.SetString("/data/notificationTitle", "Свидетельство о поверке технического манометра");
                }
                else
                {
                    xmlData.SetString("/data/notificationTitle", "Извещение о непригодности к применению технического манометра");
                }

                // The unit name is appended to each column heading of the main table.
                String units = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mCheckData.CommonInfo.Units);

                Dictionary<String, String> mapTitles = new Dictionary<string, string>();
                mapTitles.Add("point", "Поверочные точки, " + units);
                mapTitles.Add("scaleValue", "Показания манометра, " + units);
                mapTitles.Add("standartValue", "Показания эталона, " + units);
                mapTitles.Add("error", "Погрешность, %");
                mapTitles.Add("variation", "Вариация, %");

                xmlData.AddPointsTable("Определение основной погрешности и вариации", mapTitles, this.mDataLoads.Tables["points"]);

                // Each contact table is added only when it has rows. The title map is cleared
                // first so it holds only the contact column names.
                if (this.mDataLoads.Tables["contactPoints1"].Rows.Count > 0)
                {
                    mapTitles.Clear();
                    mapTitles.Add("preset", "Поверочные точки");
                    mapTitles.Add("pressureUp", "Pсраб.пр.хода");
                    mapTitles.Add("pressureDown", "Pсраб.обр.хода");
                    mapTitles.Add("errorUp", "Погрешность пр.хода");
                    mapTitles.Add("errorDown", "Погрешность обр.хода");
                    mapTitles.Add("variation", "Вариация");

                    xmlData.AddPointsTable("Определение основной погрешности и вариации первого контакта", mapTitles, this.mDataLoads.Tables["contactPoints1"]);
                }

                if (this.mDataLoads.Tables["contactPoints2"].Rows.Count > 0)
                {
                    mapTitles.Clear();
                    mapTitles.Add("preset", "Поверочные точки");
                    mapTitles.Add("pressureUp", "Pсраб.пр.хода");
                    mapTitles.Add("pressureDown", "Pсраб.обр.хода");
                    mapTitles.Add("errorUp", "Погрешность пр.хода");
                    mapTitles.Add("errorDown", "Погрешность обр.хода");
                    mapTitles.Add("variation", "Вариация");

                    xmlData.AddPointsTable("Определение основной погрешности и вариации второго контакта", mapTitles, this.mDataLoads.Tables["contactPoints2"]);
                }

                // Fills the report's chart node through GetPoints, using the same forward, reverse
                // and variation split as the screen chart.
                this.GetPoints(xmlData.NodeChartPoints);
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }

            return xmlData;
        }
		#endregion

		#region IPartCheckAble Members

        public SecondaryDeviceTitlesSource SecondaryDevicesTitles
        {
            // This device always reports the manometer source for secondary device titles.
            get { return SecondaryDeviceTitlesSource.Manometer; }
        }

        /// <summary>
        /// Событие, наступающее при фиксации поверяемой точки.
        /// </summary>
        public event EventHandler<PointFixedEventArgs> PointFixed;

        /// <summary>
        /// Вызывает событие фиксации очередной поверяемуй точки.
        /// </summary>
        /// <param name="checkCompleted">Признак завершения проверки.</param>
        internal void CallPointFixed(bool checkCompleted, double value, HartUnits units)
        {
            // Raised only when there are subscribers; called by the check controls when a point is
            // fixed.
            if (this.PointFixed != null)
            {
                this.PointFixed(this, new PointFixedEventArgs(checkCompleted, value, units));
            }
        }

        /// <summary>
        /// Устанавливает поверяемую точку. 
        /// После установки точки поверяемая величина прибора должна стабилизироваться
        /// с заданной погрешностью. Выбор реверса зависит от тренажера.
        /// </summary>
        /// <param name="point">Устанавливаемая точка нагрузки.</param>
        /// <param name="reverse">Признак реверса.</param>
        public void GotoCheckPoint(LoadPoint point, bool reverse)
        {
            // Does nothing until GetCheckControl has created the check control. That field only
            // ever holds a CheckControl, so the cast matches.
            if (this.mCheckControl != null)
            {
                (this.mCheckControl as CheckControl).SetControlValue(point, reverse);
            }
        }

        public XmlCheckData CheckData
        {
            // Returns the live check data shared with SaveCheck and GetReportData, so changes made
            // through it reach both.
            get
            {
                return this.mCheckData;
            }
            set
            {
            }
        }

        public CheckStateData CheckStateData
        {
            get
            {
                return mCheckStateData;
            }
            set
            {
                mCheckStateData = value;
            }
        }

        /// <summary>
        /// Текущее состояние тренажера.
        /// </summary>
        public CurrentCheckState State
        {
            get
            {
                return mCheckState;
            }
            set
            {
                mCheckState = value;
            }
        }

        public DataValidator Validator
        {
            get
            {
                // The validator is created on first access and reused afterwards.
                if (mValidator == null)
                {
                    mValidator = new DataValidator();
                }

                return mValidator;
            }
        }

        /// <summary>
        /// Возвращает канал электрического сигнала.
        /// </summary>
        public int ElectricChannel
        {
            // The electric channel is the constant 0.
            get { return 0; }
        }

		public Variable StoredPressure
		{
			get { return mStoredPressure; }
		}

		public void StoreMeasuredValue(Variable var)
		{
			// The stored pressure is replaced by the variable passed in, not copied into the
			// existing one.
			lock (mStoredPressure)
			{
				mStoredPressure = var;
			}
		}

		public Variable StoredSignal
		{
			get { return mStoredSignal; }
		}
		public void StoreMeasuredSignal(Variable var)
		{
			lock (mStoredSignal)
			{
                mStoredSignal = var;
			}
		}

        public int DefaultPointsCount
        {
            get
            {
                // A new check proposes ten points by default.
                return 10;
            }
        }
		#endregion

        #region Local variables & methods
        private void SignalPart_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Shared by both preset tables for changes and deletions.
            CheckDataValid();

            if (this.ValueChanged != null)
                this.ValueChanged(this, EventArgs.Empty);
        }

        public DataTable TablePreset1
        {
            // The table accessors look their tables up by name, so they return null if a table of
            // that name is absent.
            get { return this.mDataPresets.Tables["preset1"]; }
        }

        public DataTable TablePreset2
        {
            get { return this.mDataPresets.Tables["preset2"]; }
        }

        public DataTable TablePoints
        {
            get { return this.mDataLoads.Tables["points"]; }
        }

        public DataTable TableContactPoints1
        {
            get { return this.mDataLoads.Tables["contactPoints1"]; }
        }

        public DataTable TableContactPoints2
        {
            get { return this.mDataLoads.Tables["contactPoints2"]; }
        }

        /// <summary>
        /// The value is picked in the property grid through ContactTesterNameTypeConverter. It is
        /// not included in SaveToXml.
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "ContactChannel1")]
        [TypeConverter(typeof(ContactTesterNameTypeConverter))]
        [LocalDescription(typeof(Properties.Resources), "ContactChannel1Desc")]
        public string ContactChannel1
        {
            get { return this.mContactChannel1; }
            set { this.mContactChannel1 = value; }
        }

        [LocalDisplayName(typeof(Properties.Resources), "ContactChannel2")]
        [TypeConverter(typeof(ContactTesterNameTypeConverter))]
        [LocalDescription(typeof(Properties.Resources), "ContactChannel2Desc")]
        public string ContactChannel2
        {
            get { return this.mContactChannel2; }
            set { this.mContactChannel2 = value; }
        }
        #endregion

        #region local methods
		/// <summary>
		/// Выполняет запись поверки в базу данных.
		/// </summary>
		public void SaveCheck()
		{
			try
			{
				DataSet set = new DataSet("data");
				set.Tables.Add(Database.Instance.GetTableTemplate("check_checks"));
				set.Tables.Add(Database.Instance.GetTableTemplate("check_devices"));

				DataAdapter adapter = null;

				if (Database.Instance.Open(this))
				{
					try
					{
						// Fetches every check of this device so the current check can be found
						// among them by CheckId.
						String command = String.Format(
							"SELECT check_checks .* FROM check_checks where check_checks.deviceId = '{0}';",
							this.mCheckData.CommonInfo.DeviceId);

						DatabaseResult result = Database.Instance.GetTable(command, set, "check_checks", out adapter);

						if (result)
						{
							DataRow dr = null;
							bool rowAdded = false;

							if (this.mCheckData.CommonInfo.CheckId != Guid.Empty)
							{
								// The filter compares against the lower-case form of the Guid.
								// More than one match throws, which the inner catch logs, and the
								// database is then closed.
								DataRow[] rows = set.Tables["check_checks"].Select(
									String.Format("checkId = '{0}'", this.mCheckData.CommonInfo.CheckId.ToString().ToLower()));

								if (rows.Length == 1)
								{
									dr = rows[0];
								}
								else if (rows.Length > 1)
								{
									throw new Exception("В базе данных обнаружено две поверки с одним checkId.");
								}
								else
								{
									dr = set.Tables["check_checks"].NewRow();
									rowAdded = true;
								}
							}
							else
							{
								dr = set.Tables["check_checks"].NewRow();
								rowAdded = true;

								// A check without an id gets a new Guid here, so later saves of
								// the same check update this row instead of adding another.
								this.mCheckData.CommonInfo.CheckId = Guid.NewGuid();
							}

                            this.mCheckData.SetString("/data/title", "industrial manometer check data");
                            dr["checkId"] = this.mCheckData.CommonInfo.CheckId;
							dr["deviceId"] = this.mCheckData.CommonInfo.DeviceId;
							dr["checkDate"] = DateTime.Now;
							this.mCheckData.CommonInfo.CheckDate = DateTime.Now;
							// The next check date adds whole months. For example, an interval of 2
							// years gives 24 months, and 1.5 years gives 18.
							this.mCheckData.CommonInfo.NextCheckDate = DateTime.Now.AddMonths(Convert.ToInt32(this.mCheckData.CommonInfo.CheckIntervalYears * 12));
							dr["nextDate"] = this.mCheckData.CommonInfo.NextCheckDate;

							double error = 0, variation = 0;

                            // Both values start at 0, and the helper keeps the signed entry with
                            // the largest magnitude.
                            GetMaxErrorAndVariation(this.mDataLoads.Tables["points"], "error", "variation", ref error, ref variation);

                            this.mCheckData.ResultsInfo.AccuracyMax = error;
                            this.mCheckData.ResultsInfo.VariationMax = variation;

							double accuracyLimit = this.mCheckData.Criterions.AccuracyLimit;
							double variationLimit = this.mCheckData.Criterions.VariationLimit;

                            // Each recorded examination result becomes a comment line. Any line at
                            // all makes the verdict below "Не годен".
                            List<String> comment = new List<String>();

                            if (this.mCheckData.ExaminationInfo.HermeticalId != Guid.Empty)
                                comment.Add("Герметичность: " + this.mCheckData.ExaminationInfo.HermeticalValue + ".");

                            if (this.mCheckData.ExaminationInfo.OperabilityId != Guid.Empty)
                                comment.Add("Работоспособность: " + this.mCheckData.ExaminationInfo.OperabilityValue + ".");

                            if (this.mCheckData.ExaminationInfo.RevisionId != Guid.Empty)
                                comment.Add("Внешний осмотр: " + this.mCheckData.ExaminationInfo.RevisionValue + ".");

                            if (this.mCheckData.ExaminationInfo.ZeroId != Guid.Empty)
                                comment.Add("Установка нуля: " + this.mCheckData.ExaminationInfo.ZeroValue + ".");
                            
                            // The points are checked only when no examination comment was added.
                            // The tolerance is 20% of the common range; for example, LRV 0 and URV
                            // 1.6 give epsilon 0.32.
                            if (comment.Count == 0)
                            {
                                // проверяем точки зафиксированы ли все
                                bool difValid, valuePresented;
                                double epsilon = (this.mCheckData.CommonInfo.URV - this.mCheckData.CommonInfo.LRV) * 0.2;

                                if (!this.CheckFixedDataValid(
                                    this.mDataLoads.Tables["points"],
                                    "point",
                                    "standartValue",
                                    epsilon,
                                    out difValid,
                                    out valuePresented))
                                {
                                    // A missing value takes priority over a tolerance mismatch, so
                                    // only one of these messages is added.
                                    if (!valuePresented)
                                    {
                                        this.mCheckData.ResultsInfo.Success = false;
                                        dr["successful"] = 0;

                                        comment.Add("Зафиксированы не все поверочные точки.");
                                    }
                                    else if (!difValid)
                                    {
                                        this.mCheckData.ResultsInfo.Success = false;
                                        dr["successful"] = 0;

                                        comment.Add("Давление эталона отличается от установленной точки.");
                                    }
                                }
                            }

							// Magnitudes are compared, so an error of −1.2 passes a limit of 1.5.
							if (Math.Abs(error) <= Math.Abs(accuracyLimit))
							{
								this.mCheckData.ResultsInfo.AccuracyMessage = String.Empty;
							}
							else
							{
								this.mCheckData.ResultsInfo.AccuracyMessage = "Погрешность превышает допустимые пределы.";

                                comment.Add("Погрешность превышает допустимые пределы.");
							}

							if (Math.Abs(variation) <= Math.Abs(variationLimit))
							{
								this.mCheckData.ResultsInfo.VariationMessage = String.Empty;
							}
							else
							{
								this.mCheckData.ResultsInfo.VariationMessage = "Вариация превышает допустимые пределы.";

                                comment.Add("Вариация превышает допустимые пределы.");
							}

                            // A pass needs both maxima within their limits and no comment lines at
                            // all.
                            if (Math.Abs(error) <= Math.Abs(accuracyLimit) &&
								Math.Abs(variation) <= Math.Abs(variationLimit) &&
                                comment.Count == 0)
							{
								dr["successful"] = 1;
								this.mCheckData.ResultsInfo.Success = true;
								this.mCheckData.ResultsInfo.Conclusion = "Годен";
							}
							else
							{
								dr["successful"] = 0;
								this.mCheckData.ResultsInfo.Conclusion = "Не годен";
								this.mCheckData.ResultsInfo.Success = false;
							}

                            this.mCheckData.ResultsInfo.Comment = String.Join("\n", comment.ToArray());

							StringWriter writer = new StringWriter();
							// The whole points DataSet, contact tables included, is stored as XML
							// without a schema.
							this.mDataLoads.WriteXml(writer, XmlWriteMode.IgnoreSchema);

							dr["pointsTable"] = writer.ToString();
							dr["xmldata"] = this.mCheckData.GetXml();

							// A new row is attached to the table only after all its fields are
							// filled.
							if (rowAdded)
							{
								set.Tables["check_checks"].Rows.Add(dr);
							}

							// LastCheckSave moves forward only when the update succeeds.
							if (Database.Instance.UpdateTable(set, "check_checks", adapter))
							{
								mLastCheckSave = DateTime.Now;
							}
						}
						adapter.Dispose();

						// Next, the device record's custom XML gets the current load series of
						// Pmeas; this runs only when exactly one device row matches.
						command = String.Format(
							"SELECT check_devices.* FROM check_devices where check_devices.deviceId = '{0}';",
							this.CheckData.CommonInfo.DeviceId);

                        result = Database.Instance.GetTable(command, set, "check_devices", out adapter);
						if (result && set.Tables["check_devices"].Rows.Count == 1)
						{
							Object infoCustom = set.Tables["check_devices"].Rows[0]["infoCustom"];
							String stringCustom = infoCustom.ToString();

							XmlDocument doc = new XmlDocument();
							doc.LoadXml(stringCustom);

							XmlNode nodeRoot = doc.DocumentElement;
							XmlNode nodeLoads = nodeRoot["loads"];

							// A missing loads element is created, and any existing content is then
							// replaced by the single series node.
							if (nodeLoads == null)
							{
								nodeLoads = doc.CreateElement("loads");
								nodeRoot.AppendChild(nodeLoads);
							}
							
							nodeLoads.RemoveAll();

                            // The series sits as the first child of the document element, which is
                            // the same layout LoadFromXml builds.
                            XmlNode nodeSeries = this.mPmeas.XmlLoadSeries.DocumentElement.FirstChild;
							nodeLoads.AppendChild(doc.ImportNode(nodeSeries, true));

							set.Tables["check_devices"].Rows[0]["infoCustom"] = doc.InnerXml;
							Database.Instance.UpdateTable(set, "check_devices", adapter);
						}
						adapter.Dispose();
					}
					catch (Exception ex)
					{
						EventLogger.Instance.Log(ex);
					}
					finally
					{
						// The database is closed even when saving fails.
						Database.Instance.Close(this);
					}
				}

				set.Tables["check_checks"].Clear();
				set.Tables.Clear();
				set.Dispose();
			}
			catch (Exception ex)
			{
				EventLogger.Instance.Log(ex);
			}
		}

		// Время последней записи поверки в базу данных.
		public DateTime LastCheckSave
		{
			get
			{
				return mLastCheckSave;
			}
		}
		#endregion

        #region temporary methods
        /// <summary>
        /// The values passed in act as starting maxima. A row replaces them only when its magnitude
        /// is strictly larger, so ties keep the earlier value. For example, 0.5, −1.2, 1.2 yields
        /// −1.2. Cells that do not parse are skipped.
        /// </summary>
        public void GetMaxErrorAndVariation(DataTable table, string columnError, string columnVariation, ref double errorMax, ref double variationMax)
        {
            double error, variation;
            foreach (DataRow dr in table.Rows)
            {
                // error
                if (Double.TryParse(Convert.ToString(dr[columnError]), out error) &&
                    Math.Abs(error) > Math.Abs(errorMax))
                {
                    errorMax = error;
                }

                // variation
                if (Double.TryParse(Convert.ToString(dr[columnVariation]), out variation) &&
                    Math.Abs(variation) > Math.Abs(variationMax))
                {
                    variationMax = variation;
                }
            }
        }

        /// <summary>
        /// Compares the magnitudes of the setpoint and the fixed value in each row against epsilon.
        /// For example, point 1.0, value 1.25 and epsilon 0.32 give 0.25, which passes. A row
        /// missing either number clears dataPresented.
        /// </summary>
        public bool CheckFixedDataValid(DataTable table,
            string columnPoint,
            string columnValue,
            double epsilon,
            out bool differenceValid,
            out bool dataPresented)
        {
            differenceValid = true;
            dataPresented = table.Rows.Count > 0;

            double point, value;
            foreach (DataRow dr in table.Rows)
            {
                if (Double.TryParse(Convert.ToString(dr[columnPoint]), out point) &&
                    Double.TryParse(Convert.ToString(dr[columnValue]), out value))
                {
                    if (Math.Abs(Math.Abs(point) - Math.Abs(value)) > Math.Abs(epsilon))
                    {
                        differenceValid = false;
                    }
                }
                else
                {
                    dataPresented = false;
                }
            }

            // True only when every row has both values and all lie within epsilon; an empty table
            // counts as data not present.
            return (differenceValid & dataPresented);
        }

        /// <summary>
        /// Marks each filled cell of a grid row whose value breaks a rule and clears the mark on
        /// cells that pass or are empty. The point column must hold a number. The tolerance is 10%
        /// of the Pmeas range, so URV 1.6 and LRV 0 give 0.16, and a reading of 1.2 at point 1.0 is
        /// flagged. SaveCheck instead uses 20% of the common range.
        /// </summary>
        public bool ValidateRow(DataGridViewRow dgvr)
        {
            bool valid = true;
            DataRowView drv = dgvr.DataBoundItem as DataRowView;
            Double point = Convert.ToDouble(drv["point"]);

            double epsilon = (this.mPmeas.URV - this.mPmeas.LRV) * 0.1;
            // check scaleValue column
            if (!(drv["scaleValue"] is DBNull))
            {
                Double scaleValue = Convert.ToDouble(drv["scaleValue"]);

                if (Math.Abs(Math.Abs(point) - Math.Abs(scaleValue)) > epsilon)
                {
                    dgvr.Cells["scaleValue"].ErrorText = String.Format("Показания манометра отличаются от уставки {0}", point);
                    valid = false;
                }
                else
                    dgvr.Cells["scaleValue"].ErrorText = String.Empty;
            }
            else
                dgvr.Cells["scaleValue"].ErrorText = String.Empty;

            // check standartValue column
            if (!(drv["standartValue"] is DBNull))
            {
                Double standartValue = Convert.ToDouble(drv["standartValue"]);
                if (Math.Abs(Math.Abs(point) - Math.Abs(standartValue)) > epsilon)
                {
                    dgvr.Cells["standartValue"].ErrorText = String.Format("Давление эталона отличается от поверяемой точки {0}", point);
                    valid = false;
                }
                else
                    dgvr.Cells["standartValue"].ErrorText = String.Empty;
            }
            else
                dgvr.Cells["standartValue"].ErrorText = String.Empty;

            // check error column
            if (!(drv["error"] is DBNull))
            {
                Double error = Convert.ToDouble(drv["error"]);

                // Error and variation are checked against the Criterions limits that
                // InitFinalCheck sets.
                if (Math.Abs(error) > Math.Abs(this.mCheckData.Criterions.AccuracyLimit))
                {
                    dgvr.Cells["error"].ErrorText = String.Format("Погрешность превышает установленный предел {0}", this.mCheckData.Criterions.AccuracyLimit);
                    valid = false;
                }
                else
                    dgvr.Cells["error"].ErrorText = String.Empty;
            }
            else
                dgvr.Cells["error"].ErrorText = String.Empty;
            
            // check variation column
            if (!(drv["variation"] is DBNull))
            {
                Double variation = Convert.ToDouble(drv["variation"]);
                if (Math.Abs(variation) > Math.Abs(this.mCheckData.Criterions.VariationLimit))
                {
                    dgvr.Cells["variation"].ErrorText = String.Format("Вариация превышает установленный предел {0}", this.mCheckData.Criterions.VariationLimit);
                    valid = false;
                }
                else
                    dgvr.Cells["variation"].ErrorText = String.Empty;
            }
            else
                dgvr.Cells["variation"].ErrorText = String.Empty;

            return valid;
        }
        #endregion

        #region IVariableMeasuring Members

        public bool GetValue(Guid varId)
        {
            // Returns true for any id without reading anything.
            return true;
        }

        public Guid[] SupportedSignals
        {
            get
            {
                // Builds a new array on each call, holding only the id of Pmeas.
                Guid[] supportedSignals = new Guid[] { 
                    this.mPmeas.VarId
                };

                return supportedSignals;
            }
        }

        public Variable GetVariable(Guid varId)
        {
            if (varId == this.mPmeas.VarId)
                return this.mPmeas;

            return null;
        }

        /// <summary>
        /// Both ranges default to 0 kPa. Only the pressure id fills them from Pmeas and adds a
        /// description line. That line uses the fixed name, serial number and accuracy format, not
        /// DescriptionFormat.
        /// </summary>
        public bool GetLimits(Guid varId,
            bool includeSlave,
            LoadPoint desiredUrv,
            LoadPoint desiredLrv,
            out LoadPoint availableUrv,
            out LoadPoint availableLrv,
            out double accuracy,
            List<String> descriptions)
        {
            bool foundVariable = false;

            availableUrv = availableLrv = new LoadPoint(0, HartUnits.kilopascals);
            accuracy = this.mCheckData.CommonInfo.AccuracyLimit;

            if (varId == Variable.PressureId)
            {
                availableUrv = new LoadPoint(this.mPmeas.URV, this.mPmeas.UsedUnits);
                availableLrv = new LoadPoint(this.mPmeas.LRV, this.mPmeas.UsedUnits);

                descriptions.Add(String.Format("{0} № {1} КТ {2}",
                    this.mPluginInfo.Name,
                    this.mCheckData.CommonInfo.SerialNumber,
                    accuracy));
                foundVariable = true;
            }

            return foundVariable;
        }

        public bool SetZero(Guid varId)
        {
            throw new Exception("Method not implemented");
        }

        public bool SetUnits(HartUnits units)
        {
            // Accepts any units and reports success without changing anything.
            return true;
        }

        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            // Accepts any range and reports success without changing anything.
            return true;
        }
        #endregion

        #region IDeviceCommon Members

        public bool GetAccuracy(Guid varId, out double accuracy, List<String> descriptions)
        {
            // Returns the common accuracy limit, and adds the same description line, for any
            // varId.
            accuracy = this.mCheckData.CommonInfo.AccuracyLimit;
            descriptions.Add(String.Format("{0} № {1} КТ {2}", this.mPluginInfo.Name, this.mCheckData.CommonInfo.SerialNumber, accuracy));
            return true;
        }

        public String GetDescription()
        {
            // {0} receives the serial number and {1} the accuracy limit. A malformed template
            // throws FormatException, which the DescriptionFormat setter catches.
            return String.Format(mDescriptionFormat, this.mCheckData.CommonInfo.SerialNumber, this.mCheckData.CommonInfo.AccuracyLimit);
        }
        #endregion

        #region IElectricContactPart Members

        public void PressureStartUp()
        {
            // Forwards the start of the rising-pressure contact run to the contact panel when it
            // exists.
            if (this.mElectricContactsControl != null)
                this.mElectricContactsControl.PressureStartUp();
        }

        public void PressureStartDown()
        {
            if (this.mElectricContactsControl != null)
                this.mElectricContactsControl.PressureStartDown();
        }

        public bool GetLastValue()
        {
            throw new Exception("Method not implemented");
        }
        #endregion
    }
}
