/*
 * Models a reference pressure gauge used as a standard during checks. It keeps a graduation table
 * of scale-division points, a points table of check loads, and a check-data object that holds the
 * range, limits and results. LoadFromXml reads the step, the division count and the graduation
 * table, then turns the graduation points into a pressure load series on Pmeas, using the URV and
 * LRV from the check data; SaveToXml writes the same three items back. Any change to the
 * graduation rows, the division count or the step recomputes the cached validity flag and raises
 * ValueChanged. SaveCheck decides the verdict from the points table and the examinations, then
 * writes the check to the check_checks table. The editing and check controls are created on first
 * request and disposed when returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Data;
using System.Data.Common;
using ServiceApplication.Types;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using ServiceApplication.Check.Common;
using ServiceApplication.Check.CheckMath;
using System.Globalization;
using MChart2;
using ServiceApplication.Devices.StandartManometer.Properties;

namespace ServiceApplication.Devices.StandartManometer
{
    /// <summary>
    /// The device combines the base device behaviour with the checking, measuring and variabled
    /// interfaces. All of them share the single check-data object and the points table built in the
    /// constructor.
    /// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList("InstanceName", "*Pmeas")]
    public class StandartManometer : DeviceBase, ICheckingDevice, IDeviceMeasuring, IDeviceVariabled
    {
        #region Константы

        #endregion

        #region Переменные

        /// <summary>
        /// The only measured variable. It is pressure in kilopascals or pascals. LoadFromXml
        /// replaces its load series with points generated from the graduation table.
        /// </summary>
        Variable mPmeas;

        /// <summary>
        /// Rows of (point, value), with point expressed in scale divisions. The table is created
        /// once in the constructor and then filled by ReadXml. Both added or changed rows and
        /// deleted rows go through mGraduation_RowChanged.
        /// </summary>
        DataTable mGraduation;
        /// <summary>
        /// The defaults are 160 divisions and a step of 10. CheckDataValid accepts 100 to 1000
        /// divisions and a step from 0.1 to 20. Because the step is an int, only 1 to 20 actually
        /// pass.
        /// </summary>
        int mDivisionCount, mStep;
        /// <summary>
        /// Backing delegate for ValueChanged. It is invoked after graduation rows, DivisionCount or
        /// Step change, and at the end of a successful LoadFromXml.
        /// </summary>
        EventHandler valueChanged;
        /// <summary>
        /// Holds the result of the last CheckDataValid call. It starts false, so IsDataValid
        /// reports false until a row change, a setter or LoadFromXml runs the check.
        /// </summary>
        bool mValid = false;

        /// <summary>
        /// Created on first call to GetCustomDataControl and disposed and nulled by
        /// ReturnCustomDataControl. LoadFromXml refreshes it only while it exists.
        /// </summary>
        ControlStandartManometerInfo mControlEdit = null;
        /// <summary>
        /// Holds the range, units, serial number, limits, examinations and results. Only the
        /// ByChecking method is allowed, and the CheckData setter never replaces this instance.
        /// </summary>
        XmlCheckData mCheckData;
        /// <summary>
        /// Its "points" table, keyed by id, feeds SaveCheck, GetPoints, the report and ValidateRow.
        /// The LoadsDataSet setter swaps the whole set, and every reader expects a table named
        /// "points" in it.
        /// </summary>
        DataSet mDataLoads;
        /// <summary>
        /// The CheckControl created on demand. GotoCheckPoint forwards to it only while it exists.
        /// </summary>
        Control mCheckControl;
        /// <summary>
        /// Stays DateTime.MinValue until UpdateTable in SaveCheck reports success.
        /// </summary>
        DateTime mLastCheckSave;
        /// <summary>
        /// Stored and returned through the CheckStateData property only; nothing else in the class
        /// reads it.
        /// </summary>
        CheckStateData mCheckStateData;
        CurrentCheckState mCheckState;
        /// <summary>
        /// A composite format string in which {0} is the serial number and {1} is the accuracy
        /// limit, as consumed by GetDescription.
        /// </summary>
        string mDescriptionFormat;
        DataValidator mValidator;


        /// <summary>
        /// Replaced wholesale by StoreMeasuredValue, under a lock on the instance being replaced.
        /// </summary>
        Variable mStoredPressure;
        Variable mStoredSignal;

        /// <summary>
        /// Backing delegate for the PointFixed event, invoked through CallPointFixed.
        /// </summary>
        EventHandler<PointFixedEventArgs> PointFixedHandle;
        #endregion

        #region События

        /// <summary>
        /// Both accessors update valueChanged without a lock. Each one takes a snapshot, builds the
        /// combined or reduced delegate, and installs it only if the field still holds the
        /// snapshot. Otherwise it retries, so two concurrent subscriptions cannot overwrite each
        /// other.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                EventHandler temp = valueChanged;
                EventHandler comparand;

                do
                {
                    comparand = temp;
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    // CompareExchange returns the value the field held before the call. If another
                    // thread changed the field meanwhile, temp differs from comparand and the loop
                    // repeats with the newer delegate.
                    temp = System.Threading.Interlocked.CompareExchange<EventHandler>(ref valueChanged, value2, comparand);
                }
                while ((object)temp != (object)comparand);
            }
            remove
            {
                EventHandler temp = valueChanged;
                EventHandler comparand;

                do
                {
                    comparand = temp;
                    // Delegate.Remove on a handler that is not subscribed returns the same
                    // delegate, so the exchange succeeds and the list is unchanged.
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    temp = System.Threading.Interlocked.CompareExchange<EventHandler>(ref valueChanged, value2, comparand);
                }
                while ((object)temp != (object)comparand);
            }
        }
        #endregion

        #region Конструкторы и инициализация

        /// <summary>
        /// Builds every table and variable up front, so later calls never meet null tables. The
        /// result is preset to a failing verdict, which stays in place until SaveCheck decides
        /// otherwise.
        /// </summary>
        public StandartManometer(IHostWindow hostWindow)
            : base(hostWindow)
        {

            mPluginInfo = new PluginInfo();
            mPmeas = new Variable(Variable.PressureId, "Pmeas", "Давление", new HartUnits[] { HartUnits.kilopascals, HartUnits.pascals });

            // This count converts divisions to pressure in LoadFromXml and scales the tolerance
            // used by SaveCheck and ValidateRow.
            mDivisionCount = 160;

            //Определяем шаг таблицы градуировок и создаем таблицу градуировки.
            //Эта таблица будет создана только однажды и будет далее пополняться
            mStep = 10;
            mGraduation = new DataTable("graduation");
            mGraduation.Columns.Add("point", typeof(double));
            // Both columns reject nulls, so every graduation row must carry a point and a value.
            mGraduation.Columns["point"].AllowDBNull = false;
            mGraduation.Columns.Add("value", typeof(double));
            mGraduation.Columns["value"].AllowDBNull = false;
            // Routing additions, edits and deletions to one handler keeps mValid current while
            // ReadXml adds rows or a grid edits them.
            mGraduation.RowChanged += new DataRowChangeEventHandler(mGraduation_RowChanged);
            mGraduation.RowDeleted += new DataRowChangeEventHandler(mGraduation_RowChanged);

            mCheckData = new XmlCheckData();
            mCheckData.ConditionInfo.AllowedCheckMethods = CheckMethod.ByChecking;

            mDataLoads = new DataSet("load");
            DataTable pointsTable = mDataLoads.Tables.Add("points");
            pointsTable.Columns.Add("id", typeof(int));
            pointsTable.Columns.Add("point", typeof(double));
            pointsTable.Columns.Add("scaleValue", typeof(double));
            pointsTable.Columns.Add("scaleValueTemperatureCorrected", typeof(double));
            pointsTable.Columns.Add("standartValue", typeof(double));
            pointsTable.Columns.Add("previousValue", typeof(double));
            pointsTable.Columns.Add("error", typeof(double));
            pointsTable.Columns.Add("variation", typeof(double));
            // The id primary key makes the table reject a second row with the same id.
            pointsTable.PrimaryKey = new DataColumn[] { pointsTable.Columns["id"] };

            mCheckControl = null;
            mLibControl = null;
            mLastCheckSave = DateTime.MinValue;

            // Whenever Pmeas receives a new load series, the handler below overwrites its range
            // with the range from the check data.
            mPmeas.XmlLoadSeriesChanged += new EventHandler<EventArgs>(mPmeas_XmlLoadSeriesChanged);

            mCheckStateData = null;

            // A format saved in the persisted Options wins. The built-in format is used only when
            // the saved one is null or empty.
            mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
            if (string.IsNullOrEmpty(mDescriptionFormat))
            {
                // The doubled braces survive string.Format as single braces. A plugin named N
                // therefore yields "N № {0} КТ {1}", which is itself a format string filled later
                // by GetDescription.
                mDescriptionFormat = string.Format("{0} № {{0}} КТ {{1}}", mPluginInfo.Name);
            }


            // The result stays "Не годен" with a "not finished" comment until SaveCheck writes a
            // verdict.
            mCheckData.ResultsInfo.Success = false;
            mCheckData.ResultsInfo.Conclusion = "Не годен";
            mCheckData.ResultsInfo.Comment = "Поверка не завершена";
            // The stored variables start in pascals and milliamperes, and they are replaced by the
            // Store methods.
            mStoredPressure = new Variable(Variable.PressureId, "StoredPressure", "StoredPressure", new HartUnits[] { HartUnits.pascals });
            mStoredSignal = new Variable(Variable.CurrentId, "StoredSignal", "StoredSignal", new HartUnits[] { HartUnits.milliamperes });
        }

        /// <summary>
        /// Finds the first range element anywhere in the series, and requires it to already have
        /// urv, lrv and units attributes. The series generated by LoadFromXml has all three.
        /// </summary>
        void mPmeas_XmlLoadSeriesChanged(object sender, EventArgs e)
        {
            XmlNode nodeRange = mPmeas.XmlLoadSeries.SelectSingleNode("//range");
            if (nodeRange != null)
            {
                // ToString uses the current culture, so a comma decimal separator is turned into a
                // dot; for example 1,6 becomes "1.6". Units go through the invariant enum
                // converter.
                nodeRange.Attributes["urv"].Value = mCheckData.CommonInfo.URV.ToString().Replace(",", ".");
                nodeRange.Attributes["lrv"].Value = mCheckData.CommonInfo.LRV.ToString().Replace(",", ".");
                nodeRange.Attributes["units"].Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(mCheckData.CommonInfo.Units);
            }
        }

        #endregion

        #region Переменные устройства

        /// <summary>
        /// The constructor's XmlLoadSeriesChanged subscription stays on the original variable. A
        /// variable assigned through this setter gets no such handler.
        /// </summary>
        [LocalDisplayName(typeof(Resources), "Pmeas")]
        [LocalCategory(typeof(Resources), "CategoryVariables")]
        [VariableEditorOptions(false, AllowReverse = true, ReverseDefault = true)]
        public Variable Pmeas
        {
            get { return mPmeas; }
            set { mPmeas = value; }
        }
        #endregion

        #region Вспомогательные параметры

        /// <summary>
        /// A new format is accepted only if GetDescription can apply it. A malformed format or an
        /// index above 1 makes string.Format throw, the old format is restored, and an error box is
        /// shown. On success the sample description is shown and the format is written to Options.
        /// </summary>
        [LocalDisplayName(typeof(Resources), "DescriptionFormat")]
        public string DescriptionFormat
        {
            get
            {
                return mDescriptionFormat;
            }
            set
            {
                string oldName = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;
                    string newName = GetDescription();
                    MessageBox.Show(mHostWindow.Win, newName, "Принят новый формат описания",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // This runs only after the format has produced a description, so a rejected
                    // format never reaches the saved Options.
                    SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception ex)
                {
                    mDescriptionFormat = oldName;
                    MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region Реализация методов интерфейса

        /// <summary>
        /// After the base cleanup and MainControlReturn, the shared Options container is saved,
        /// which persists any DescriptionFormat accepted during the session.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            MainControlReturn();
            SavedContainer<Options>.Save();
        }

        /// <summary>
        /// The base class asks for this as the device's main control; it receives a CheckDetails
        /// bound to this device.
        /// </summary>
        protected override Control MainControlCreate()
        {
            return new CheckDetails(this);
        }

        /// <summary>
        /// Recomputes validity before notifying, so subscribers that read IsDataValid see the state
        /// after the change.
        /// </summary>
        void mGraduation_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            CheckDataValid();
            if (valueChanged != null)
                valueChanged(this, EventArgs.Empty);

        }

        /// <summary>
        /// Creates the attribute in xmlDoc, as XmlDocument requires, before appending it to a node
        /// of that document.
        /// </summary>
        void AddAttribute(XmlDocument xmlDoc, XmlNode xmlNode, string attributeName, string attributeValue)
        {
            XmlAttribute attr = xmlDoc.CreateAttribute(attributeName);
            attr.Value = attributeValue;
            xmlNode.Attributes.Append(attr);
        }

        /// <summary>
        /// Each of step, divisionCount and graduationTable is optional; a missing element keeps the
        /// current value. Any exception is logged and not rethrown. Values assigned before the
        /// failure stay assigned, and ValueChanged is then not raised.
        /// </summary>
        public void LoadFromXml(string xml)
        {
            try
            {
                XmlDocument _doc = new XmlDocument();
                _doc.LoadXml(xml);
                XmlReplacer.Replace(_doc);
                XmlNode _rootNode = _doc.DocumentElement;
                // Values are parsed with the invariant culture. A non-integer value throws, which
                // skips the rest of the load.
                if (_rootNode["step"] != null)
                    mStep = Convert.ToInt32(_rootNode["step"].InnerText, CultureInfo.InvariantCulture);
                if (_rootNode["divisionCount"] != null)
                    mDivisionCount = Convert.ToInt32(_rootNode["divisionCount"].InnerText, CultureInfo.InvariantCulture);
                if (_rootNode["graduationTable"] != null)
                {
                    StringReader sReader = new StringReader(_rootNode["graduationTable"].InnerXml);
                    // ReadXml adds the stored rows to the rows already in mGraduation; the table
                    // is not cleared here. Each added row triggers the row handler.
                    mGraduation.ReadXml(sReader);
                    sReader.Close();
                    sReader.Dispose();

                    // Регенерируем градуировочные таблички
                    XmlDocument _docGraduate_ = new XmlDocument();
                    _docGraduate_.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data/>");
                    _docGraduate_.DocumentElement.RemoveAll();
                    XmlNode rangeXmlNode = _docGraduate_.CreateElement("range");
                    _docGraduate_.DocumentElement.AppendChild(rangeXmlNode);
                    // This is the pressure per division. With mDivisionCount at 0, the double
                    // division gives infinity or NaN rather than an exception.
                    double valueOneDivision = (mCheckData.CommonInfo.URV - mCheckData.CommonInfo.LRV) / mDivisionCount;

                    AddAttribute(_docGraduate_, rangeXmlNode, "urv", Convert.ToString(mCheckData.CommonInfo.URV, CultureInfo.InvariantCulture));
                    AddAttribute(_docGraduate_, rangeXmlNode, "lrv", Convert.ToString(mCheckData.CommonInfo.LRV, CultureInfo.InvariantCulture));
                    AddAttribute(_docGraduate_, rangeXmlNode, "comment", "Autogenerated row");
                    // Convert.ToString(true) gives "True", so the series is flagged for the
                    // reverse pass as well.
                    AddAttribute(_docGraduate_, rangeXmlNode, "back", Convert.ToString(true, CultureInfo.InvariantCulture));
                    AddAttribute(_docGraduate_, rangeXmlNode, "units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(mCheckData.CommonInfo.Units));
                    XmlNode subrangeXmlNode = _docGraduate_.CreateElement("subrange");
                    rangeXmlNode.AppendChild(subrangeXmlNode);
                    AddAttribute(_docGraduate_, subrangeXmlNode, "urv", Convert.ToString(mCheckData.CommonInfo.URV, CultureInfo.InvariantCulture));
                    AddAttribute(_docGraduate_, subrangeXmlNode, "lrv", Convert.ToString(mCheckData.CommonInfo.LRV, CultureInfo.InvariantCulture));
                    AddAttribute(_docGraduate_, subrangeXmlNode, "units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(mCheckData.CommonInfo.Units));

                    // The loop stops at the first point smaller than its predecessor, so only the
                    // leading non-decreasing run of rows becomes series points. For example,
                    // points 0, 40, 80, 60, 120 yield 0, 40, 80; equal neighbours are kept.
                    double pointValueOld = double.MinValue;
                    double pointValue;
                    XmlNode pointXmlNode;
                    foreach (DataRow row in mGraduation.Rows)
                    {
                        pointValue = Convert.ToDouble(row["point"]);
                        if (pointValueOld > pointValue)
                            break;
                        pointValueOld = pointValue;


                        pointXmlNode = _docGraduate_.CreateElement("point");
                        subrangeXmlNode.AppendChild(pointXmlNode);
                        // Graduation points are stored in scale divisions and converted to
                        // pressure as LRV plus the points times URV-LRV over the division count.
                        // Example: URV 1000 kPa, LRV 0, 160 divisions gives 6.25 kPa per division,
                        // so point 40 becomes 250 kPa.
                        pointXmlNode.InnerText = Convert.ToString(mCheckData.CommonInfo.LRV + (pointValue) * valueOneDivision, CultureInfo.InvariantCulture);
                        AddAttribute(_docGraduate_, pointXmlNode, "units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(mCheckData.CommonInfo.Units));
                        // The arguments are {0} the pressure rounded to 5 decimals, {1} the
                        // divisions rounded to 1, {2} the model, {3} the serial number and {4} the
                        // culture display string of the units. With URV 1000, LRV 0 and 160
                        // divisions, point 40 reads "250 <units> (40 дел. <model> №<serial>)".
                        AddAttribute(_docGraduate_, pointXmlNode, "displaytext", string.Format("{0} {4} ({1} дел. {2} №{3})", Math.Round(mCheckData.CommonInfo.LRV + pointValue * valueOneDivision, 5), Math.Round(pointValue, 1), mCheckData.CommonInfo.ModelName, mCheckData.CommonInfo.SerialNumber, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mCheckData.CommonInfo.Units)));
                    }

                    // The generated document replaces the series that Pmeas offers for loading.
                    mPmeas.XmlLoadSeries = _docGraduate_;
                    if (mControlEdit != null)
                        mControlEdit.UpdateValues();
                    // Re-evaluates validity once more after the whole table and the series are in
                    // place.
                    CheckDataValid();
                }

                // Raised whether or not a graduation table was present, as long as nothing threw.
                if (valueChanged != null)
                    valueChanged(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Writes the same step, divisionCount and graduationTable elements that LoadFromXml reads.
        /// The type element is written but not read back there.
        /// </summary>
        public string SaveToXml()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data/>");
            XmlNode rootNode = doc.DocumentElement;
            rootNode.AppendChild(doc.CreateElement("type")).InnerText = "standart";
            rootNode.AppendChild(doc.CreateElement("step")).InnerText = Convert.ToString(mStep, CultureInfo.InvariantCulture);
            rootNode.AppendChild(doc.CreateElement("divisionCount")).InnerText = Convert.ToString(mDivisionCount, CultureInfo.InvariantCulture);

            XmlNode gNode = rootNode.AppendChild(doc.CreateElement("graduationTable"));
            StringWriter sWriter = new StringWriter();
            // The table is written without a schema and embedded as child markup of
            // graduationTable. LoadFromXml later feeds that InnerXml straight back to ReadXml.
            mGraduation.WriteXml(sWriter, XmlWriteMode.IgnoreSchema);
            XmlDocument _doc = new XmlDocument();
            _doc.LoadXml(sWriter.ToString());
            sWriter.Close();
            sWriter.Dispose();
            gNode.InnerXml = _doc.InnerXml;

            return doc.InnerXml;
        }
        #endregion

        #region ICheckDevice Members

        /// <summary>
        /// Returns the cached flag; it does not re-run CheckDataValid.
        /// </summary>
        public bool IsDataValid
        {
            get { return mValid; }
        }



        public SecondaryDeviceTitlesSource SecondaryDevicesTitles
        {
            get { return SecondaryDeviceTitlesSource.Manometer; }
        }

        /// <summary>
        /// This is the live table, not a copy. Edits made through it fire the row handlers and so
        /// update validity.
        /// </summary>
        public DataTable Graduation
        {
            get
            {
                return mGraduation;
            }
        }

        /// <summary>
        /// Changing the division count revalidates and notifies. It does not rebuild the Pmeas load
        /// series; only LoadFromXml does that.
        /// </summary>
        public int DivisionCount
        {
            get
            {
                return mDivisionCount;
            }
            set
            {
                mDivisionCount = value;
                CheckDataValid();
                if (valueChanged != null)
                    valueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Like DivisionCount, the step is checked only by CheckDataValid and does not touch the
        /// existing series.
        /// </summary>
        public int Step
        {
            get
            {
                return mStep;
            }
            set
            {
                mStep = value;
                CheckDataValid();
                if (valueChanged != null)
                    valueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// All three conditions must hold. For example, 160 divisions and step 10 with only 2
        /// graduation rows gives false, because at least 3 rows are required.
        /// </summary>
        bool CheckDataValid()
        {
            bool valid = true;
            if (mDivisionCount < 100 || mDivisionCount > 1000)
                valid = false;
            if (mStep < 0.1 || mStep > 20)
                valid = false;
            if (mGraduation.Rows.Count < 3)
                valid = false;

            mValid = valid;
            return valid;
        }

        /// <summary>
        /// Returns the same instance on every call until ReturnCustomDataControl disposes it.
        /// </summary>
        public Control GetCustomDataControl()
        {
            if (mControlEdit == null)
            {
                mControlEdit = new ControlStandartManometerInfo(this);
            }
            return mControlEdit;
        }

        /// <summary>
        /// After disposal, the next GetCustomDataControl builds a fresh control.
        /// </summary>
        public void ReturnCustomDataControl()
        {
            if (mControlEdit != null)
            {
                mControlEdit.Dispose();
                mControlEdit = null;
            }
        }

        public DataSet LoadsDataSet
        {
            get
            {
                return mDataLoads;
            }
            set
            {
                mDataLoads = value;
            }
        }

        /// <summary>
        /// Created once and reused; ReturnCheckControl disposes it and clears the field.
        /// </summary>
        public Control GetCheckControl()
        {
            if (mCheckControl == null)
            {
                mCheckControl = new CheckControl(this);
            }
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

        /// <summary>
        /// Метод заполняет узел графика, основываясь на собранных данных
        /// </summary>
        /// <param name="node"></param>
        public void GetPoints(XmlNode node)
        {
            // RemoveAll drops the node's existing children and attributes, so repeated calls
            // rebuild the chart from scratch.
            node.RemoveAll();
            DataTable table = mDataLoads.Tables["points"];
            XmlNode serie;
            XmlNode serie2;
            serie = node.AppendChild(node.OwnerDocument.CreateElement("serie"));
            serie.Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = "Прямой ход";
            serie.Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = Color.Blue.Name;

            serie2 = node.AppendChild(node.OwnerDocument.CreateElement("serie"));
            serie2.Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = "Обратный ход";
            serie2.Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = Color.Green.Name;


            // The rows are split by position. Rows with index up to maxRows go to the forward
            // series and rows from maxRows on go to the reverse series, so row maxRows is plotted
            // in both. For example, 11 rows give maxRows 5: rows 0 to 5 are forward and rows 5 to
            // 10 are reverse.
            double pointA = 0;
            double pointS = 0;
            int i = 0;
            int maxRows = table.Rows.Count / 2;
            XmlNode curr;
            foreach (DataRow row in table.Rows)
            {
                // Cells that do not parse are skipped, including DBNull, which converts to an
                // empty string. The counter still advances, so the split follows row position, not
                // the number of plotted rows.
                if (double.TryParse(Convert.ToString(row["point"]), out pointA)
                    && double.TryParse(Convert.ToString(row["error"]), out pointS))
                {
                    if (i <= maxRows)
                    {
                        curr = serie.AppendChild(node.OwnerDocument.CreateElement("point"));
                        // Coordinates are written with the invariant culture, so the chart always
                        // receives dot decimals.
                        curr.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value = Convert.ToString(pointA, CultureInfo.InvariantCulture);
                        curr.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value = Convert.ToString(pointS, CultureInfo.InvariantCulture);
                    }
                    if (i >= maxRows)
                    {
                        curr = serie2.AppendChild(node.OwnerDocument.CreateElement("point"));
                        curr.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value = Convert.ToString(pointA, CultureInfo.InvariantCulture);
                        curr.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value = Convert.ToString(pointS, CultureInfo.InvariantCulture);
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// By default the limits come straight from the common info and gammaK stays 1. When
        /// UseGammaK is set, MathStandartManometer supplies all three from AlphaP and the base
        /// limits. SaveCheck is called only when ExaminationInfo.Valid is false.
        /// </summary>
        public void InitFinalCheck()
        {
            double accuracyLimit = mCheckData.CommonInfo.AccuracyLimit;
            double variationLimit = mCheckData.CommonInfo.VariationLimit;
            double gammaK = 1;

            if (mCheckData.ConditionInfo.UseGammaK)
            {

                MathStandartManometer.GetAccuracyAndVariationLimits(mCheckData.Criterions.AlphaP, mCheckData.CommonInfo.AccuracyLimit, mCheckData.CommonInfo.VariationLimit, out gammaK, out accuracyLimit, out variationLimit);

            }
            // ValidateRow and SaveCheck read the error limit from Criterions, so both see the
            // value stored here.
            mCheckData.Criterions.AccuracyLimit = accuracyLimit;
            mCheckData.Criterions.VariationLimit = variationLimit;
            mCheckData.Criterions.GammaK = gammaK;

            if (mCheckData.ExaminationInfo.Valid == false)
            {
                SaveCheck();
            }
            return;
        }

        /// <summary>
        /// Always reports that there is no electrical signal, returning an empty id and default
        /// load points.
        /// </summary>
        public bool GetElectricParameters(out Guid electricSignalId, out LoadPoint minimumSignal, out LoadPoint maximumSignal)
        {
            electricSignalId = Guid.Empty;
            minimumSignal = new LoadPoint();
            maximumSignal = new LoadPoint();
            return false;
        }

        /// <summary>
        /// Starts from the check-data XML, chooses the notification title from the stored Success
        /// flag, and adds the points table and the chart. An exception is logged, and the partly
        /// filled report is still returned.
        /// </summary>
        public XmlReportDocument GetReportData(ReportType type)
        {
            XmlReportDocument report = new XmlReportDocument();
            report.LoadXml(mCheckData.GetXml());

            try
            {
                report.SetString("/data/title", "Протокол поверки образцового манометра");
                if (mCheckData.ResultsInfo.Success)
                {
                    report.SetString("/data/notificationTitle", "Свидетельство о поверке образцового манометра");
                }
                else
                {
                    report.SetString("/data/notificationTitle", "Извещение о непригодности к применению образцового манометра");
                }



                // Headers are supplied for five of the points columns; the table itself is passed
                // whole.
                Dictionary<string, string> tableHeaders = new Dictionary<string, string>();
                tableHeaders.Add("point", "Поверочные точки");
                tableHeaders.Add("scaleValue", "Показания манометра");
                tableHeaders.Add("scaleValueTemperatureCorrected", "Показания с темп.поправкой");
                tableHeaders.Add("previousValue", "Градуировочное знач.");
                tableHeaders.Add("error", "Погрешность, %");
                report.AddPointsTable("Определение основной погрешности и вариации", tableHeaders, mDataLoads.Tables["points"]);
                GetPoints(report.NodeChartPoints);
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
            return report;
        }


        /// <summary>
        /// Uses the same lock-free compare-and-swap pattern as ValueChanged, applied to
        /// PointFixedHandle.
        /// </summary>
        public event EventHandler<PointFixedEventArgs> PointFixed
        {
            add
            {
                EventHandler<PointFixedEventArgs> temp = PointFixedHandle;
                EventHandler<PointFixedEventArgs> comparand;

                do
                {
                    comparand = temp;
                    EventHandler<PointFixedEventArgs> value2 = (EventHandler<PointFixedEventArgs>)Delegate.Combine(comparand, value);
                    temp = System.Threading.Interlocked.CompareExchange<EventHandler<PointFixedEventArgs>>(ref PointFixedHandle, value2, comparand);
                }
                while ((object)temp != (object)comparand);
            }
            remove
            {
                EventHandler<PointFixedEventArgs> temp = PointFixedHandle;
                EventHandler<PointFixedEventArgs> comparand;

                do
                {
                    comparand = temp;
                    EventHandler<PointFixedEventArgs> value2 = (EventHandler<PointFixedEventArgs>)Delegate.Remove(comparand, value);
                    temp = System.Threading.Interlocked.CompareExchange<EventHandler<PointFixedEventArgs>>(ref PointFixedHandle, value2, comparand);
                }
                while ((object)temp != (object)comparand);
            }
        }



        /// <summary>
        /// Does nothing when there are no subscribers. Otherwise it passes the completion flag, the
        /// value and the units to each handler.
        /// </summary>
        internal void CallPointFixed(bool checkCompleted, double value, HartUnits units)
        {
            if (PointFixedHandle != null)
                PointFixedHandle(this, new PointFixedEventArgs(checkCompleted, value, units));
        }

        /// <summary>
        /// Forwards only while the check control is open; otherwise the request is silently
        /// dropped.
        /// </summary>
        public void GotoCheckPoint(LoadPoint point, bool reverse)
        {
            if (mCheckControl != null)
                (mCheckControl as CheckControl).SetControlValue(point, reverse);
        }

        /// <summary>
        /// Assignments are ignored, so the same check-data object lives as long as the device.
        /// </summary>
        public XmlCheckData CheckData
        {
            get
            {
                return mCheckData;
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

        public CurrentCheckState State
        {
            get { return mCheckState; }
            set { mCheckState = value; }
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public DataValidator Validator
        {
            get
            {
                if (mValidator == null)
                    mValidator = new DataValidator();
                return mValidator;
            }
        }

        #endregion



        /// <summary>
        /// Always reports channel 0.
        /// </summary>
        public int ElectricChannel
        {
            get { return 0; }
        }

        #region ICheckData Members

        public Variable StoredPressure
        {
            get { return mStoredPressure; }
        }

        /// <summary>
        /// var must be non-null. Each call locks the instance currently stored and then swaps it,
        /// so the next call locks the new instance, and lock on null throws.
        /// </summary>
        public void StoreMeasuredValue(Variable var)
        {
            lock (mStoredPressure)
            {
                mStoredPressure = var;
            }
        }

        public Variable StoredSignal
        {
            get
            {
                return mStoredSignal;
            }
        }

        /// <summary>
        /// Same swap under a lock as StoreMeasuredValue, with the same requirement that var is
        /// non-null.
        /// </summary>
        public void StoreMeasuredSignal(Variable var)
        {
            lock (mStoredSignal)
            {
                mStoredSignal = var;
            }
        }

        /// <summary>
        /// Always returns -1.
        /// </summary>
        public int DefaultPointsCount
        {
            get { return -1; }
        }

        public DataTable TablePoints
        {
            get { return mDataLoads.Tables["points"]; }
        }


        /// <summary>
        /// Loads this device's rows from check_checks, then finds or creates the row for the
        /// current CheckId. It computes the verdict, fills the row with the points and check-data
        /// XML, and writes it back. Failures are logged, and the database is closed in finally
        /// whenever it was opened.
        /// </summary>
        public void SaveCheck()
        {
            try
            {
                DataSet dataSetWorkingStandartMonametersChecks = new DataSet("data");
                dataSetWorkingStandartMonametersChecks.Tables.Add(Database.Instance.GetTableTemplate("check_checks"));

                // If the database cannot be opened, nothing is written, the verdict is left
                // unchanged, and the data set is still cleared.
                if (Database.Instance.Open(this))
                {
                    try
                    {
                        DataAdapter adapter;
                        // Only this device's checks are loaded, so the checkId lookup below
                        // searches among them alone.
                        string sql_WorkingStandartMonametersChecks = string.Format("SELECT check_checks .* FROM check_checks where check_checks.deviceId = '{0}';", mCheckData.CommonInfo.DeviceId);
                        DatabaseResult result = Database.Instance.GetTable(sql_WorkingStandartMonametersChecks, dataSetWorkingStandartMonametersChecks, "check_checks", out adapter);
                        if (result)
                        {
                            DataRow drCheck = null;
                            #region Определяем что же нам делать - редактировать существующую строку или создавать новую
                            bool addNew = false;
                            // With a CheckId set, one match is edited and no match creates a new
                            // row that keeps the existing id. More than one match throws, which
                            // reaches the inner catch, so nothing is saved. With no CheckId, a new
                            // row is created and a new Guid assigned.
                            if (mCheckData.CommonInfo.CheckId != Guid.Empty)
                            {
                                DataRow[] drs = dataSetWorkingStandartMonametersChecks.Tables["check_checks"].Select(string.Format("checkId = '{0}'", mCheckData.CommonInfo.CheckId.ToString().ToLower()));
                                if (drs.Length == 1)
                                {
                                    drCheck = drs[0];
                                }
                                else
                                    if (drs.Length > 1)
                                    {
                                        throw new Exception("В базе данных обнаружено две поверки с одним checkId.");
                                    }
                                    else
                                    {
                                        drCheck = dataSetWorkingStandartMonametersChecks.Tables["check_checks"].NewRow();
                                        addNew = true;
                                    }
                            }
                            else
                            {
                                drCheck = dataSetWorkingStandartMonametersChecks.Tables["check_checks"].NewRow();
                                addNew = true;
                                // The id is assigned before GetXml runs, so the stored xmldata
                                // carries the same checkId as the row.
                                mCheckData.CommonInfo.CheckId = Guid.NewGuid();
                            }

                            #endregion
                            mCheckData.SetString("/data/title", "standard manometer check data");
                            drCheck["checkId"] = mCheckData.CommonInfo.CheckId;
                            drCheck["deviceId"] = mCheckData.CommonInfo.DeviceId;
                            // DateTime.Now is read separately for the row and for the check data,
                            // so the two timestamps can differ slightly.
                            drCheck["checkDate"] = DateTime.Now;
                            mCheckData.CommonInfo.CheckDate = DateTime.Now;
                            // The interval in years times 12 is rounded to whole months by
                            // Convert.ToInt32; 1.5 years gives 18 months.
                            mCheckData.CommonInfo.NextCheckDate = DateTime.Now.AddMonths(Convert.ToInt32(mCheckData.CommonInfo.CheckIntervalYears * 12));
                            drCheck["nextDate"] = mCheckData.CommonInfo.NextCheckDate;
                            double errorMax = 0;
                            double variationMax = 0;
                            // The error column is passed for both error and variation. errorMax
                            // keeps the signed value of largest magnitude; errors 0.1, -0.3 and
                            // 0.2 give -0.3. The stored VariationMax is set to 0 regardless.
                            GetMaxErrorAndVariation(mDataLoads.Tables["points"], "error", "error", ref errorMax, ref variationMax);
                            mCheckData.ResultsInfo.AccuracyMax = errorMax;
                            mCheckData.ResultsInfo.VariationMax = 0;
                            double accuracyLimit = mCheckData.Criterions.AccuracyLimit;
                            List<string> cause = new List<string>();

                            // Every examination whose id is not Guid.Empty adds a line naming its
                            // recorded value. Any such line rules out success below.
                            if (mCheckData.ExaminationInfo.HermeticalId != Guid.Empty)
                                cause.Add("Герметичность: " + mCheckData.ExaminationInfo.HermeticalValue + ".");

                            if (mCheckData.ExaminationInfo.OperabilityId != Guid.Empty)
                                cause.Add("Работоспособность: " + mCheckData.ExaminationInfo.OperabilityValue + ".");

                            if (mCheckData.ExaminationInfo.RevisionId != Guid.Empty)
                                cause.Add("Внешний осмотр: " + mCheckData.ExaminationInfo.RevisionValue + ".");

                            if (mCheckData.ExaminationInfo.ZeroId != Guid.Empty)
                                cause.Add("Установка нуля: " + mCheckData.ExaminationInfo.ZeroValue + ".");
                            // An empty points table is itself a cause of failure.
                            if (mDataLoads.Tables["points"].Rows.Count == 0)
                                cause.Add("Зафиксированы не все точки градуировочного ряда.");

                            // Set points are compared with the reference readings only when no
                            // earlier cause exists.
                            if (cause.Count == 0)
                            {
                                // Allowed gap between the set point and the reference reading is
                                // 20 % of the scale; both columns are in divisions. Example: 160
                                // divisions give an epsilon of 32.
                                double epsilon = mDivisionCount * 0.2;
                                bool difValid;
                                bool dataPresnted;
                                // A false result is explained by missing or unparsable data first,
                                // and otherwise by the deviation check. Either way, the flags set
                                // here are overwritten again by the final verdict block.
                                if (CheckFixedDataValid(mDataLoads.Tables["points"], "point", "standartValue", epsilon, out difValid, out dataPresnted) == false)
                                {
                                    if (!dataPresnted)
                                    {
                                        mCheckData.ResultsInfo.Success = false;
                                        drCheck["successful"] = 0;
                                        cause.Add("Зафиксированы не все поверочные точки.");
                                    }
                                    else
                                        if (!difValid)
                                        {
                                            mCheckData.ResultsInfo.Success = false;
                                            drCheck["successful"] = 0;
                                            cause.Add("Давление эталона отличается от установленной точки.");
                                        }
                                }
                            }


                            // The comparison is by magnitude. An errorMax of -0.3 against a limit
                            // of 0.25 exceeds it and adds a cause.
                            if (Math.Abs(errorMax) > Math.Abs(accuracyLimit))
                            {
                                mCheckData.ResultsInfo.AccuracyMessage = "Погрешность превышает допустимые пределы.";
                                cause.Add("Погрешность превышает допустимые пределы.");
                            }
                            else
                                mCheckData.ResultsInfo.AccuracyMessage = string.Empty;

                            mCheckData.ResultsInfo.VariationMessage = string.Empty;

                            // Success needs both the error within the limit and an empty cause
                            // list. Otherwise the row and the results record a failure.
                            if (Math.Abs(errorMax) <= Math.Abs(accuracyLimit) && cause.Count == 0)
                            {
                                drCheck["successful"] = 1;
                                mCheckData.ResultsInfo.Success = true;
                                mCheckData.ResultsInfo.Conclusion = "Годен";
                            }
                            else
                            {
                                drCheck["successful"] = 0;
                                mCheckData.ResultsInfo.Conclusion = "Не годен";

                                mCheckData.ResultsInfo.Success = false;
                            }
                            // Causes are joined with newlines, so a successful check leaves an
                            // empty comment.
                            mCheckData.ResultsInfo.Comment = string.Join("\n", cause.ToArray());


                            StringWriter sw = new StringWriter();
                            // The whole load data set, not just the points table, is stored as
                            // schema-less XML.
                            mDataLoads.WriteXml(sw, XmlWriteMode.IgnoreSchema);
                            drCheck["pointsTable"] = sw.ToString();
                            drCheck["xmldata"] = mCheckData.GetXml();
                            // A new row is added only after all its columns are filled. An edited
                            // row is already in the table.
                            if (addNew)
                                dataSetWorkingStandartMonametersChecks.Tables["check_checks"].Rows.Add(drCheck);
                            // The save time is updated only when UpdateTable reports success.
                            if (Database.Instance.UpdateTable(dataSetWorkingStandartMonametersChecks, "check_checks", adapter))
                            {
                                mLastCheckSave = DateTime.Now;
                            }
                        }
                        adapter.Dispose();
                    }
                    catch (Exception ex)
                    {
                        EventLogger.Instance.Log(ex);
                    }
                    finally
                    {
                        Database.Instance.Close(this);
                    }
                }
                // Runs after the database branch whether or not the open succeeded.
                dataSetWorkingStandartMonametersChecks.Tables["check_checks"].Clear();
                dataSetWorkingStandartMonametersChecks.Tables.Clear();
                dataSetWorkingStandartMonametersChecks.Dispose();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        public DateTime LastCheckSave
        {
            get { return mLastCheckSave; }
        }

        /// <summary>
        /// Рассчитывает максимальную погрешность и вариацию по табличным данным
        /// </summary>
        /// <param name="columnError">Колонка с заначениями ошибки.</param>
        /// <param name="columnVariation">Колонка со значениями вариации.</param>
        /// <param name="errorMax">Макимальная ошибка. Выходной пар-р.</param>
        /// <param name="variationMax">Макимальная вариация. Выходной пар-р.</param>
        public void GetMaxErrorAndVariation(DataTable table, string columnError, string columnVariation, ref double errorMax, ref double variationMax)
        {
            double errorValue;
            double variationValue;

            // errorMax and variationMax start from the caller's values, so callers pass 0 to get
            // the true maximum. Unparsable cells are skipped, and the signed value of largest
            // magnitude wins.
            foreach (DataRow row in table.Rows)
            {
                if (double.TryParse(Convert.ToString(row[columnError]), out errorValue))
                {
                    if (Math.Abs(errorValue) > Math.Abs(errorMax))
                        errorMax = errorValue;
                }
                if (double.TryParse(Convert.ToString(row[columnVariation]), out variationValue))
                {
                    if (Math.Abs(variationValue) > Math.Abs(variationMax))
                        variationMax = variationValue;
                }

            }

        }

        /// <summary>
        /// Метод проверяет, насколько точно выставлены задвижки во время поверки.
        /// </summary>
        /// <param name="table">Таблица данных поверки.</param>
        /// <param name="columnPoint">Колонка значений точек поверки.</param>
        /// <param name="columnValue">Колонка значений давлений эталона во время поверки.</param>
        /// <param name="epsilon">Допустимое отклонение. Глобальная константа, определяющая допустимую разницу.</param>
        /// <param name="differenceValid">Если data valid, то возвращает True</param>
        /// <param name="dataPresented">Если таблица содержит все точки, то True</param>
        /// <returns></returns>
        public bool CheckFixedDataValid(DataTable table, string columnPoint, string columnValue, double epsilon, out bool differenceValid, out bool dataPresented)
        {
            // dataPresented starts true only for a non-empty table, and any row with an unparsable
            // point or value clears it. differenceValid considers only fully parsed rows. For
            // example, with epsilon 32, point 40 against a reading of 75 differs by 35 and fails.
            differenceValid = true;
            dataPresented = table.Rows.Count > 0;
            double pointValue;
            double valueValue;
            foreach (DataRow row in table.Rows)
            {
                if (double.TryParse(Convert.ToString(row[columnPoint]), out pointValue) &&
                    double.TryParse(Convert.ToString(row[columnValue]), out valueValue))
                {
                    // A point and a reference value differing in magnitude by more than epsilon,
                    // in either direction, mark the data invalid.
                    if (Math.Abs(Math.Abs(pointValue) - Math.Abs(valueValue)) > Math.Abs(epsilon))
                        differenceValid = false;
                }
                else
                {
                    dataPresented = false;
                }

            }
            return differenceValid && dataPresented;
        }

        public bool ValidateRow(DataGridViewRow dgvr)
        {
            bool valid = true;
            DataRowView drv = dgvr.DataBoundItem as DataRowView;
            double point = Convert.ToDouble(drv["point"]);
            // The grid tolerance is 5 % of the scale, tighter than the 20 % used by SaveCheck.
            // With 160 divisions it is 8, so point 40 against a reading of 49 is flagged.
            double epsilon = mDivisionCount * 0.05;
            if (!(drv["standartValue"] is DBNull))
            {
                double value = Convert.ToDouble(drv["standartValue"]);
                if (Math.Abs(Math.Abs(point) - Math.Abs(value)) > epsilon)
                {
                    dgvr.Cells["standartValue"].ErrorText = string.Format("Давление эталона отличается от поверяемой точки {0}", point);
                    valid = false;
                }
                else
                {
                    dgvr.Cells["standartValue"].ErrorText = string.Empty;
                }
            }
            else
            {
                dgvr.Cells["standartValue"].ErrorText = string.Empty;
            }
            if (!(drv["error"] is DBNull))
            {
                double value = Convert.ToDouble(drv["error"]);
                // Compares against the criterion limit set by InitFinalCheck, not against the
                // common-info limit.
                if (Math.Abs(value) > Math.Abs(mCheckData.Criterions.AccuracyLimit))
                {
                    dgvr.Cells["error"].ErrorText = string.Format("Погрешность превышает установленный предел {0}", mCheckData.Criterions.AccuracyLimit);
                    valid = false;
                }
                else
                {
                    dgvr.Cells["error"].ErrorText = string.Empty;
                }
            }
            else
            {
                dgvr.Cells["error"].ErrorText = string.Empty;
            }
            return valid;
        }

        #endregion

        #region IMeasuringDevice Members

        /// <summary>
        /// Always reports success without taking a reading.
        /// </summary>
        public bool GetValue(Guid varId)
        {
            return true;
        }

        /// <summary>
        /// Lists only the id of Pmeas.
        /// </summary>
        public Guid[] SupportedSignals
        {
            get
            {
                return new Guid[] { mPmeas.VarId };
            }
        }

        /// <summary>
        /// Returns Pmeas for its own id and null for any other id.
        /// </summary>
        public Variable GetVariable(Guid varId)
        {
            if (varId == mPmeas.VarId)
            {
                return mPmeas;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The outputs default to a zero range in kilopascals and the common accuracy limit. Only
        /// the pressure id returns Pmeas's range in its used units and appends a description, so
        /// descriptions must be non-null for that id.
        /// </summary>
        public bool GetLimits(Guid varId, bool includeSlave, LoadPoint desiredUrv, LoadPoint desiredLrv, out LoadPoint availableUrv, out LoadPoint availableLrv, out double accuracy, List<string> descriptions)
        {
            bool result = false;
            availableUrv = new LoadPoint(0, HartUnits.kilopascals);
            availableLrv = new LoadPoint(0, HartUnits.kilopascals);
            accuracy = mCheckData.CommonInfo.AccuracyLimit;
            if (varId == Variable.PressureId)
            {
                availableUrv = new LoadPoint(mPmeas.URV, mPmeas.UsedUnits);
                availableLrv = new LoadPoint(mPmeas.LRV, mPmeas.UsedUnits);
                descriptions.Add(string.Format("{0} № {1} КТ {2}", mPluginInfo.Name, mCheckData.CommonInfo.SerialNumber, accuracy));
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Always throws; zeroing is not available on this device.
        /// </summary>
        public bool SetZero(Guid varId)
        {
            throw new Exception("Method not implemented");
        }

        /// <summary>
        /// Always throws, like SetZero.
        /// </summary>
        public bool GetLastValue()
        {
            throw new Exception("Method not implemented");
        }

        /// <summary>
        /// Accepts any units and changes nothing.
        /// </summary>
        public bool SetUnits(HartUnits units)
        {
            return true;
        }

        /// <summary>
        /// Accepts any range and changes nothing; the range comes from the check data.
        /// </summary>
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            return true;
        }
        /// <summary>
        /// Works like GetLimits without the range: the pressure id appends a description and
        /// returns true, and any other id returns false.
        /// </summary>
        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            bool result = false;
            accuracy = mCheckData.CommonInfo.AccuracyLimit;
            if (varId == Variable.PressureId)
            {
                descriptions.Add(string.Format("{0} № {1} КТ {2}", mPluginInfo.Name, mCheckData.CommonInfo.SerialNumber, accuracy));
                result = true;
            }
            return result;
        }

        #endregion


        #region IHostDeviceVariabled Members


        /// <summary>
        /// Fills mDescriptionFormat with the serial number as {0} and the accuracy limit as {1}.
        /// With the default format and serial 123, this yields "&lt;plugin name&gt; № 123 КТ
        /// &lt;limit&gt;". A format that uses another index throws FormatException, which the
        /// DescriptionFormat setter relies on.
        /// </summary>
        public string GetDescription()
        {
            return string.Format(mDescriptionFormat, mCheckData.CommonInfo.SerialNumber, mCheckData.CommonInfo.AccuracyLimit);
        }
        #endregion

        /// <summary>
        /// The serial number lives in the check data, and each assignment is announced through
        /// CallSerialNumberChanged.
        /// </summary>
        public override string SerialNumber
        {
            get
            {
                return mCheckData.CommonInfo.SerialNumber;
            }
            set
            {
                mCheckData.CommonInfo.SerialNumber = value;
                CallSerialNumberChanged();
            }
        }
    }
}
