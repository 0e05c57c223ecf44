/*
 * Models a pressure transducer whose output is an analog current or voltage signal or is read over
 * HART, and runs its metrological check. GetValue puts measured pressure into mPmeas in one of two
 * ways. It either sends a HART primary-variable request, or it scales the reading of a separate
 * output-signal measurer, using the switch and measurer locks shared through CheckStateData. The
 * check UI fills the "points" table in mDataLoads, and ValidateRow flags bad cells. InitFinalCheck
 * fixes the limits, and SaveCheck then takes the worst error and variation, gives the verdict and
 * writes the check and load series to the database. Settings round-trip through SaveToXml,
 * LoadFromXml and SaveToDatabase, and GetReportData builds the protocol from the same check data
 * and table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using ServiceApplication.Core.Plugins;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using ServiceApplication.Types;
using System.Xml;
using System.IO;
using ServiceApplication.Check.Common;
using System.Data;
using System.Data.Common;
using ServiceApplication.Hart;
using ServiceApplication.Check.CheckMath;

namespace ServiceApplication.Devices.Transducer
{
    /// <summary>
    /// Датчик
    /// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList("InstanceName", "Pmeas", "ElectricChannel", "HartCommunicator", "HartLongId")]
    public class Transducer : DeviceHART, ICheckingDevice, IDeviceMeasuring, ITransducerInfo
    {
        #region Переменные устройства
        /// <summary>
        /// Pressure variable that GetValue writes and that GetVariable and SupportedSignals expose;
        /// SaveCheck copies its load series into the device's infoCustom XML, and LoadFromXml
        /// restores it from there.
        /// </summary>
        private Variable mPmeas;
        #endregion
        /// <summary>
        /// Параметры токового выхода
        /// </summary>
        private double mFirstSignalValue;
        /// <summary>
        /// Together with mFirstSignalValue, this sets the output signal range that GetValue maps
        /// linearly onto LRV..URV. First may be larger than last (GetElectricParameters orders
        /// them), but the scaling needs the two values to differ.
        /// </summary>
        private double mLastSignalValue;
        /// <summary>
        /// Параметры наагрузочного резистора
        /// </summary>
        private double mResistance;
        /// <summary>
        /// напряжение питания
        /// </summary>
        private double mPowerSupplyVoltage;
        /// <summary>
        /// Конвертер типов сигналов
        /// </summary>
        private EnumConverter mTypeConverter;
        /// <summary>
        /// Для доступа к пользовательской панели
        /// </summary>
        private ControlTransducerInfo mControlEdit;
        /// <summary>
        /// событие ValueChanged
        /// </summary>
        private EventHandler mValueChangedEvent;

        /// <summary>
        /// Raised by the FirstSignalValue and LastSignalValue setters and at the end of a
        /// successful LoadFromXml; the Resistance and PowerSupplyVoltage setters do not raise it.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { mValueChangedEvent += value; }
            remove { mValueChangedEvent -= value; }
        }

        /// <summary>
        /// Backing value for IsDataValid; CheckDataValid writes it.
        /// </summary>
        public bool mValid;
        /// <summary>
        /// Данные для базы данных
        /// </summary>
        private DataSet mDataLoads;

        /// <summary>
        /// Created lazily by GetCheckControl and disposed by ReturnCheckControl; GotoCheckPoint
        /// does nothing while it is null.
        /// </summary>
        private Control mCheckControl;

        /// <summary>
        /// Single check description shared by the whole class: InitFinalCheck writes its criteria,
        /// SaveCheck writes its results, ValidateRow and GetLimits read its limits, and
        /// GetReportData loads its XML.
        /// </summary>
        private XmlCheckData mCheckData;
        /// <summary>
        /// Stays null until assigned through the CheckStateData property; the analog path of
        /// GetValue dereferences it, so it must be set before an analog measurement.
        /// </summary>
        private CheckStateData mCheckStateData;

        /// <summary>
        /// Sets defaults of a 4..20 mA current output, a 270 load resistance and a 24 supply
        /// voltage, then builds the schema of the points table that every check method reads by
        /// column name.
        /// </summary>
        public Transducer(IHostWindow hostWindow)
            : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
            // The pressure variable accepts kilopascals and pascals as units.
            mPmeas = new Variable(Variable.PressureId, "Pmeas", "Давление", new HartUnits[] { HartUnits.kilopascals, HartUnits.pascals });
            // Выход по умолчанию - ток 4..20 мА (как у уровнемера, 031).
            SignalType = TransducerSignalType.Current;
            mFirstSignalValue = 4;
            mLastSignalValue = 20;
            mResistance = 270;
            mPowerSupplyVoltage = 24;
            CheckDataValid();
            mTypeConverter = new EnumConverter(typeof(TransducerSignalType));
            mCheckData = new XmlCheckData();
            // The allowed check methods are a flag combination, so all three are offered together.
            mCheckData.ConditionInfo.AllowedCheckMethods = CheckMethod.ByErrorDifference | CheckMethod.ByChecking | CheckMethod.ByStandart;

            mDataLoads = new DataSet("load");
            
            // Column names are used as strings by ValidateRow, SaveCheck, GetPoints and the report
            // headers: point is the set pressure, standartValue is the reference reading,
            // standartSignal is the calculated signal, and electricValue is the measured output.
            // Rename a column in every place at once.
            DataTable loadTable = mDataLoads.Tables.Add("points");
            loadTable.Columns.Add("id", typeof(int));
            loadTable.Columns.Add("point", typeof(double));
            loadTable.Columns.Add("standartSignal", typeof(double));
            // Attaches a four-decimal format string to the column as an extended property named
            // "format".
            loadTable.Columns["standartSignal"].ExtendedProperties.Add("format", "0.0000");
            loadTable.Columns.Add("standartValue", typeof(double));
            loadTable.Columns.Add("electricValue", typeof(double));
            loadTable.Columns["electricValue"].ExtendedProperties.Add("format", "0.0000");
            loadTable.Columns.Add("error", typeof(double));
            loadTable.Columns.Add("variation", typeof(double));
            

            mCheckControl = null;
            mLibControl = null;
            mLastCheckSave = DateTime.MinValue;
            mCheckStateData = null;
            // The format comes from the persisted Options singleton. If it is empty, a default is
            // built in which the doubled braces survive the first Format call: with plugin name X,
            // the result is "X № {0} КТ {1}", ready for GetDescription to fill.
            mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
            if (string.IsNullOrEmpty(mDescriptionFormat))
            {
                mDescriptionFormat = string.Format("{0} № {{0}} КТ {{1}}", mPluginInfo.Name);
            }

            // The check starts as failed with an unfinished-check comment, so a report made before
            // SaveCheck shows a negative verdict.
            mCheckData.ResultsInfo.Success = false;
            mCheckData.ResultsInfo.Conclusion = "Не годен";
            mCheckData.ResultsInfo.Comment = "Поверка не завершена";

            // Channel 0 means no switcher is used; GetValue only touches the switch when the
            // channel is above 0.
            mElectricChannel = 0;

            // Scratch variables filled by StoreMeasuredValue and StoreMeasuredSignal; the same
            // objects also serve as their lock targets.
            mStoredPressure = new Variable(Variable.PressureId, "StoredPressure", "StoredPressure", new HartUnits[] { HartUnits.pascals });
            mStoredSignal = new Variable(Variable.CurrentId, "StoredSignal", "StoredSignal", new HartUnits[] { HartUnits.milliamperes });
        }

        [VariableEditorOptions(true, AllowReverse = true, ReverseDefault = true),
        LocalDisplayName(typeof(ServiceApplication.Devices.Transducer.Properties.Resources), "Pmeas"),
        LocalCategory(typeof(ServiceApplication.Devices.Transducer.Properties.Resources), "CategoryVariables")]
        public Variable Pmeas
        {
            get { return mPmeas; }
            set { mPmeas = value; }
        }
        /// <summary>
        /// Composite format with {0} for the serial number and {1} for the accuracy limit, consumed
        /// by GetDescription.
        /// </summary>
        private string mDescriptionFormat;
        [LocalDisplayName(typeof(ServiceApplication.Devices.Transducer.Properties.Resources), "DescriptionFormat")]
        public string DescriptionFormat
        {
            get { return mDescriptionFormat; }
            // Tries the new format by formatting a description with it. A malformed format makes
            // string.Format throw, and the catch then restores the old one. Options is updated
            // only after formatting and the message box succeed.
            set
            {
                string oldFormat = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;
                    string desc = GetDescription();
                    MessageBox.Show(mHostWindow.Win,
                        desc, "Принят новый формат описания", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception ex)
                {
                    mDescriptionFormat = oldFormat;
                    MessageBox.Show(mHostWindow.Win,
                        ex.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// The base device is disposed first, and then the main control is handed back.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            MainControlReturn();
        }
        #endregion

        #region DeviceHART Members
        /// <summary>
        /// The main control is a CheckDetails view bound to this device.
        /// </summary>
        protected override Control MainControlCreate()
        {
            return new CheckDetails(this);
        }
        #endregion

        /// <summary>
        /// Returns the live table, not a copy, so edits made through it are what SaveCheck and
        /// GetPoints see; after LoadsDataSet is replaced it returns the new set's table.
        /// </summary>
        public DataTable TablePoints
        {
            get
            {
                return mDataLoads.Tables["points"];
            }
        }
        /// <summary>
        /// Saves the current check in two database passes. First it finds or creates the
        /// check_checks row, computes and stores the verdict and results, and writes the points
        /// table and check XML. Then it replaces the loads element in the device's infoCustom. Any
        /// exception is logged, not thrown; the database is closed in finally and the local DataSet
        /// is always disposed.
        /// </summary>
        public void SaveCheck()
        {
            try
            {
                // Local DataSet built from the table templates of both tables, cleared and
                // disposed at the end of the method.
                DataSet data = new DataSet("data");
                data.Tables.Add(Database.Instance.GetTableTemplate("check_checks"));
                data.Tables.Add(Database.Instance.GetTableTemplate("check_devices"));
                // Open is keyed to this device and paired with Close in the finally block; if Open
                // fails, nothing is saved and no error is reported.
                if (Database.Instance.Open(this))
                {
                    try
                    {
                        DataAdapter adapter;
                        // Loads every check of this device, then finds the current check in memory
                        // by checkId.
                        string sql = string.Format("SELECT check_checks.* FROM check_checks where check_checks.deviceId = '{0}';", CheckData.CommonInfo.DeviceId);
                        DatabaseResult qr = Database.Instance.GetTable(sql, data, "check_checks", out adapter);
                        if (qr)
                        {
                            DataRow row = null;
                            bool adding = false;
                            // Row choice: an id found once is updated, and an id found more than
                            // once throws (logged, nothing saved). An id not found gets a new row
                            // with the same id. An empty id gets a new Guid, so the next save
                            // updates the same row.
                            if (mCheckData.CommonInfo.CheckId != Guid.Empty)
                            {
                                // DataTable.Select compares strings, so the Guid is lowercased to
                                // match the stored form.
                                DataRow[] rows = data.Tables["check_checks"].Select(string.Format("checkId = '{0}'", mCheckData.CommonInfo.CheckId.ToString().ToLower()));
                                if (rows.Length == 1)
                                {
                                    row = rows[0];
                                }
                                else if (rows.Length > 1)
                                {
                                    throw new Exception("В базе данных обнаружено две поверки с одним checkId.");
                                }
                                else
                                {
                                    row = data.Tables["check_checks"].NewRow();
                                    adding = true;
                                }
                            }
                            else
                            {
                                row = data.Tables["check_checks"].NewRow();
                                adding = true;
                                mCheckData.CommonInfo.CheckId = Guid.NewGuid();
                            }
                            mCheckData.SetString("/data/title", "transducer check data");
                            row["checkId"] = mCheckData.CommonInfo.CheckId;
                            row["deviceId"] = mCheckData.CommonInfo.DeviceId;
                            row["checkDate"] = DateTime.Now;
                            mCheckData.CommonInfo.CheckDate = DateTime.Now;
                            // The interval in years is turned into whole months with
                            // Convert.ToInt32, which rounds to the nearest integer with ties to
                            // even: 1.5 years gives 18 months, and 1.04 years (12.48) gives 12.
                            mCheckData.CommonInfo.NextCheckDate = DateTime.Now.AddMonths(Convert.ToInt32(mCheckData.CommonInfo.CheckIntervalYears * 12));
                            row["nextDate"] = mCheckData.CommonInfo.NextCheckDate;

                            double accuracy = 0;
                            double variation = 0;
                            // Both maxima start at 0 and keep the signed value with the largest
                            // magnitude over all rows.
                            GetMaxErrorAndVariation(mDataLoads.Tables["points"], "error", "variation", ref accuracy, ref variation);
                            mCheckData.ResultsInfo.AccuracyMax = accuracy;
                            mCheckData.ResultsInfo.VariationMax = variation;
                            double epsAccuracy = mCheckData.Criterions.AccuracyLimit;
                            double epsVariation = mCheckData.Criterions.VariationLimit;
                            List<string> comments = new List<string>();
                            // Each recorded examination result adds a comment line; because the
                            // pass verdict below needs an empty list, any entry here also leads to
                            // the negative conclusion.
                            if (mCheckData.ExaminationInfo.HermeticalId != Guid.Empty)
                            {
                                comments.Add("Герметичность: " + mCheckData.ExaminationInfo.HermeticalValue + ".");
                            }
                            if (mCheckData.ExaminationInfo.OperabilityId != Guid.Empty)
                            {
                                comments.Add("Работоспособность: " + mCheckData.ExaminationInfo.OperabilityValue + ".");
                            }
                            if (mCheckData.ExaminationInfo.RevisionId != Guid.Empty)
                            {
                                comments.Add("Внешний осмотр: " + mCheckData.ExaminationInfo.RevisionValue + ".");
                            }
                            if (mCheckData.ExaminationInfo.ZeroId != Guid.Empty)
                            {
                                comments.Add("Установка нуля: " + mCheckData.ExaminationInfo.ZeroValue + ".");
                            }
                            if (comments.Count == 0)
                            {
                                // The tolerance is 20% of the check span: with LRV 0 and URV 100
                                // it is 20, so a point of 50 with a reference reading of 65 still
                                // passes. This test only runs when no examination comments exist.
                                double epsilonPressure = (mCheckData.CommonInfo.URV - mCheckData.CommonInfo.LRV) * 0.2;
                                bool differenceValid;
                                bool dataPresented;
                                // A false result means that a row lacks parsable point and
                                // reference values, or that a reference reading differs from its
                                // point by more than the tolerance.
                                if (!CheckFixedDataValid(mDataLoads.Tables["points"], "point", "standartValue", epsilonPressure, out differenceValid, out dataPresented))
                                {
                                    if (!dataPresented)
                                    {
                                        mCheckData.ResultsInfo.Success = false;
                                        row["successful"] = 0;
                                        comments.Add("Зафиксированы не все поверочные точки.");
                                    }
                                    else if (!differenceValid)
                                    {
                                        mCheckData.ResultsInfo.Success = false;
                                        row["successful"] = 0;
                                        comments.Add("Давление эталона отличается от установленной точки.");
                                    }
                                }
                            }

                            // Error and limit are both compared by magnitude, so a negative limit
                            // behaves like its positive value.
                            if (Math.Abs(accuracy) > Math.Abs(epsAccuracy))
                            {
                                mCheckData.ResultsInfo.AccuracyMessage = "Погрешность превышает допустимые пределы.";
                                comments.Add("Погрешность превышает допустимые пределы.");
                            }
                            else
                            {
                                mCheckData.ResultsInfo.AccuracyMessage = string.Empty;
                            }
                            if (Math.Abs(variation) > Math.Abs(epsVariation))
                            {
                                mCheckData.ResultsInfo.VariationMessage = "Вариация превышает допустимые пределы.";
                                comments.Add("Вариация превышает допустимые пределы.");
                            }
                            else
                            {
                                mCheckData.ResultsInfo.VariationMessage = string.Empty;
                            }
                            // A pass needs both maxima within the limits and no comments at all;
                            // otherwise the row and results are set to failed, whatever earlier
                            // branches wrote.
                            if (Math.Abs(accuracy) <= Math.Abs(epsAccuracy) &&
                                Math.Abs(variation) <= Math.Abs(epsVariation) &&
                                comments.Count == 0)
                            {
                                row["successful"] = 1;
                                mCheckData.ResultsInfo.Success = true;
                                mCheckData.ResultsInfo.Conclusion = "Годен";
                            }
                            else
                            {
                                row["successful"] = 0;
                                mCheckData.ResultsInfo.Conclusion = "Не годен";
                                mCheckData.ResultsInfo.Success = false;
                            }

                            mCheckData.SetDouble("/data/checkConditions/powerSupply", PowerSupplyVoltage);
                            mCheckData.SetDouble("/data/checkConditions/resistance", Resistance);

                            // SignalType is a flag set. With the HART flag, the electric range is
                            // cleared and the units are the check's pressure units; otherwise the
                            // range is FirstSignalValue..LastSignalValue in milliamperes when the
                            // Current flag is set and in volts when it is not.
                            if ((SignalType & TransducerSignalType.HART) == TransducerSignalType.HART)
                            {
                                mCheckData.ResultsInfo.Methodology = "HART";
                                mCheckData.SetString("/data/specification/electricOutput/urv", string.Empty);
                                mCheckData.SetString("/data/specification/electricOutput/lrv", string.Empty);
                                mCheckData.SetString("/data/specification/electricOutput/units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(CheckData.CommonInfo.Units));

                            }
                            else
                            {
                                mCheckData.SetDouble("/data/specification/electricOutput/urv", LastSignalValue);
                                mCheckData.SetDouble("/data/specification/electricOutput/lrv", FirstSignalValue);

                                if ((SignalType & TransducerSignalType.Current) == TransducerSignalType.Current)
                                {
                                    mCheckData.SetString("/data/specification/electricOutput/units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(HartUnits.milliamperes));
                                }
                                else
                                {
                                    mCheckData.SetString("/data/specification/electricOutput/units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(HartUnits.volts));
                                }

                            }

                            // All comments go into the result comment, one per line; the list is
                            // empty when the check passed.
                            mCheckData.ResultsInfo.Comment = string.Join("\n", comments.ToArray());
                            StringWriter stringTable = new StringWriter();
                            // The whole load DataSet is written as XML without schema into
                            // pointsTable. The check XML is taken only after every result above is
                            // set, so moving GetXml earlier would store stale results.
                            mDataLoads.WriteXml(stringTable, XmlWriteMode.IgnoreSchema);
                            row["pointsTable"] = stringTable.ToString();
                            stringTable.Close();
                            row["xmldata"] = mCheckData.GetXml();

                            // A new row joins the table only now, which is why the Select above
                            // could not see it.
                            if (adding)
                            {
                                data.Tables["check_checks"].Rows.Add(row);
                            }
                            // LastCheckSave only advances when UpdateTable reports success.
                            if (Database.Instance.UpdateTable(data, "check_checks", adapter))
                            {
                                mLastCheckSave = DateTime.Now;
                            }

                        }
                        adapter.Dispose();
                        sql = string.Format("SELECT check_devices.* FROM check_devices where check_devices.deviceId = '{0}';",
                            CheckData.CommonInfo.DeviceId);
                        qr = Database.Instance.GetTable(sql, data, "check_devices", out adapter);
                        // The load series is stored only when exactly one device row exists. The
                        // infoCustom XML keeps its other content, but its loads element is emptied
                        // and refilled with the first child of the pressure load series, which is
                        // the shape LoadFromXml reads back.
                        if (qr && data.Tables["check_devices"].Rows.Count == 1)
                        {
                            object obj = data.Tables["check_devices"].Rows[0]["infoCustom"];
                            string xml = obj.ToString();
                            XmlDocument doc = new XmlDocument();
                            doc.XmlResolver = null;
                            doc.LoadXml(xml);
                            XmlNode node = doc.DocumentElement;
                            XmlNode loadsNode = node["loads"];
                            if (loadsNode == null)
                            {
                                loadsNode = doc.CreateElement("loads");
                                node.AppendChild(loadsNode);
                            }
                            // RemoveAll removes the element's attributes as well as its children.
                            loadsNode.RemoveAll();
                            XmlNode nodePmeas = mPmeas.XmlLoadSeries.DocumentElement.FirstChild;
                            loadsNode.AppendChild(doc.ImportNode(nodePmeas, true));
                            data.Tables["check_devices"].Rows[0]["infoCustom"] = doc.InnerXml;
                            Database.Instance.UpdateTable(data, "check_devices", adapter);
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
                // Runs whether or not the database opened, releasing the local tables.
                data.Tables["check_checks"].Clear();
                data.Tables.Clear();
                data.Dispose();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }

        }

        private DateTime mLastCheckSave;
        public DateTime LastCheckSave
        {
            get { return mLastCheckSave; }
        }

        /// <summary>
        /// Updates the ref maxima with the signed value of largest magnitude: errors -0.3 and 0.2
        /// give -0.3. Ties keep the earlier value, and cells that do not parse (DBNull becomes an
        /// empty string) are skipped. The caller's starting values take part in the comparison.
        /// </summary>
        public void GetMaxErrorAndVariation(DataTable table, string columnError, string columnVariation, ref double errorMax, ref double variationMax)
        {
            double error;
            double variation;
            foreach (DataRow row in table.Rows)
            {
                if (Double.TryParse(Convert.ToString(row[columnError]), out error))
                {
                    if (Math.Abs(error) > Math.Abs(errorMax))
                    {
                        errorMax = error;
                    }
                }
                if (Double.TryParse(Convert.ToString(row[columnVariation]), out variation))
                {
                    if (Math.Abs(variation) > Math.Abs(variationMax))
                    {
                        variationMax = variation;
                    }
                }
            }
        }

        /// <summary>
        /// Both outputs start optimistic: dataPresented is only true for a non-empty table whose
        /// every row parses, and differenceValid is false once any row's magnitudes differ by more
        /// than |epsilon|. Example: point 50, value 62 and epsilon 20 differ by 12, which is valid.
        /// The non-short-circuit &amp; combines both outputs.
        /// </summary>
        public bool CheckFixedDataValid(DataTable table, string columnPoint, string columnValue, double epsilon,
            out bool differenceValid, out bool dataPresented)
        {
            differenceValid = true;
            dataPresented = table.Rows.Count > 0;
            double point;
            double value;
            foreach (DataRow row in table.Rows)
            {
                if (Double.TryParse(Convert.ToString(row[columnPoint]), out point) &&
                   Double.TryParse(Convert.ToString(row[columnValue]), out value))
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
            return differenceValid & dataPresented;
        }

        public bool ValidateRow(DataGridViewRow dgvr)
        {
            bool valid = true;
            DataRowView drv = dgvr.DataBoundItem as DataRowView;
            double point = Convert.ToDouble(drv["point"]);
            double epsPressure = (Pmeas.URV - Pmeas.LRV) * 0.05;
            // Empty cells clear their error text, so a row is only flagged for values that are
            // present.
            if (!(drv["standartValue"] is DBNull))
            {
                double standart = Convert.ToDouble(drv["standartValue"]);
                if (Math.Abs(Math.Abs(point) - Math.Abs(standart)) > epsPressure)
                {
                    dgvr.Cells["standartValue"].ErrorText = string.Format("Показания датчика отличаются от уставки {0}", point);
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
            // The error and variation limits are the Criterions values set by InitFinalCheck;
            // before it runs, they hold whatever the check data was loaded with.
            if (!(drv["error"] is DBNull))
            {
                double error = Convert.ToDouble(drv["error"]);
                if (Math.Abs(error) > Math.Abs(mCheckData.Criterions.AccuracyLimit))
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
            if (!(drv["variation"] is DBNull))
            {
                double variation = Convert.ToDouble(drv["variation"]);
                if (Math.Abs(variation) > Math.Abs(mCheckData.Criterions.VariationLimit))
                {
                    dgvr.Cells["variation"].ErrorText = string.Format("Вариация превышает установленный предел {0}", mCheckData.Criterions.VariationLimit);
                    valid = false;
                }
                else
                {
                    dgvr.Cells["variation"].ErrorText = string.Empty;
                }
            }
            else
            {
                dgvr.Cells["variation"].ErrorText = string.Empty;
            }
            return valid;
        }
        /// <summary>
        /// Applies settings from the XML that SaveToXml produces, after XmlReplacer rewrites the
        /// document. Any exception is swallowed. A missing signalType node throws before anything
        /// is applied, but a later failure leaves the fields before it already changed and raises
        /// no event.
        /// </summary>
        public void LoadFromXml(string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                XmlReplacer.Replace(doc);
                XmlNode node = doc.DocumentElement;
                // The signal type is parsed with the same EnumConverter and invariant string form
                // that SaveToXml writes.
                SignalType = (TransducerSignalType)mTypeConverter.ConvertFromInvariantString(node["signalType"].InnerText);
                if (node["firstSignalValue"] != null)
                {
                    mFirstSignalValue = Convert.ToDouble(node["firstSignalValue"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
                if (node["lastSignalValue"] != null)
                {
                    mLastSignalValue = Convert.ToDouble(node["lastSignalValue"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }

                if (node["resistance"] != null)
                {
                    mResistance = Convert.ToDouble(node["resistance"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
                if (node["power"] != null)
                {
                    mPowerSupplyVoltage = Convert.ToDouble(node["power"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
                // The first child of loads is wrapped in a new data root, because SaveCheck reads
                // the series back as DocumentElement.FirstChild of this document.
                if (node["loads"] != null)
                {
                    XmlNode nodeSerie = node["loads"];
                    XmlDocument docsLoad = new XmlDocument();
                    docsLoad.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><data/>");
                    XmlNode root = docsLoad.DocumentElement;
                    root.AppendChild(docsLoad.ImportNode(nodeSerie.FirstChild, true));
                    mPmeas.XmlLoadSeries = docsLoad;
                }
                if (node["port"] != null)
                {
                    mPowerSupplyVoltage = Convert.ToDouble(node["power"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }

                // An open edit panel is refreshed before ValueChanged is raised, so listeners see
                // the panel and the fields in step.
                if (mControlEdit != null)
                {
                    mControlEdit.UpdateValues();
                }
                CheckDataValid();
                if (mValueChangedEvent != null)
                {
                    mValueChangedEvent(this, EventArgs.Empty);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Сохраняет данные в базу данных
        /// </summary>
        public DatabaseResult SaveToDatabase()
        {
            DataAdapter adapter;
            // The device row is the one the check data belongs to; without it the result stays
            // InvalidArgument.
            Guid id = mCheckData.CommonInfo.DeviceId;

            // The result stays InvalidArgument unless the device id is non-empty and exactly one
            // matching row is found; exceptions are logged and leave the result unchanged.
            DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.InvalidArgument);
            DataSet data = new DataSet("data");

            data.Tables.Add(Database.Instance.GetTableTemplate("check_devices"));

            if (Database.Instance.Open(this))
            {
                try
                {
                    Database.Instance.GetTable(string.Format("select * from check_devices where deviceId = '{0}';",
                        id.ToString().ToLower()), data, "check_devices", out adapter);
                    if (id != Guid.Empty && data.Tables["check_devices"].Rows.Count == 1)
                    {
                        DataRow row = data.Tables["check_devices"].Rows[0];
                        row["urv"] = mCheckData.CommonInfo.URV;
                        row["lrv"] = mCheckData.CommonInfo.LRV;
                        // The units are stored as the enum's integer code.
                        row["units"] = Convert.ToInt32(mCheckData.CommonInfo.Units);
                        // SaveToXml writes no loads element, so this replaces the whole
                        // infoCustom, including any load series SaveCheck put there, until the
                        // next SaveCheck.
                        string xml = SaveToXml();
                        row["infoCustom"] = xml;
                        Database.Instance.UpdateTable(data, "check_devices", adapter);
                        result = DatabaseResult.With(DatabaseResult.Codes.Success);
                    }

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
            return result;
        }

        /// <summary>
        /// Перобразование данных в XML
        /// </summary>
        public string SaveToXml()
        {
            // All numbers are written with the invariant culture and under the element names that
            // LoadFromXml looks for, so the pair round-trips on any locale.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data/>");
            XmlNode root = doc.DocumentElement;

            // type
            root.AppendChild(doc.CreateElement("type")).InnerText = "transducer";
            mTypeConverter.ConvertToInvariantString(SignalType);
            root.AppendChild(doc.CreateElement("signalType")).InnerText = mTypeConverter.ConvertToInvariantString(SignalType);
            root.AppendChild(doc.CreateElement("firstSignalValue")).InnerText = Convert.ToString(mFirstSignalValue, System.Globalization.CultureInfo.InvariantCulture);
            root.AppendChild(doc.CreateElement("lastSignalValue")).InnerText = Convert.ToString(mLastSignalValue, System.Globalization.CultureInfo.InvariantCulture);
            root.AppendChild(doc.CreateElement("resistance")).InnerText = Convert.ToString(mResistance, System.Globalization.CultureInfo.InvariantCulture);
            root.AppendChild(doc.CreateElement("power")).InnerText = Convert.ToString(mPowerSupplyVoltage, System.Globalization.CultureInfo.InvariantCulture);
            
            return doc.InnerXml;
        }

        /// <summary>
        /// Проверяет прибор на валидность данных
        /// </summary>
        public bool IsDataValid
        {
            get { return mValid; }
        }
        /// <summary>
        /// Первое значение токового выхода
        /// </summary>
        public double FirstSignalValue
        {
            get { return mFirstSignalValue; }
            // Setting the value re-runs validation and raises ValueChanged so bound views refresh.
            set
            {
                mFirstSignalValue = value;
                CheckDataValid();
                if (mValueChangedEvent != null)
                {
                    mValueChangedEvent(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Последнее значение токового выхода
        /// </summary>
        public double LastSignalValue
        {
            get { return mLastSignalValue; }
            set
            {
                mLastSignalValue = value;
                CheckDataValid();
                if (mValueChangedEvent != null)
                {
                    mValueChangedEvent(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Сопротивление нагузочного резистора
        /// </summary>
        public double Resistance
        {
            get { return mResistance; }
            set
            {
                // Unlike the signal range setters, this setter raises no ValueChanged.
                mResistance = value;
            }
        }
        /// <summary>
        /// Напряжение питания
        /// </summary>
        public double PowerSupplyVoltage
        {
            get
            {
                return mPowerSupplyVoltage;
            }
            set
            {
                mPowerSupplyVoltage = value;
            }
        }
        /// <summary>
        /// Проверяет данные датчика на валидность
        /// </summary>
        private bool CheckDataValid()
        {
            bool valid = true;
            mValid = valid;
            return valid;
        }
        /// <summary>
        /// Получить панель для редактирования данных токового выхода
        /// </summary>
        public Control GetCustomDataControl()
        {
            // Creates the panel once and reuses it until ReturnCustomDataControl disposes it;
            // LoadFromXml refreshes it while it exists.
            if (mControlEdit == null)
            {
                mControlEdit = new ControlTransducerInfo(this);
            }
            return mControlEdit;
        }
        /// <summary>
        /// Вернуть панель для редактирования данных токового выхода
        /// </summary>
        public void ReturnCustomDataControl()
        {
            if (mControlEdit != null)
            {
                mControlEdit.Dispose();
                mControlEdit = null;
            }
        }

        /// <summary>
        /// Набор данных с нагрузками
        /// </summary>
        public DataSet LoadsDataSet
        {
            get { return mDataLoads; }
            set
            {
                // A replacement set must contain a "points" table with the same columns, because
                // SaveCheck, GetPoints, ValidateRow and the report all read it by name.
                mDataLoads = value;
            }
        }

        public Control GetCheckControl()
        {
            if (mCheckControl == null)
            {
                // Created once and kept until ReturnCheckControl; GotoCheckPoint casts this field
                // to CheckControl.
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
        /// Clears the node and fills three chart series: forward, reverse and variation. Rows up to
        /// the middle index go to the forward series and rows from it onward go to the reverse
        /// series, so the middle row appears in both. Rows whose point or error does not parse are
        /// skipped but still counted.
        /// </summary>
        public void GetPoints(XmlNode node)
        {
            node.RemoveAll();
            DataTable table = mDataLoads.Tables["points"];
            XmlNode serieDirect = node.AppendChild(node.OwnerDocument.CreateElement("serie"));
            serieDirect.Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = "Прямой ход";
            serieDirect.Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = System.Drawing.Color.Blue.Name;
            XmlNode serieBack = node.AppendChild(node.OwnerDocument.CreateElement("serie"));
            serieBack.Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = "Обратный ход";
            serieBack.Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = System.Drawing.Color.Green.Name;

            XmlNode serieVariation = node.AppendChild(node.OwnerDocument.CreateElement("serie"));
            serieVariation.Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = "Вариация";
            serieVariation.Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = System.Drawing.Color.Gray.Name;

            double point;
            double error;
            double variation = 0;
            int i = 0;
            // Integer division: with 10 rows the middle index is 5, so rows 0..5 are forward and
            // 5..9 are reverse; with 9 rows it is 4, giving 0..4 and 4..8.
            int epsRow = table.Rows.Count / 2;
            foreach (DataRow row in table.Rows)
            {
                if (Double.TryParse(Convert.ToString(row["point"]), out point) &&
                    Double.TryParse(Convert.ToString(row["error"]), out error))
                {
                    if (i <= epsRow)
                    {
                        XmlNode pointNode = serieDirect.AppendChild(serieDirect.OwnerDocument.CreateElement("point"));
                        pointNode.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value = Convert.ToString(point, System.Globalization.CultureInfo.InvariantCulture);
                        pointNode.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value = Convert.ToString(error, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (i >= epsRow)
                    {
                        XmlNode pointNode = serieBack.AppendChild(serieBack.OwnerDocument.CreateElement("point"));
                        pointNode.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value = Convert.ToString(point, System.Globalization.CultureInfo.InvariantCulture);
                        pointNode.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value = Convert.ToString(error, System.Globalization.CultureInfo.InvariantCulture);
                        variation = 0;
                        // Variation is only plotted for reverse rows, and only where its cell
                        // parses.
                        if (Double.TryParse(Convert.ToString(row["variation"]), out variation))
                        {
                            XmlNode pointNodeV = serieVariation.AppendChild(serieVariation.OwnerDocument.CreateElement("point"));
                            pointNodeV.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value = Convert.ToString(point, System.Globalization.CultureInfo.InvariantCulture);
                            pointNodeV.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value = Convert.ToString(variation, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Copies the basic limits into Criterions, or, when gamma-K is in use, the limits
        /// MathTransducer derives from AlphaP. Criterions must be set before ValidateRow and
        /// SaveCheck read them. A failed examination is saved at once. For HART devices it then
        /// checks that the device range matches the check range.
        /// </summary>
        public void InitFinalCheck()
        {
            double accuracy = mCheckData.CommonInfo.AccuracyLimit;
            double variation = mCheckData.CommonInfo.VariationLimit;
            double gammaK = 1;
            if (mCheckData.ConditionInfo.UseGammaK)
            {
                MathTransducer.GetAccuracyAndVariationLimits(mCheckData.Criterions.AlphaP,
                    mCheckData.CommonInfo.AccuracyLimit,
                    mCheckData.CommonInfo.VariationLimit,
                    out gammaK,
                    out accuracy,
                    out variation);
            }
            // Without gamma-K the factor stays 1 and the limits are the basic accuracy and
            // variation limits unchanged.
            mCheckData.Criterions.GammaK = gammaK;
            mCheckData.Criterions.AccuracyLimit = accuracy;
            mCheckData.Criterions.VariationLimit = variation;
            if (!mCheckData.ExaminationInfo.Valid)
            {
                SaveCheck();
            }
            if ((SignalType & TransducerSignalType.HART) == TransducerSignalType.HART)
            {
                try
                {
                    // The long id is read as hexadecimal, so "1A2B" gives 6699. A bad id or a
                    // failed exchange is caught below with no message.
                    ulong longId = ulong.Parse(HartLongId, System.Globalization.NumberStyles.HexNumber);

                    HartAnswerGetOutputRange answer = devCommunicator.HartExchange(new HartRequestGetOutputRange(longId)) as HartAnswerGetOutputRange;
                    if (answer)
                    {
                        double urv = UnitsConvertor.Convert((double)answer.Urv, (HartUnits)answer.Units, CheckData.CommonInfo.Units);
                        double lrv = UnitsConvertor.Convert((double)answer.Lrv, (HartUnits)answer.Units, CheckData.CommonInfo.Units);
                        // The tolerance is 1% of the device span: with a device range of 0..100, a
                        // check LRV of 0.5 passes and 1.5 raises the warning. Both ranges are
                        // compared in the check units.
                        double eps = (urv - lrv) / 100;
                        if ((Math.Abs(CheckData.CommonInfo.LRV - lrv) > eps) || (Math.Abs(CheckData.CommonInfo.URV - urv) > eps))
                        {
                            MessageBox.Show(HostWindow.Win, "Рабочий диапазон датчика (ID: " + HartLongId + ") не соответствует диапазону поверки, выбранному в настройках.\r\n" +
                            "Диапазон можно изменить с помощью модуля работы с HART-модемом.",
                            "Несоответсвие диапазонов", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Without the Current flag, the signal is reported as voltage, and this includes HART-only
        /// types. Minimum and maximum are ordered, so first 20 and last 4 give a minimum of 4 and a
        /// maximum of 20. The method returns true in every case.
        /// </summary>
        public bool GetElectricParameters(out Guid electricSignalId, out LoadPoint minimumSignal, out LoadPoint maximumSignal)
        {
            Types.HartUnits units = Types.HartUnits.Unknown;
            if ((SignalType & TransducerSignalType.Current) == TransducerSignalType.Current)
            {
                electricSignalId = Variable.CurrentId;
                units = Types.HartUnits.milliamperes;
            }
            else
            {
                electricSignalId = Variable.VoltageId;
                units = Types.HartUnits.volts;
            }

            if (mFirstSignalValue <= mLastSignalValue)
            {
                minimumSignal = new LoadPoint(mFirstSignalValue, units);
                maximumSignal = new LoadPoint(mLastSignalValue, units);
            }
            else
            {
                maximumSignal = new LoadPoint(mFirstSignalValue, units);
                minimumSignal = new LoadPoint(mLastSignalValue, units);
            }

            return true;
        }
        /// <summary>
        /// Builds the report from the current check XML. It picks the certificate or unfitness
        /// title from Success and adds the points table and chart. An exception is logged and the
        /// partly filled report is still returned.
        /// </summary>
        public XmlReportDocument GetReportData(ReportType type)
        {
            XmlReportDocument report = new XmlReportDocument();
            report.LoadXml(mCheckData.GetXml());

            try
            {
                report.SetString("/data/title", "Протокол поверки датчика давления");
                if (mCheckData.ResultsInfo.Success)
                {
                    report.SetString("/data/notificationTitle", "Свидетельство о поверке датчика давления");
                }
                else
                {
                    report.SetString("/data/notificationTitle", "Извещение о непригодности к применению датчика давления");
                }
                Types.HartUnits units1 = mCheckData.CommonInfo.Units;
                // Output signal units follow the same Current flag rule as GetElectricParameters.
                Types.HartUnits units2 = (SignalType & TransducerSignalType.Current) == TransducerSignalType.Current ? Types.HartUnits.milliamperes : Types.HartUnits.volts;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("point", "Поверочные точки, " + GlobalEnumConverter.Conv(typeof(Types.HartUnits)).ConvertToString(units1));
                headers.Add("standartValue", "Показания эталона, " + GlobalEnumConverter.Conv(typeof(Types.HartUnits)).ConvertToString(units1));
                // Methodology is set to "HART" by SaveCheck, so the HART column layout depends on
                // SaveCheck having run for a HART device.
                if (CheckData.ResultsInfo.Methodology == "HART")
                {
                    headers.Add("electricValue", "Показания HART, " + GlobalEnumConverter.Conv(typeof(Types.HartUnits)).ConvertToString(Pmeas.UsedUnits));
                }
                else
                {
                    headers.Add("standartSignal", "Расч. сигнал, " + GlobalEnumConverter.Conv(typeof(Types.HartUnits)).ConvertToString(units2));
                    headers.Add("electricValue", "Изм. вых. сигнал, " + GlobalEnumConverter.Conv(typeof(Types.HartUnits)).ConvertToString(units2));
                }
                headers.Add("error", "Погрешность, %");
                headers.Add("variation", "Вариация, %");
                report.AddPointsTable("Определение основной погрешности и вариации", headers,
                    mDataLoads.Tables["points"]);
                // Chart series are filled from the same points table through GetPoints.
                GetPoints(report.NodeChartPoints);
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
            return report;
        }

        /// <summary>
        /// Fires when user fixes a point
        /// </summary>
        public event EventHandler<PointFixedEventArgs> PointFixed;

        /// <summary>
        /// Use this method to trigger PointFixed event
        /// </summary>
        internal void CallPointFixed(bool checkCompleted, double value, HartUnits units)
        {
            // The event is only raised when there are subscribers.
            if (PointFixed != null)
            {
                PointFixed(this, new PointFixedEventArgs(checkCompleted, value, units));
            }
        }

        /// <summary>
        /// Sets control point
        /// </summary>
        public void GotoCheckPoint(LoadPoint point, bool reverse)
        {
            // Only acts while the check control exists.
            if (null != mCheckControl)
            {
                (mCheckControl as CheckControl).SetControlValue(point, reverse);
            }
        }

        #region ICheckingDevice Members

        /// <summary>
        /// Описание поверки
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

        /// <summary>
        /// Привязанные к дургим устройствам 
        /// </summary>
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

        private CurrentCheckState mCheckState;
        /// <summary>
        /// Состояние прибора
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
        private DataValidator mValidator;
        /// <summary>
        /// Верхняя и нижняя уставки
        /// </summary>
        public DataValidator Validator
        {
            get
            {
                // The validator is created on first access and then reused.
                if (null == mValidator)
                {
                    mValidator = new DataValidator();
                }
                return mValidator;
            }
        }
        #endregion


        public SecondaryDeviceTitlesSource SecondaryDevicesTitles { get { return SecondaryDeviceTitlesSource.Transducer; } }

        private int mElectricChannel;
        [LocalDescription(typeof(ServiceApplication.Devices.Transducer.Properties.Resources), "ElectricChannelDesc"),
        LocalDisplayName(typeof(ServiceApplication.Devices.Transducer.Properties.Resources), "ElectricChannel")]
        public int ElectricChannel
        {
            get
            {
                return mElectricChannel;
            }
            set
            {
                // Accepts 0..4. Any other value shows a message and resets the channel to 0, not
                // to the previous value: setting 5 leaves 0.
                if (value < 0 || value > 4)
                {
                    MessageBox.Show("Выберите канал измерителя электрического сигнала от 1 до 4\r\nЛибо \"0\", если функция не используется");
                    mElectricChannel = 0;
                    return;
                }
                mElectricChannel = value;
            }
        }

        #region Временные объекты для проведения расчетов

        /// <summary>
        /// Временный объект
        /// </summary>
        private Variable mStoredPressure;

        /// <summary>
        /// Датчик измерения введенной точки
        /// </summary>
        public Variable StoredPressure
        {
            get { return mStoredPressure; }
        }


        /// <summary>
        /// Обновляет сохранённое значение давления
        /// </summary>
        public void StoreMeasuredValue(Variable var)
        {
            // Value and units are written under a lock on the variable object, so a reader locking
            // the same object sees them as a pair.
            lock (mStoredPressure)
            {
                mStoredPressure.SubValues["Value"].Value = var.SubValues["Value"].Value;
                mStoredPressure.UsedUnits = var.UsedUnits;
            }
        }


        /// <summary>
        /// Temporary object
        /// </summary>
        private Variable mStoredSignal;

        /// <summary>
        /// Current measuring device
        /// </summary>
        public Variable StoredSignal
        {
            get { return mStoredSignal; }
        }


        /// <summary>
        /// Update value of input signal
        /// </summary>
        public void StoreMeasuredSignal(Variable var)
        {
            lock (mStoredSignal)
            {
                // Unlike StoreMeasuredValue, this also copies the error state of the source
                // variable.
                mStoredSignal.SubValues["Value"].Value = var.SubValues["Value"].Value;
                mStoredSignal.UsedUnits = var.UsedUnits;
                mStoredSignal.ErrorState = var.ErrorState;
            }
        }

        #endregion


        public int DefaultPointsCount { get { return 5; } }

        #region IDeviceMeasuring Members

        public bool GetValue(Guid varId)
        {
            // Only pressure is measured; other ids return without touching any variable.
            if (varId != Variable.PressureId)
            {
                return true; // pretend as successful request of unknown quantity
            }

            if ((SignalType & TransducerSignalType.HART) == TransducerSignalType.HART)
            {
                // HART transducer
                try
                {
                    // HART path: the long id is parsed as hexadecimal and the primary variable is
                    // requested; an exception, including one from a bad id, gives false.
                    ulong id = ulong.Parse(HartLongId, System.Globalization.NumberStyles.HexNumber);

                    HartAnswerGetPV answer = devCommunicator.HartExchange(new HartRequestGetPV(id)) as HartAnswerGetPV;
                    if (answer)
                    {
                        // The PV is converted from the device's reported units into the check
                        // units. Failures leave the previous value in place and return false.
                        double val = UnitsConvertor.Convert((double)answer.Value, (HartUnits)answer.UnitsCode, CheckData.CommonInfo.Units);
                        mPmeas.SubValues["Value"].Value = val;
                        return true;
                    }

                }
                catch (Exception)
                {
                }
                return false;
            }

            // With no output-signal measurer attached, the method reports success without updating
            // the pressure.
            if (this.CheckStateData.OutputSignalMeasurer == null)
            {
                return true;
            }
            bool measured = true;
            //переключатель тумблером, если существует
            if (mElectricChannel > 0 && CheckStateData.Switcher != null)
            {
                // The shared switch is requested with the value 500 and a caller label. If it is
                // not obtained, no reading is taken and nothing is released, but the method still
                // returns true.
                if (CheckStateData.WaitSwitch(500, "get value in transducer"))
                {
                    measured = true;
                    if (CheckStateData.Switcher.Current != mElectricChannel)
                    {
                        CheckStateData.Switcher.Select(mElectricChannel);
                    }
                }
                else
                {
                    measured = false;
                }
            }
            if (measured)
            {
                Guid electricSignalId = Variable.VoltageId;
                if ((SignalType & TransducerSignalType.Current) == TransducerSignalType.Current)
                {
                    electricSignalId = Variable.CurrentId;
                }

                // The measurer is only released when it was obtained; the switch is released
                // afterwards, whether or not the measurer was obtained.
                if (CheckStateData.WaitElectricMeasurer(500, "get value in transducer"))
                {
                    CheckStateData.OutputSignalMeasurer.GetValue(electricSignalId);
                    Variable var = (CheckStateData.OutputSignalMeasurer as IDeviceVariabled).GetVariable(electricSignalId);
                    double currVal = var.SubValues["Value"].Value;
                    // Linear scaling of the output signal onto the check range: 12 mA on a 4..20
                    // output with LRV 0 and URV 100 gives (8/16)*100 = 50. An inverted 20..4
                    // output maps 8 mA to (8-20)/(4-20)*100 = 75.
                    mPmeas.SubValues["Value"].Value = (currVal - FirstSignalValue) / (LastSignalValue - FirstSignalValue) * (CheckData.CommonInfo.URV - CheckData.CommonInfo.LRV) + CheckData.CommonInfo.LRV;
                    CheckStateData.ReleaseElectricMeasurer();
                }

                if (mElectricChannel > 0 && CheckStateData.Switcher != null)
                {
                    CheckStateData.ReleaseSwitch();
                }
            }
            // Only the analog path reaches this line; it sets the check units even when no new
            // value was read.
            mPmeas.UsedUnits = CheckData.CommonInfo.Units;
            return true;
        }

        public Guid[] SupportedSignals
        {
            get
            {
                // A new one-element array is returned on each call, holding only the pressure id.
                Guid[] varIds = new Guid[1];
                varIds[0] = mPmeas.VarId;
                return varIds;
            }
        }

        #endregion

        #region IDeviceVariabled Members

        public Variable GetVariable(Guid varId)
        {
            // Only the pressure variable is exposed; any other id gives null.
            if (varId == mPmeas.VarId)
            {
                return mPmeas;
            }
            return null;
        }

        public bool GetLimits(
            Guid varId,
            bool includeSlave,
            LoadPoint desiredUrv,
            LoadPoint desiredLrv,
            out LoadPoint availableUrv,
            out LoadPoint availableLrv,
            out double accuracy,
            List<string> descriptions
            )
        {
            bool success = false;
            // Defaults are zero in kilopascals, which is what callers get for a non-pressure id.
            availableUrv = new LoadPoint(0, HartUnits.kilopascals);
            availableLrv = new LoadPoint(0, HartUnits.kilopascals);
            accuracy = mCheckData.CommonInfo.AccuracyLimit;
            if (varId == Variable.PressureId)
            {
                // For pressure, the range and units come from Pmeas, and descriptions must be
                // non-null because a line is appended to it.
                availableUrv = new LoadPoint(mPmeas.URV, mPmeas.UsedUnits);
                availableLrv = new LoadPoint(mPmeas.LRV, mPmeas.UsedUnits);
                // This description uses a fixed format, not DescriptionFormat.
                descriptions.Add(string.Format("{0} № {1} КТ {2}", mPluginInfo.Name,
                   mCheckData.CommonInfo.SerialNumber, accuracy));
                success = true;
            }
            return success;
        }

        public bool SetZero(Guid varId)
        {
            throw new Exception("Method not implemented");
        }

        public bool GetLastValue()
        {
            throw new Exception("Method not implemented");
        }

        public bool SetUnits(HartUnits units)
        {
           return true;
        }

        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            return true;
        }

        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            bool success = false;
            accuracy = 0;
            // Accuracy is the basic limit from the check data, not the Criterions limit that
            // InitFinalCheck may adjust.
            if (varId == Variable.PressureId)
            {
                accuracy = mCheckData.CommonInfo.AccuracyLimit;
                descriptions.Add(string.Format("{0} № {1} КТ {2}", mPluginInfo.Name,
                    mCheckData.CommonInfo.SerialNumber, accuracy));
                success = true;
            }
            return success;
        }

        #endregion

        public string GetDescription()
        {
            // Fills the format with the serial number and accuracy limit: "{0} КТ {1}" with serial
            // 123 and limit 0.5 gives "123 КТ 0.5", with the decimal separator of the current
            // culture. A format with an index above 1 throws FormatException, which the
            // DescriptionFormat setter relies on.
            return string.Format(mDescriptionFormat,
                mCheckData.CommonInfo.SerialNumber,
                mCheckData.CommonInfo.AccuracyLimit);
        }

        public override string SerialNumber
        {
            set
            {
                // The serial number is kept in the check data, so it is saved with the check XML
                // and used in descriptions; CallSerialNumberChanged then notifies listeners.
                mCheckData.CommonInfo.SerialNumber = value;
                CallSerialNumberChanged();
            }
            get { return mCheckData.CommonInfo.SerialNumber; }
        }
    }
}
