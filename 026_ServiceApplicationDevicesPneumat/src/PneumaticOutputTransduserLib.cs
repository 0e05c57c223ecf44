using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Check.Common;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.PneumaticOutputTransduser.MetrologyPart;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.PneumaticOutputTransduser
{
    /// <summary>
    /// Преобразователь давления с пневматическим выходом: поверяемый прибор, у которого
    /// входное давление задаётся задатчиком и измеряется эталоном на входе, а выходное
    /// давление измеряется эталоном на выходе. Расчёты ведёт MetrologyCalculator (027).
    /// </summary>
    public class PneumaticOutputTransduserLib : DeviceBase, ICheckingDevice, IDeviceMeasuring
    {
        private Variable mPressureVariable;
        private DataSet mDataLoads;
        private XmlCheckData mCheckData;
        private CheckStateData mCheckStateData;
        private CurrentCheckState mCheckState;
        private DataValidator mValidator;
        private CheckControl mCheckControl;
        private LoadPoint mStoredInputSignalLoadPoint;
        private LoadPoint mStoredOutputSignalLoadPoint;
        private double mOutputUrv;
        private double mOutputLrv;
        private DateTime mLastCheckSave;

        /// <summary>
        /// Builds the empty points table and the defaults. The check results start as a failure
        /// until SaveCheck computes them.
        /// </summary>
        public PneumaticOutputTransduserLib(IHostWindow hostWindow)
            : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
            // The measured variable offers only kilopascals and pascals.
            mPressureVariable = new Variable(Variable.PressureId, "Pmeas", "Давление", new HartUnits[] { HartUnits.kilopascals, HartUnits.pascals });
            mCheckData = new XmlCheckData();

            // GetPoints, SaveCheck, ValidateRow and the report headers all read these column
            // names. Renaming a column means changing all of them.
            mDataLoads = new DataSet("load");
            DataTable points = mDataLoads.Tables.Add("points");
            points.Columns.Add("deviceId", typeof(Guid));
            points.Columns.Add("id", typeof(int));
            points.Columns.Add("point", typeof(double));
            points.Columns.Add("standartValue", typeof(double));
            points.Columns.Add("standartSignal", typeof(double));
            points.Columns.Add("electricValue", typeof(double));
            points.Columns.Add("error", typeof(double));
            points.Columns.Add("variation", typeof(double));

            // Выходной диапазон по умолчанию - стандартный пневматический сигнал 20..100 кПа.
            mOutputLrv = 20;
            mOutputUrv = 100;
            // Both stored points stay at 0 kPa until StoreMeasuredValue or StoreMeasuredSignal is
            // called.
            mStoredInputSignalLoadPoint = new LoadPoint(0, HartUnits.kilopascals);
            mStoredOutputSignalLoadPoint = new LoadPoint(0, HartUnits.kilopascals);
            // MinValue means no successful save yet.
            mLastCheckSave = DateTime.MinValue;

            // A report made before SaveCheck runs therefore shows the device as unfit, with the
            // "not finished" comment.
            mCheckData.ResultsInfo.Success = false;
            mCheckData.ResultsInfo.Conclusion = "Не годен";
            mCheckData.ResultsInfo.Comment = "Поверка не завершена";
        }

        [VariableEditorOptions(true, AllowReverse = true, ReverseDefault = true)]
        public Variable PressureVariable
        {
            get { return mPressureVariable; }
            set { mPressureVariable = value; }
        }

        /// <summary>
        /// The table is looked up by name on every read, so a DataSet assigned through LoadsDataSet
        /// must contain a "points" table.
        /// </summary>
        public DataTable PointsDataTable
        {
            get { return mDataLoads.Tables["points"]; }
        }

        /// <summary>
        /// Единицы давления поверки (текст).
        /// </summary>
        public string Units
        {
            get { return GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mCheckData.CommonInfo.Units); }
        }

        /// <summary>
        /// Зона нечувствительности указателя направления: 0,1 % диапазона.
        /// </summary>
        public double StabilityDifference
        {
            // Example: a range of 0 to 160 gives 0.001 * 160 = 0.16 in pressure units.
            get { return 0.001 * (mCheckData.CommonInfo.URV - mCheckData.CommonInfo.LRV); }
        }

        /// <summary>
        /// Верхний предел выходного давления, кПа.
        /// </summary>
        public double OutputUrv
        {
            get { return mOutputUrv; }
            set { mOutputUrv = value; }
        }

        /// <summary>
        /// Нижний предел выходного давления, кПа.
        /// </summary>
        public double OutputLrv
        {
            get { return mOutputLrv; }
            set { mOutputLrv = value; }
        }

        public LoadPoint StoredInputSignalLoadPoint
        {
            get { return mStoredInputSignalLoadPoint; }
        }

        public LoadPoint StoredOutputSignalLoadPoint
        {
            get { return mStoredOutputSignalLoadPoint; }
        }

        public DateTime LastCheckSave
        {
            get { return mLastCheckSave; }
        }

        protected override Control MainControlCreate()
        {
            // Результаты поверки - таблица точек.
            DataGridView dgv = new DataGridView();
            dgv.ReadOnly = true;
            dgv.AllowUserToAddRows = false;
            dgv.DataSource = PointsDataTable;
            return dgv;
        }

        #region ICheckingDevice Members

        public SecondaryDeviceTitlesSource SecondaryDevicesTitles
        {
            get { return SecondaryDeviceTitlesSource.PressureOutputTransducer; }
        }

        /// <summary>
        /// Reads outputUrv, outputLrv and the first child of loads. Any missing element leaves its
        /// current value. An exception is logged and swallowed, so fields read before the failure
        /// keep their new values and ValueChanged is not raised.
        /// </summary>
        public void LoadFromXml(string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the document does not fetch external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                XmlReplacer.Replace(doc);
                XmlNode node = doc.DocumentElement;
                if (node["outputUrv"] != null)
                {
                    mOutputUrv = Convert.ToDouble(node["outputUrv"].InnerText, CultureInfo.InvariantCulture);
                }
                if (node["outputLrv"] != null)
                {
                    mOutputLrv = Convert.ToDouble(node["outputLrv"].InnerText, CultureInfo.InvariantCulture);
                }
                if (node["loads"] != null)
                {
                    XmlDocument docsLoad = new XmlDocument();
                    docsLoad.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><data/>");
                    // Only the first child of loads is taken, wrapped under a new data root.
                    // SaveCheck writes exactly one child there.
                    docsLoad.DocumentElement.AppendChild(docsLoad.ImportNode(node["loads"].FirstChild, true));
                    mPressureVariable.XmlLoadSeries = docsLoad;
                }
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Writes only the type and the output limits. SaveCheck adds the loads series to
        /// check_devices.infoCustom separately.
        /// </summary>
        public string SaveToXml()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data/>");
            XmlNode root = doc.DocumentElement;
            root.AppendChild(doc.CreateElement("type")).InnerText = "pneumatic";
            // Invariant culture matches the parsing in LoadFromXml.
            root.AppendChild(doc.CreateElement("outputUrv")).InnerText = Convert.ToString(mOutputUrv, CultureInfo.InvariantCulture);
            root.AppendChild(doc.CreateElement("outputLrv")).InnerText = Convert.ToString(mOutputLrv, CultureInfo.InvariantCulture);
            return doc.InnerXml;
        }

        public bool IsDataValid
        {
            // Only equal limits are rejected, since they leave no output span. Reversed limits
            // pass, and GetElectricParameters orders them.
            get { return mOutputUrv != mOutputLrv; }
        }

        public event EventHandler ValueChanged;

        public Control GetCustomDataControl()
        {
            return null;
        }

        public void ReturnCustomDataControl()
        {
        }

        public DataSet LoadsDataSet
        {
            get { return mDataLoads; }
            set { mDataLoads = value; }
        }

        /// <summary>
        /// Created on first request and reused until ReturnCheckControl disposes it.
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
        /// Ряды графика: погрешность прямого и обратного хода и вариация; ход меняется в середине таблицы.
        /// </summary>
        public void GetPoints(XmlNode node)
        {
            // Anything already under the chart node is discarded.
            node.RemoveAll();
            XmlNode[] series = new XmlNode[3];
            string[] names = { "Прямой ход", "Обратный ход", "Вариация" };
            string[] colors = { System.Drawing.Color.Blue.Name, System.Drawing.Color.Green.Name, System.Drawing.Color.Gray.Name };
            for (int i = 0; i < 3; i++)
            {
                series[i] = node.AppendChild(node.OwnerDocument.CreateElement("serie"));
                series[i].Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = names[i];
                series[i].Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = colors[i];
            }
            // Rows up to and including middle are forward stroke; rows from middle onward are
            // reverse stroke, so the middle row is in both. With 10 rows, middle = 5: rows 0 to 5
            // are forward and rows 5 to 9 are reverse.
            int middle = PointsDataTable.Rows.Count / 2;
            int index = 0;
            foreach (DataRow row in PointsDataTable.Rows)
            {
                double point, error, variation;
                // An empty cell converts to "", so TryParse fails and the row is skipped. The row
                // still advances index, so the halves are counted by row position.
                if (double.TryParse(Convert.ToString(row["point"]), out point) && double.TryParse(Convert.ToString(row["error"]), out error))
                {
                    if (index <= middle)
                        AddChartPoint(series[0], point, error);
                    if (index >= middle)
                    {
                        AddChartPoint(series[1], point, error);
                        // Variation is plotted only for the reverse half.
                        if (double.TryParse(Convert.ToString(row["variation"]), out variation))
                            AddChartPoint(series[2], point, variation);
                    }
                }
                index++;
            }
        }

        private void AddChartPoint(XmlNode serie, double x, double y)
        {
            XmlNode point = serie.AppendChild(serie.OwnerDocument.CreateElement("point"));
            point.Attributes.Append(serie.OwnerDocument.CreateAttribute("x")).Value = Convert.ToString(x, CultureInfo.InvariantCulture);
            point.Attributes.Append(serie.OwnerDocument.CreateAttribute("y")).Value = Convert.ToString(y, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Without gamma K, GammaK is stored as 1 and the limit is the nominal accuracy from
        /// CommonInfo.
        /// </summary>
        public void InitFinalCheck()
        {
            double gammaK = 1;
            double accuracy = mCheckData.CommonInfo.AccuracyLimit;
            if (mCheckData.ConditionInfo.UseGammaK)
            {
                gammaK = MetrologyCalculator.ComputeGammaK(mCheckData.Criterions.AlphaP);
                accuracy = MetrologyCalculator.ComputeAccuracyLimitUsingGammaK(accuracy, gammaK);
            }
            mCheckData.Criterions.GammaK = gammaK;
            mCheckData.Criterions.AccuracyLimit = accuracy;
            mCheckData.Criterions.VariationLimit = mCheckData.CommonInfo.VariationLimit;
            // A failed examination is saved at once, so the unfit result is recorded before any
            // points are taken.
            if (!mCheckData.ExaminationInfo.Valid)
            {
                SaveCheck();
            }
        }

        /// <summary>
        /// Выходной сигнал - давление на выходе, измеряемое эталоном на выходе.
        /// </summary>
        public bool GetElectricParameters(out Guid electricSignalId, out LoadPoint minimumSignal, out LoadPoint maximumSignal)
        {
            // Min and Max give a correct signal range even when the output limits were entered in
            // reverse order. The units are always kPa.
            electricSignalId = Variable.PressureId;
            minimumSignal = new LoadPoint(Math.Min(mOutputLrv, mOutputUrv), HartUnits.kilopascals);
            maximumSignal = new LoadPoint(Math.Max(mOutputLrv, mOutputUrv), HartUnits.kilopascals);
            return true;
        }

        public XmlReportDocument GetReportData(ReportType type)
        {
            XmlReportDocument report = new XmlReportDocument();
            report.LoadXml(mCheckData.GetXml());
            // An exception while filling is logged, and the partly filled report is still
            // returned.
            try
            {
                report.SetString("/data/title", "Протокол поверки преобразователя давления с пневматическим выходом");
                if (mCheckData.ResultsInfo.Success)
                {
                    report.SetString("/data/notificationTitle", "Свидетельство о поверке преобразователя давления с пневматическим выходом");
                }
                else
                {
                    report.SetString("/data/notificationTitle", "Извещение о непригодности к применению преобразователя давления с пневматическим выходом");
                }
                // Each key must match a column name in the points table.
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("point", "Поверочные точки, " + Units);
                headers.Add("standartValue", "Pвх, " + Units);
                headers.Add("standartSignal", "Pвых расч., " + Units);
                headers.Add("electricValue", "Pвых изм., " + Units);
                headers.Add("error", "Погрешность, %");
                headers.Add("variation", "Вариация, %");
                report.AddPointsTable("Определение основной погрешности и вариации", headers, PointsDataTable);
                GetPoints(report.NodeChartPoints);
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
            return report;
        }

        /// <summary>
        /// Сохраняет поверку в check_checks и ряд точек в check_devices.infoCustom.
        /// </summary>
        public void SaveCheck()
        {
            try
            {
                DataSet data = new DataSet("data");
                data.Tables.Add(Database.Instance.GetTableTemplate("check_checks"));
                data.Tables.Add(Database.Instance.GetTableTemplate("check_devices"));
                if (Database.Instance.Open(this))
                {
                    try
                    {
                        DataAdapter adapter;
                        string sql = string.Format("SELECT check_checks.* FROM check_checks where check_checks.deviceId = '{0}';", mCheckData.CommonInfo.DeviceId);
                        if (Database.Instance.GetTable(sql, data, "check_checks", out adapter))
                        {
                            DataRow row = null;
                            // An existing row is updated only when CheckId is set and found. If
                            // CheckId is set but not found, a new row is added under that id.
                            if (mCheckData.CommonInfo.CheckId != Guid.Empty)
                            {
                                DataRow[] rows = data.Tables["check_checks"].Select(string.Format("checkId = '{0}'", mCheckData.CommonInfo.CheckId.ToString().ToLower()));
                                if (rows.Length > 0)
                                    row = rows[0];
                            }
                            else
                            {
                                // The new id stays in the check data, so later saves update this
                                // same row.
                                mCheckData.CommonInfo.CheckId = Guid.NewGuid();
                            }
                            bool adding = row == null;
                            if (adding)
                                row = data.Tables["check_checks"].NewRow();

                            mCheckData.SetString("/data/title", "pneumatic output transducer check data");
                            row["checkId"] = mCheckData.CommonInfo.CheckId;
                            row["deviceId"] = mCheckData.CommonInfo.DeviceId;
                            row["checkDate"] = DateTime.Now;
                            mCheckData.CommonInfo.CheckDate = DateTime.Now;
                            // Years become whole months: 1.5 years gives 18 months.
                            mCheckData.CommonInfo.NextCheckDate = DateTime.Now.AddMonths(Convert.ToInt32(mCheckData.CommonInfo.CheckIntervalYears * 12));
                            row["nextDate"] = mCheckData.CommonInfo.NextCheckDate;

                            double accuracy = 0;
                            double variation = 0;
                            List<string> comments = new List<string>();
                            bool dataPresented = true;
                            // Keeps the signed value with the largest magnitude: errors of 0.3,
                            // -0.7 and 0.5 give -0.7. A row with no error marks the data as
                            // incomplete and is skipped.
                            foreach (DataRow point in PointsDataTable.Rows)
                            {
                                if (point["error"] == DBNull.Value)
                                {
                                    dataPresented = false;
                                    continue;
                                }
                                if (Math.Abs((double)point["error"]) > Math.Abs(accuracy))
                                    accuracy = (double)point["error"];
                                if (point["variation"] != DBNull.Value && Math.Abs((double)point["variation"]) > Math.Abs(variation))
                                    variation = (double)point["variation"];
                            }
                            mCheckData.ResultsInfo.AccuracyMax = accuracy;
                            mCheckData.ResultsInfo.VariationMax = variation;
                            // A failed examination takes precedence, and the incomplete-points
                            // message is added only when the examination passed.
                            if (!mCheckData.ExaminationInfo.Valid)
                            {
                                comments.Add("Не пройден внешний осмотр или опробование.");
                            }
                            else if (!dataPresented)
                            {
                                comments.Add("Зафиксированы не все поверочные точки.");
                            }
                            mCheckData.ResultsInfo.AccuracyMessage = string.Empty;
                            // Both limits are compared by magnitude, so a limit stored as negative
                            // works the same as a positive one.
                            if (Math.Abs(accuracy) > Math.Abs(mCheckData.Criterions.AccuracyLimit))
                            {
                                mCheckData.ResultsInfo.AccuracyMessage = "Погрешность превышает допустимые пределы.";
                                comments.Add(mCheckData.ResultsInfo.AccuracyMessage);
                            }
                            mCheckData.ResultsInfo.VariationMessage = string.Empty;
                            if (Math.Abs(variation) > Math.Abs(mCheckData.Criterions.VariationLimit))
                            {
                                mCheckData.ResultsInfo.VariationMessage = "Вариация превышает допустимые пределы.";
                                comments.Add(mCheckData.ResultsInfo.VariationMessage);
                            }
                            // The check succeeds only when no comment at all was collected.
                            mCheckData.ResultsInfo.Success = comments.Count == 0;
                            mCheckData.ResultsInfo.Conclusion = comments.Count == 0 ? "Годен" : "Не годен";
                            mCheckData.ResultsInfo.Comment = string.Join("\n", comments.ToArray());
                            row["successful"] = comments.Count == 0 ? 1 : 0;
                            // The output limits are stored under the electricOutput path, always
                            // in kilopascals.
                            mCheckData.SetDouble("/data/specification/electricOutput/urv", mOutputUrv);
                            mCheckData.SetDouble("/data/specification/electricOutput/lrv", mOutputLrv);
                            mCheckData.SetString("/data/specification/electricOutput/units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(HartUnits.kilopascals));

                            StringWriter stringTable = new StringWriter();
                            mDataLoads.WriteXml(stringTable, XmlWriteMode.IgnoreSchema);
                            row["pointsTable"] = stringTable.ToString();
                            row["xmldata"] = mCheckData.GetXml();
                            if (adding)
                                data.Tables["check_checks"].Rows.Add(row);
                            // LastCheckSave changes only when the update reports success.
                            if (Database.Instance.UpdateTable(data, "check_checks", adapter))
                                mLastCheckSave = DateTime.Now;
                        }
                        adapter.Dispose();

                        sql = string.Format("SELECT check_devices.* FROM check_devices where check_devices.deviceId = '{0}';", mCheckData.CommonInfo.DeviceId);
                        // infoCustom is updated only when the device has exactly one row.
                        if (Database.Instance.GetTable(sql, data, "check_devices", out adapter) && data.Tables["check_devices"].Rows.Count == 1)
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.XmlResolver = null;
                            string info = Convert.ToString(data.Tables["check_devices"].Rows[0]["infoCustom"]);
                            // An empty infoCustom starts from SaveToXml, so the type and output
                            // limits are stored with the series.
                            doc.LoadXml(string.IsNullOrEmpty(info) ? SaveToXml() : info);
                            XmlNode loadsNode = doc.DocumentElement["loads"];
                            if (loadsNode == null)
                                loadsNode = doc.DocumentElement.AppendChild(doc.CreateElement("loads"));
                            // The old series is replaced by the first child of the variable's
                            // series root, the same shape LoadFromXml reads back.
                            loadsNode.RemoveAll();
                            loadsNode.AppendChild(doc.ImportNode(mPressureVariable.XmlLoadSeries.DocumentElement.FirstChild, true));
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
                        // The connection is released even when a step above throws.
                        Database.Instance.Close(this);
                    }
                }
                data.Dispose();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        public event EventHandler<PointFixedEventArgs> PointFixed;

        /// <summary>
        /// Raises PointFixed with this device as sender, and does nothing when no one is
        /// subscribed.
        /// </summary>
        internal void OnPointFixedInternal(PointFixedEventArgs e)
        {
            if (PointFixed != null)
            {
                PointFixed(this, e);
            }
        }

        /// <summary>
        /// Has no effect until GetCheckControl has created the control.
        /// </summary>
        public void GotoCheckPoint(LoadPoint point, bool reverse)
        {
            if (mCheckControl != null)
            {
                mCheckControl.SetControlValue(point, reverse);
            }
        }

        public XmlCheckData CheckData
        {
            get { return mCheckData; }
            set { }
        }

        public CheckStateData CheckStateData
        {
            get { return mCheckStateData; }
            set { mCheckStateData = value; }
        }

        public CurrentCheckState State
        {
            get { return mCheckState; }
            set { mCheckState = value; }
        }

        public DataValidator Validator
        {
            get
            {
                if (mValidator == null)
                {
                    mValidator = new DataValidator();
                }
                return mValidator;
            }
        }

        public int ElectricChannel
        {
            get { return 0; }
        }

        /// <summary>
        /// The input pressure is stored in the variable's current units. StoreMeasuredSignal does
        /// the same for the output pressure.
        /// </summary>
        public void StoreMeasuredValue(Variable var)
        {
            mStoredInputSignalLoadPoint = new LoadPoint(var.SubValues["Value"].Value, var.UsedUnits);
        }

        public void StoreMeasuredSignal(Variable var)
        {
            mStoredOutputSignalLoadPoint = new LoadPoint(var.SubValues["Value"].Value, var.UsedUnits);
        }

        public int DefaultPointsCount
        {
            get { return 5; }
        }

        #endregion

        /// <summary>
        /// Отмечает в строке таблицы превышение пределов погрешности и вариации.
        /// </summary>
        public bool ValidateRow(DataGridViewRow dgvr)
        {
            bool valid = true;
            DataRowView drv = dgvr.DataBoundItem as DataRowView;
            foreach (string column in new string[] { "error", "variation" })
            {
                // The error column is checked against AccuracyLimit and the variation column
                // against VariationLimit, both by magnitude.
                double limit = column == "error" ? mCheckData.Criterions.AccuracyLimit : mCheckData.Criterions.VariationLimit;
                string text = string.Empty;
                if (drv[column] != DBNull.Value && Math.Abs(Convert.ToDouble(drv[column])) > Math.Abs(limit))
                {
                    text = string.Format(column == "error" ? "Погрешность превышает установленный предел {0}" : "Вариация превышает установленный предел {0}", limit);
                    valid = false;
                }
                // Text within the limit clears any earlier mark on the cell.
                dgvr.Cells[column].ErrorText = text;
            }
            return valid;
        }

        #region IDeviceMeasuring Members

        /// <summary>
        /// These do no work and report success; SetZero alone reports failure.
        /// </summary>
        public bool GetValue(Guid varId)
        {
            return true;
        }

        public bool SetZero(Guid varId)
        {
            return false;
        }

        public bool GetLastValue()
        {
            return true;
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
            // The nominal accuracy and the description are filled even for another variable, in
            // which case the method returns false.
            accuracy = mCheckData.CommonInfo.AccuracyLimit;
            descriptions.Add(GetDescription());
            return varId == Variable.PressureId;
        }

        public string GetDescription()
        {
            return string.Format("{0} № {1} КТ {2}", mPluginInfo.Name, mCheckData.CommonInfo.SerialNumber, mCheckData.CommonInfo.AccuracyLimit);
        }

        public Guid[] SupportedSignals
        {
            // Pressure is the only supported signal.
            get { return new Guid[] { mPressureVariable.VarId }; }
        }

        public Variable GetVariable(Guid varId)
        {
            if (varId == mPressureVariable.VarId)
            {
                return mPressureVariable;
            }
            return null;
        }

        #endregion

        public override string SerialNumber
        {
            get { return mCheckData.CommonInfo.SerialNumber; }
            set
            {
                mCheckData.CommonInfo.SerialNumber = value;
                // Listeners are notified after the new number is stored.
                CallSerialNumberChanged();
            }
        }
    }
}
