/*
 * Models a transducer whose current or voltage output is scaled linearly into a distance in
 * millimetres. It supports checking that output against a table of verification points and storing
 * the outcome. GetValue drives an optional channel switcher and an electrical measurer, both
 * reached through mCheckStateData, and writes the scaled result into mDmeas. The operator fills
 * the "points" table in mDataLoads. ValidateRow flags each edited row, and SaveCheck judges the
 * whole table against limits that InitFinalCheck places in mCheckData. SaveCheck then writes the
 * verdict to the check_checks table and the load series to the check_devices row. GetReportData
 * and GetPoints turn the same mCheckData and points table into a report with a forward/reverse
 * chart, so all of these share those two objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Drawing;
using ServiceApplication.Types;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Check.Common;
using ServiceApplication.Devices.Radar.Properties;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using ServiceApplication.Check.CheckMath;
using ServiceApplication.Hart;
using ServiceApplication.Devices.Transducer;



namespace ServiceApplication.Devices.Radar
{
    /// <summary>
    /// Класс для работы с уровнемером
    /// </summary>
    [PropertyVisibleList(new string[] { "InstanceName", "Dmeas", "ElectricChannel" })]
    [TypeConverter(typeof(PropertyFilterConverter))]
    public class Radar : DeviceBase, ICheckingDevice, IDeviceMeasuring, ITransducerInfo
    {
        #region variables

        // The only variable this device exposes through SupportedSignals and GetVariable. GetValue
        // writes its Value, and SaveCheck copies its XmlLoadSeries into the device record.
        // LoadFromXml replaces that series, and ValidateRow takes its URV/LRV range as the basis
        // for the row tolerance.
        private Variable mDmeas;                       // Значение расстояния (уровня) в единицах СИ

        // Together with mLastSignalValue this sets the electrical end of the linear scale used in
        // GetValue. The two may be stored in either order; GetElectricParameters sorts them into a
        // minimum and a maximum.
        private double mFirstSignalValue;               // Значение выходного электрического сигнала, соответствующее НПИ
        private double mLastSignalValue;                // Значение выходного электрического сигнала, соответствующее ВПИ
        private TransducerSignalType mSignalType;       // Тип выходного сигнала V(мВ) или I(мА)
        private double mResistance;                     // Сопротивление нагрузки
        private double mPowerSupplyVoltage;             // Напряжение питания датчика

        // Reads signalType in LoadFromXml and writes it in SaveToXml, so the invariant string form
        // must round-trip between the two.
        private EnumConverter mTypeConverter;           // Преобразователь типа выходного сигнала в строку и обратно

        // Created lazily by GetCustomDataControl and disposed and cleared by
        // ReturnCustomDataControl. LoadFromXml refreshes it only while it exists.
        private ControlTransducerInfo mControlEdit;     // Элемент управления для редактирования значений датчика

        // Its "points" table is the one source read by SaveCheck, ValidateRow, GetPoints and
        // GetReportData. The LoadsDataSet setter may swap the whole set, so any replacement must
        // still contain a table named "points" with the same column names.
        private DataSet mDataLoads;                     // Таблица с поверочными точками
        // Created lazily by GetCheckControl. GotoCheckPoint does nothing while this is null.
        private Control mCheckControl;                  // Элемент управления поверкой
        // Stays at DateTime.MinValue until the first SaveCheck whose check_checks update reports
        // success.
        private DateTime mLastCheckSave;                // Дата последнего сохранения поверки
        // Holds the device identity, measuring range, units, serial number, limits and examination
        // results. GetValue reads the range from it, InitFinalCheck writes the limits, and
        // SaveCheck and GetReportData serialize it.
        private XmlCheckData mCheckData;                // Данные поверки
        // Must be assigned through CheckStateData before GetValue is asked for a distance, because
        // GetValue dereferences it without a null check.
        private CheckStateData mCheckStateData;         // Данные состояния поверки
        private CurrentCheckState mCheckState;          // Текущее состояние поверки
        private string mDescriptionFormat;              // Формат описания прибора
        private DataValidator mValidator;               // Проверка данных
        // A value of 0 or less means the switcher is left untouched in GetValue; only a positive
        // channel is selected and released.
        private int mElectricChannel;                   // Номер электрического канала коммутатора

        // Also serves as the lock object in StoreMeasuredValue. The field is assigned only here,
        // so every caller locks on the same instance.
        private Variable mStoredDistance;               // Сохраненное значение расстояния
        private Variable mStoredSignal;                 // Сохраненное значение сигнала

        #endregion

        // Defaults to a 4..20 current output with 270 load resistance and 24 supply voltage,
        // builds the points schema, and starts the check as failed until SaveCheck judges it.
        public Radar(IHostWindow hostWindow)
            : base(hostWindow)
        {
            // Must be assigned before the description-format fallback below, which reads
            // mPluginInfo.Name.
            mPluginInfo = new PluginInfo();

            // Millimetres is the only unit offered for this variable.
            mDmeas = new Variable(Variable.DistanceId, "Dmeas", "Расстояние", new HartUnits[] { HartUnits.millimeters });

            mFirstSignalValue = 4;
            mLastSignalValue = 20;
            mSignalType = TransducerSignalType.Current;
            mResistance = 270;
            mPowerSupplyVoltage = 24;

            // Sets mValid so that IsDataValid reports a state from the start.
            CheckDataValid();

            mTypeConverter = new EnumConverter(typeof(TransducerSignalType));

            // ----------------------------
            mCheckData = new XmlCheckData();
            // Restricts the check to the single method allowed for this device.
            mCheckData.ConditionInfo.AllowedCheckMethods = CheckMethod.ByChecking;


            // Таблица с поверочными точками
            mDataLoads = new DataSet("load");

            // Columns are point (setpoint), standartValue (reference reading), electricSignal,
            // electricValue, error and variation. Other methods look them up by these exact
            // strings, so renaming one breaks SaveCheck, ValidateRow, GetPoints and the report
            // header map.
            DataTable table = mDataLoads.Tables.Add("points");
            table.Columns.Add("id", typeof(Int32));
            table.Columns.Add("point", typeof(Double));
            table.Columns.Add("standartValue", typeof(Double));
            // The "format" extended property gives these numeric columns four decimal places for
            // display.
            table.Columns["standartValue"].ExtendedProperties.Add("format", "0.0000");
            table.Columns.Add("electricSignal", typeof(Double));
            table.Columns["electricSignal"].ExtendedProperties.Add("format", "0.0000");
            table.Columns.Add("electricValue", typeof(Double));
            table.Columns["electricValue"].ExtendedProperties.Add("format", "0.0000");
            table.Columns.Add("error", typeof(Double));
            table.Columns["error"].ExtendedProperties.Add("format", "0.0000");
            table.Columns.Add("variation", typeof(Double));
            table.Columns["variation"].ExtendedProperties.Add("format", "0.0000");
            // ----------------------------
            mCheckControl = null;
            mLibControl = null;
            mLastCheckSave = DateTime.MinValue;
            mCheckStateData = null;

            // A format already stored in the shared options takes precedence; the built-in pattern
            // is used only when that value is null or empty.
            mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
            if (String.IsNullOrEmpty(mDescriptionFormat))
            {
                // The doubled braces survive this String.Format as {0} and {1}, so the result is
                // itself a format string. GetDescription later fills in the serial number and
                // accuracy limit; for a plugin name X it yields "X № {0} КТ {1}".
                mDescriptionFormat = String.Format(@"{0} № {{0}} КТ {{1}}", mPluginInfo.Name);
            }

            // Marks the results as failed and unfinished, so a report made before any SaveCheck
            // shows a failing verdict.
            mCheckData.ResultsInfo.Success = false;
            mCheckData.ResultsInfo.Conclusion = "Не годен";
            mCheckData.ResultsInfo.Comment = "Поверка не завершена";

            mElectricChannel = 0;

            // Buffers filled by StoreMeasuredValue and StoreMeasuredSignal. They start in
            // millimetres and milliamperes, but each store copies the units of the incoming
            // variable.
            mStoredDistance = new Variable(Variable.DistanceId, "StoredDistance", "StoredDistance", new HartUnits[] { HartUnits.millimeters });
            mStoredSignal = new Variable(Variable.CurrentId, "StoredSignal", "StoredSignal", new HartUnits[] { HartUnits.milliamperes });
        }

        /// <summary>
        /// Текущее значение измеренного уровня жидкости
        /// </summary>
        [VariableEditorOptions(true, AllowReverse = true, ReverseDefault = true)]
        [LocalCategory(typeof(Resources), "CategoryVariables")]
        [LocalDisplayName(typeof(Resources), "Dmeas")]
        public Variable Dmeas
        {
            // Returns the same instance that GetValue updates. Assigning a new one makes later
            // measurements go into the replacement.
            get { return mDmeas; }
            set { mDmeas = value; }
        }

        [LocalDisplayName(typeof(Resources), "DescriptionFormat")]
        public string DescriptionFormat
        {
            get { return mDescriptionFormat; }
            set 
            {
                // Kept so that a pattern which fails the trial formatting can be rolled back.
                string oldFormat = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;
                    // GetDescription runs string.Format with the new pattern. A malformed one,
                    // such as "{2}" with only two arguments or an unbalanced brace, throws, and
                    // the catch restores the old format and shows the error. Only a pattern that
                    // formats successfully reaches the options store.
                    string test = GetDescription();
                    MessageBox.Show(test, "Принят новый формат описания", 
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception ex)
                {
                    mDescriptionFormat = oldFormat;
                    MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public override void Dispose()
        {
            // Options are saved after the base cleanup, so a DescriptionFormat accepted earlier
            // persists beyond this instance.
            base.Dispose();
            base.MainControlReturn();

            SavedContainer<Options>.Save();
        }

        protected override Control MainControlCreate()
        {
            // The main control receives this device and works with its data.
            return new CheckDetails(this);
        }

        /// <summary>
        /// Получить таблицу поверочных нагрузок для последующего редактирования
        /// </summary>
        public DataTable TablePoints
        {
            // Looked up by name on each call, so it follows a data set replaced through
            // LoadsDataSet.
            get { return mDataLoads.Tables["points"]; }
        }

        /// <summary>
        /// Сохранить Check в текущей базе данных
        /// </summary>
        public void SaveCheck()
        {
            // Every failure inside is logged rather than rethrown. The caller can tell that the
            // check was stored only by LastCheckSave moving forward.
            try
            {
                // Создаем набор данных, для передачи в базу данных
                DataSet data = new DataSet("data");
                // Создаем структуру таблицы для хранения результатов поверки
                data.Tables.Add(Database.Instance.GetTableTemplate("check_checks"));
                // Создаем структуру таблицы для доступа к описанию устройства
                data.Tables.Add(Database.Instance.GetTableTemplate("check_devices"));

                // Open and the Close in the finally block both use this instance as the key. If
                // Open fails, nothing is written and the temporary data set is still cleared and
                // disposed below.
                MethodResultBase result = Database.Instance.Open(this);
                if (result)
                {
                    try
                    {
                        DataAdapter adapter;

                        // Получаем выгрузку таблицы с данными о результатах всех поверок
                        string query = String.Format(
                            @"SELECT check_checks .* FROM check_checks where check_checks.deviceId = '{0}';",
                            Convert.ToString(mCheckData.CommonInfo.DeviceId).Replace("'", "''"));

                        // Fills the local check_checks table with every stored check of this
                        // device. The returned adapter is the one later passed to UpdateTable, so
                        // inserts and updates go through the same query.
                        DatabaseResult readresult = Database.Instance.GetTable(query, data, "check_checks", out adapter);

                        if (readresult)
                        {
                            DataRow row = null;
                            bool newRow = false;

                            // Выгружаем запись по поверке, если она выгружена
                            if (mCheckData.CommonInfo.CheckId != Guid.Empty)
                            {
                                // The id is matched as lowercase text. One match reuses that row,
                                // two or more raise an exception that is logged by the catch below
                                // and nothing is saved, and no match creates a new row that keeps
                                // the existing id.
                                DataRow[] rows = data.Tables["check_checks"].Select(String.Format("checkId = '{0}'",
                                    mCheckData.CommonInfo.CheckId.ToString().ToLower()));

                                if (rows.Length == 1)
                                {
                                    row = rows[0];
                                }
                                else
                                    if (rows.Length > 1)
                                    {
                                        throw new Exception("В базе данных обнаружено две поверки с одним checkId.");
                                    }
                                    else
                                    {
                                        row = data.Tables["check_checks"].NewRow();
                                        newRow = true;
                                    }
                            }
                            else
                            {
                                row = data.Tables["check_checks"].NewRow();
                                newRow = true;
                                // A new id is created only when none exists, so repeated SaveCheck
                                // calls on the same object keep updating one row.
                                mCheckData.CommonInfo.CheckId = Guid.NewGuid();
                            }

                            // Пишем основные данные по поверке
                            mCheckData.SetString("/data/title", "transducer check data");
                            row["checkId"] = mCheckData.CommonInfo.CheckId;
                            row["deviceId"] = mCheckData.CommonInfo.DeviceId;
                            // The row date and the XML check date come from separate DateTime.Now
                            // calls, so they can differ slightly.
                            row["checkDate"] = DateTime.Now;


                            mCheckData.CommonInfo.CheckDate = DateTime.Now;
                            // Years are turned into whole months by Convert.ToInt32, which rounds
                            // half to even. An interval of 1 gives 12 months, 1.5 gives 18, and
                            // 1.0417 (12.5 months) gives 12.
                            mCheckData.CommonInfo.NextCheckDate = DateTime.Now.AddMonths(Convert.ToInt32(mCheckData.CommonInfo.CheckIntervalYears * 12));
                            row["nextDate"] = mCheckData.CommonInfo.NextCheckDate;

                            // Погрешность функционирования
                            double error = 0;
                            // Starting from 0, this keeps the signed value with the largest
                            // magnitude, or 0 if no cell parses. Errors of -0.3 and 0.2 give -0.3.
                            GetMaxError(mDataLoads.Tables["points"], "error", ref error);

                            // Вариация выходного сигнала
                            double variation = 0;
                            GetMaxError(mDataLoads.Tables["points"], "variation", ref variation);


                            mCheckData.ResultsInfo.AccuracyMax = error;
                            mCheckData.ResultsInfo.VariationMax = variation;
                            
                            // Set by InitFinalCheck; only its magnitude is compared below.
                            double limit = mCheckData.Criterions.AccuracyLimit;

                            List<String> errors = new List<string>();

                            // Each examination whose id is set adds a line with its recorded
                            // value. Success below requires an empty list, so any such line marks
                            // the check failed and appears in the comment text.
                            if (mCheckData.ExaminationInfo.HermeticalId != Guid.Empty) errors.Add("Герметичность: " + mCheckData.ExaminationInfo.HermeticalValue + ".");
                            if (mCheckData.ExaminationInfo.OperabilityId != Guid.Empty) errors.Add("Работоспособность: " + mCheckData.ExaminationInfo.OperabilityValue + ".");
                            if (mCheckData.ExaminationInfo.RevisionId != Guid.Empty) errors.Add("Внешний осмотр: " + mCheckData.ExaminationInfo.RevisionValue + ".");
                            if (mCheckData.ExaminationInfo.ZeroId != Guid.Empty) errors.Add("Установка нуля: " + mCheckData.ExaminationInfo.ZeroValue + ".");

                            // The setpoint-versus-reference test runs only when no examination
                            // lines were collected.
                            if (errors.Count == 0)
                            {
                                // Допустимое отличие показаний эталона от поверочной точки
                                double epsilon = (mCheckData.CommonInfo.URV - mCheckData.CommonInfo.LRV) * 0.20;

                                bool differenceValid, dataPresented;

                                // On a false result, missing data is reported in preference to a
                                // mismatch, so at most one of the two messages is added.
                                if (!CheckFixedDataValid(mDataLoads.Tables["points"], "point", "standartValue", epsilon,
                                    out differenceValid, out dataPresented))
                                {
                                    if (!dataPresented)
                                    {
                                        mCheckData.ResultsInfo.Success = false;
                                        row["successful"] = 0;
                                        errors.Add("Зафиксированы не все поверочные точки.");
                                    }
                                    else
                                        if (!differenceValid)
                                        {
                                            mCheckData.ResultsInfo.Success = false;
                                            row["successful"] = 0;
                                            errors.Add("Показания эталона отличаются от установленной точки.");
                                        }

                                }
                            }


                            // This is checked even when other lines already exist, so the accuracy
                            // message is stored independently of the examination results.
                            if (Math.Abs(error) > Math.Abs(limit))
                            {
                                mCheckData.ResultsInfo.AccuracyMessage = "Погрешность превышает допустимые пределы.";
                                errors.Add("Погрешность превышает допустимые пределы.");
                            }
                            else
                                mCheckData.ResultsInfo.AccuracyMessage = String.Empty;

                            // Признак годности поверки
                            if ((Math.Abs(error) <= Math.Abs(limit)) && errors.Count == 0)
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

                            // Обновляем параметры поверочных условий
                            mCheckData.SetDouble("/data/checkConditions/powerSupply", PowerSupplyVoltage);
                            mCheckData.SetDouble("/data/checkConditions/resistance", Resistance);

                            // Обновляем параметры электрического выхода испытуемого прибора
                            mCheckData.SetDouble("/data/specification/electricOutput/urv", LastSignalValue);
                            mCheckData.SetDouble("/data/specification/electricOutput/lrv", FirstSignalValue);
                            
                            // The unit string follows the signal type: milliamperes for current,
                            // millivolts otherwise.
                            if (mSignalType == TransducerSignalType.Current)
                                mCheckData.SetString("/data/specification/electricOutput/units",
                                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(HartUnits.milliamperes));
                            else
                                mCheckData.SetString("/data/specification/electricOutput/units",
                                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(HartUnits.millivoltes));


                            // Описание поверки
                            mCheckData.ResultsInfo.Comment = string.Join("\n", errors.ToArray());

                            // Пишем таблицу - результаты основной погрешности
                            StringWriter sw = new StringWriter();
                            // Writes the whole loads data set without its schema into the row. A
                            // later reader must therefore know the column layout built in the
                            // constructor.
                            mDataLoads.WriteXml(sw, XmlWriteMode.IgnoreSchema);
                            // Stores the serialized points table in the pointsTable column of the
                            // check row.
                            row["pointsTable"] = sw.ToString();
                            sw.Close();

                            // И основную часть - Xml
                            row["xmldata"] = mCheckData.GetXml();

                            // Only a new row needs adding before UpdateTable so the adapter
                            // inserts it. A reused row already belongs to the table and is
                            // updated.
                            if (newRow)
                                data.Tables["check_checks"].Rows.Add(row);

                            // Сохраняем в базу данных
                            if (Database.Instance.UpdateTable(data, "check_checks", adapter))
                            {
                                // Отмечаем время поверки только в том случае если все корректно записалось
                                mLastCheckSave = DateTime.Now;                                
                            }
                        }

                        // The adapter from the first query is disposed, and the variable is then
                        // reused for the device query.
                        adapter.Dispose();
                        // Записываем также в устройство информацию о снятых зависимостях сигнала, и привязываем устройство к данной поверке
                        query = String.Format(
                            @"SELECT check_devices.* FROM check_devices where check_devices.deviceId = '{0}';",
                            Convert.ToString(mCheckData.CommonInfo.DeviceId).Replace("'", "''"));

                        // Loads the device row into the same temporary data set, under its own
                        // table name.
                        readresult = Database.Instance.GetTable(query, data, "check_devices", out adapter);

                        // The load series is written only when exactly one device row matches.
                        if (readresult && data.Tables["check_devices"].Rows.Count == 1)
                        {
                            // The infoCustom column is parsed as XML. A loads element is added if
                            // absent, emptied, and filled with the first child of the mDmeas load
                            // series. LoadFromXml reads this back through
                            // node["loads"].FirstChild.
                            object loads = data.Tables["check_devices"].Rows[0]["infoCustom"];

                            string strLoads = loads.ToString();

                            XmlDocument xml = new XmlDocument();
                            // Clearing the resolver stops the parser from fetching external
                            // entities or DTDs.
                            xml.XmlResolver = null;
                            xml.LoadXml(strLoads);

                            XmlNode root = xml.DocumentElement;
                            XmlNode node = root["loads"];
                            if (node == null)
                            {
                                node = xml.CreateElement("loads");
                                root.AppendChild(node);
                            }

                            // RemoveAll drops both the children and the attributes of the loads
                            // element before the new series goes in.
                            node.RemoveAll();
                            XmlNode nodeLoads = mDmeas.XmlLoadSeries.DocumentElement.FirstChild;
                            node.AppendChild(xml.ImportNode(nodeLoads, true));

                            data.Tables["check_devices"].Rows[0]["infoCustom"] = xml.InnerXml;
                            // The return value of this update is not checked, so LastCheckSave
                            // reflects only the check_checks write.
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

                // Reached whether or not the database opened, so the temporary tables are released
                // on every path that does not throw.
                data.Tables["check_checks"].Clear();
                data.Tables.Clear();
                data.Dispose();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Дата последнего сохранения поверки
        /// </summary>
        public DateTime LastCheckSave
        {
            get { return mLastCheckSave; }
        }

        /// <summary>
        /// Получить результирующую техническую погрешность прибора по указанной метрологической характеристике во всех точках поверки
        /// </summary>
        public void GetMaxError(DataTable table, string columnError, ref double errorMax)
        {
            // Each cell goes through Convert.ToString and Double.TryParse in the current culture,
            // so DBNull (which becomes an empty string) and unparseable cells are skipped. The
            // caller's starting value acts as the floor.
            double error;

            foreach (DataRow row in table.Rows)
            {
                if (Double.TryParse(Convert.ToString(row[columnError]), out error) &&
                    Math.Abs(error) > Math.Abs(errorMax))
                {
                    errorMax = error;
                }
            }
        }

        /// <summary>
        /// Проверить таблицу, что все нагрузки выставлены, и что их реальное значение не отличается от табличного более чем на epsilon
        /// </summary>
        public bool CheckFixedDataValid(DataTable table, string columnPoint, string columnValue, double epsilon, out bool differenceValid, out bool dataPresented)
        {
            // dataPresented starts false for an empty table and turns false as soon as any row
            // lacks either value. differenceValid compares magnitudes, so signs are ignored: a
            // point of 500 against a reading of -480 differs by 20.
            differenceValid = true;
            dataPresented = table.Rows.Count > 0;

            double point, value;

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

            // Both flags are already final here, and the result is true only when every row is
            // present and within epsilon.
            return (differenceValid & dataPresented);
        }

        /// <summary>
        /// Проверка заполенности ячеек таблицы
        /// </summary>
        public bool ValidateRow(DataGridViewRow dgvr)
        {
            // Despite its name, errored stays true for a clean row and becomes false when any cell
            // fails, so the method returns true when the row passes.
            bool errored = true;

            // The row must be bound to a DataRowView with a filled point cell, because point is
            // converted without a DBNull check.
            DataRowView drv = dgvr.DataBoundItem as DataRowView;

            double point = Convert.ToDouble(drv["point"]);

            // The tolerance is 5 % of the mDmeas range; a range of 0..10000 allows 500. SaveCheck
            // uses 20 % of the check range instead.
            double epsilon = (this.mDmeas.URV - this.mDmeas.LRV) * 0.05;

            // Each branch either sets or clears the cell's ErrorText, so a mark left by an earlier
            // edit disappears once the value is corrected or erased.
            if (!(drv["standartValue"] is DBNull))
            {
                // Проверка того, что стандартное значение, выдаваемое государственным эталоном соответствует задумке
                double standartValue = Convert.ToDouble(drv["standartValue"]);

                if (Math.Abs(Math.Abs(point) - Math.Abs(standartValue)) > epsilon)
                {
                    dgvr.Cells["standartValue"].ErrorText = String.Format("Показания датчика отличаются от уставки {0}", point);
                    errored = false;
                }
                else
                {
                    dgvr.Cells["standartValue"].ErrorText = String.Empty;
                }
            }
            else
            {
                dgvr.Cells["standartValue"].ErrorText = String.Empty;
            }

            
            if (!(drv["error"] is DBNull))
            {
                // Проверка превышения допустимого предела основной погрешности
                double error = Convert.ToDouble(drv["error"]);

                // Compared with the limit stored in the check criteria, which InitFinalCheck sets.
                if (Math.Abs(error) > Math.Abs(mCheckData.Criterions.AccuracyLimit))
                {
                    dgvr.Cells["error"].ErrorText = String.Format("Погрешность превышает установленный предел {0}", mCheckData.Criterions.AccuracyLimit);
                    errored = false;
                }
                else
                {
                    dgvr.Cells["error"].ErrorText = String.Empty;
                }
            }
            else
            {
                dgvr.Cells["error"].ErrorText = String.Empty;
            }

            // Проверка превышения допустимого предела вариации
            // Проверка позже введенного значения - вариации выходного сигнала
            if (!(drv["variation"] is DBNull) && !(drv["error"] is DBNull))
            {
                // The error is read here, but only the variation is compared with its limit.
                double error = Convert.ToDouble(drv["error"]);
                double variation = Convert.ToDouble(drv["variation"]);

                if (Math.Abs(variation) > Math.Abs(mCheckData.Criterions.VariationLimit))
                {
                    dgvr.Cells["variation"].ErrorText = String.Format("Вариация превышает установленный предел {0}",
                        mCheckData.Criterions.VariationLimit);
                    errored = false;
                }
                else
                {
                    dgvr.Cells["variation"].ErrorText = String.Empty;
                }

            }
            else
            {
                dgvr.Cells["variation"].ErrorText = String.Empty;
            }

            return errored;
        }


        /// <summary>
        /// Загрузка датчика уровня из Xml
        /// </summary>
        public void LoadFromXml(string xml)
        {
            // Any exception is swallowed. Fields assigned before the failure keep their new
            // values, while later steps, including ValueChanged, are skipped. A document without a
            // signalType element fails at that step, so nothing is changed.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);

                XmlReplacer.Replace(doc);

                XmlNode node = doc.DocumentElement;

                // signalType is required. Every element below is optional and leaves the current
                // value in place when absent.
                mSignalType = (TransducerSignalType)mTypeConverter.ConvertFromInvariantString(node["signalType"].InnerText);

                // Parsed with the invariant culture to match the text written by SaveToXml.
                if (node["firstSignalValue"] != null)
                    mFirstSignalValue = Convert.ToDouble(node["firstSignalValue"].InnerText, CultureInfo.InvariantCulture);

                if (node["lastSignalValue"] != null)
                    mLastSignalValue = Convert.ToDouble(node["lastSignalValue"].InnerText, CultureInfo.InvariantCulture);

                if (node["resistance"] != null)
                    mResistance = Convert.ToDouble(node["resistance"].InnerText, CultureInfo.InvariantCulture);

                if (node["power"] != null)
                    mPowerSupplyVoltage = Convert.ToDouble(node["power"].InnerText, CultureInfo.InvariantCulture);
                
                if (node["loads"] != null)
                {
                    // The first child of loads is wrapped under a fresh data root. This gives the
                    // same layout that SaveCheck reads through
                    // XmlLoadSeries.DocumentElement.FirstChild.
                    XmlNode nodeLoads = node["loads"];
                    XmlDocument xmlNodeLoads = new XmlDocument();
                    xmlNodeLoads.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><data/>");

                    XmlNode nodeRoot = xmlNodeLoads.DocumentElement;
                    nodeRoot.AppendChild(xmlNodeLoads.ImportNode(nodeLoads.FirstChild, true));

                    mDmeas.XmlLoadSeries = xmlNodeLoads;

                }


                // The editor is refreshed before validity is recomputed and listeners are
                // notified, so handlers see an up-to-date control.
                if (mControlEdit != null)
                    mControlEdit.UpdateValues();

                CheckDataValid();

                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Сохранение датчика уровня в Xml
        /// </summary>
        public string SaveToXml()
        {
            // Writes type, signal type, signal range, resistance and supply voltage. The load
            // series is not written here; SaveCheck stores it in the device record, and
            // LoadFromXml accepts it when present.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data/>");

            XmlNode results = doc.DocumentElement;
            results.AppendChild(doc.CreateElement("type")).InnerText = "transducer";

            results.AppendChild(doc.CreateElement("signalType")).InnerText = mTypeConverter.ConvertToInvariantString(SignalType);
            results.AppendChild(doc.CreateElement("firstSignalValue")).InnerText =
                Convert.ToString(mFirstSignalValue, CultureInfo.InvariantCulture);
            results.AppendChild(doc.CreateElement("lastSignalValue")).InnerText =
                Convert.ToString(mLastSignalValue, CultureInfo.InvariantCulture);
            results.AppendChild(doc.CreateElement("resistance")).InnerText =
                Convert.ToString(mResistance, CultureInfo.InvariantCulture);
            results.AppendChild(doc.CreateElement("power")).InnerText =
                Convert.ToString(mPowerSupplyVoltage, CultureInfo.InvariantCulture);

            return doc.InnerXml;
        }

        #region IXmlSerializable implementation
        // Raised by LoadFromXml and by the FirstSignalValue, LastSignalValue and SignalType
        // setters. The Resistance and PowerSupplyVoltage setters do not raise it.
        public event EventHandler ValueChanged;
        // Set by CheckDataValid and read through IsDataValid.
        public bool mValid;
        public bool IsDataValid
        {
            get { return mValid; }
        }

        public SecondaryDeviceTitlesSource SecondaryDevicesTitles
        {
            // The secondary device titles are taken from the distance source.
            get { return SecondaryDeviceTitlesSource.Distance; }
        }
        #endregion

        #region ISpecifiedDevice implementation

        /// <summary>
        /// Значение выходного электрического сигнала, соответствующее НПИ
        /// </summary>
        public double FirstSignalValue
        {
            get { return mFirstSignalValue; }
            set 
            { 
                // Each of these three setters stores the value, refreshes mValid and then notifies
                // listeners, in that order.
                mFirstSignalValue = value; 
                CheckDataValid();

                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Значение выходного электрического сигнала, соответствующее ВПИ
        /// </summary>
        public double LastSignalValue
        {
            get { return mLastSignalValue; }
            set 
            { 
                mLastSignalValue = value;
                CheckDataValid();

                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Тип выходного сигнала V(мВ) или I(мА)
        /// </summary>
        public TransducerSignalType SignalType
        {
            get { return mSignalType; }
            set 
            {
                mSignalType = value;
                CheckDataValid();

                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Сопротивление нагрузки для выходного токового сигнала
        /// </summary>
        public double Resistance
        {
            get { return mResistance; }
            set { mResistance = value; }
        }

        /// <summary>
        /// Напряжение питания датчика
        /// </summary>
        public double PowerSupplyVoltage
        {
            get { return mPowerSupplyVoltage; }
            set { mPowerSupplyVoltage = value; }
        }

        private bool CheckDataValid()
        {
            bool result = true;

            mValid = result;

            return result;
        }
        #endregion

        #region specified environment

        /// <summary>
        /// Получить элемент управления для редактирования пользовательских значений датчика уровня
        /// </summary>
        public Control GetCustomDataControl()
        {
            // Reuses one editor instance until ReturnCustomDataControl disposes it; the next call
            // then creates a fresh one.
            if (mControlEdit == null)
                mControlEdit = new ControlTransducerInfo(this);

            return mControlEdit;
        }

        /// <summary>
        /// Освободить элемент управления
        /// </summary>
        public void ReturnCustomDataControl()
        {
            if (mControlEdit != null)
            {
                mControlEdit.Dispose();
                mControlEdit = null;
            }
        }
        #endregion
        #region check device implementation

        /// <summary>
        /// Нагрузки
        /// </summary>
        public DataSet LoadsDataSet
        {
            // Replaces the whole data set that SaveCheck, ValidateRow, GetPoints and GetReportData
            // read.
            get { return mDataLoads; }
            set { mDataLoads = value; }
        }

        // Same lazy pattern as the editor: one CheckControl is reused until ReturnCheckControl
        // disposes and clears it.
        public System.Windows.Forms.Control GetCheckControl()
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
        /// Получить сформированную прямую и обратную зависимости для построения графика
        /// </summary>
        public void GetPoints(XmlNode node)
        {
            // Rebuilds the node with a blue forward series and a green reverse series. Rows 0 and
            // 1 are read directly, so the table needs at least two rows.
            node.RemoveAll();
            DataTable table = mDataLoads.Tables["points"];

            XmlNode serieasc = node.AppendChild(node.OwnerDocument.CreateElement("serie"));

            serieasc.Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = "Прямой ход";
            serieasc.Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = Color.Blue.Name;

            XmlNode seriedesc = node.AppendChild(node.OwnerDocument.CreateElement("serie"));

            seriedesc.Attributes.Append(node.OwnerDocument.CreateAttribute("name")).Value = "Обратный ход";
            seriedesc.Attributes.Append(node.OwnerDocument.CreateAttribute("color")).Value = Color.Green.Name;

            double currentPoint = 0;
            double prevPoint = 0;
            double currentError = 0;
            double prevError = 0;

            bool ascStarted = false;
            bool descStarted = false;
            bool joinStarted = false;

            bool ascent = true;

            // Direction comes from the first two setpoints. If either cannot be parsed, the table
            // is treated as ascending.
            if (Double.TryParse(Convert.ToString(table.Rows[0]["point"]), out prevPoint))
            {
                if (Double.TryParse(Convert.ToString(table.Rows[1]["point"]), out currentPoint))
                    ascent = prevPoint < currentPoint;
            }

            // A sentinel start value makes the first parsed row pass the forward test, whatever
            // its value.
            if (ascent)
            {
                prevPoint = Double.MinValue;
            }
            else
            {
                prevPoint = Double.MaxValue;
            }

            foreach (DataRow row in table.Rows)
            {

                if (Double.TryParse(Convert.ToString(row["point"]), out currentPoint) &&
                    Double.TryParse(Convert.ToString(row["error"]), out currentError))
                {
                    // A row that continues the table's direction goes to the forward series. A row
                    // equal to the previous one passes both tests and so goes to both series.
                    if ((currentPoint >= prevPoint && ascent != false) ||
                        (currentPoint <= prevPoint && !ascent))
                    {
                        XmlNode asc = serieasc.AppendChild(node.OwnerDocument.CreateElement("point"));
                        asc.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value =
                                Convert.ToString(currentPoint, CultureInfo.InvariantCulture);
                        asc.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value =
                            Convert.ToString(currentError, CultureInfo.InvariantCulture);
                        ascStarted = true;
                    }

                    if ((currentPoint <= prevPoint && ascent != false) ||
                        (currentPoint >= prevPoint && !ascent))
                    {
                        XmlNode desc = seriedesc.AppendChild(node.OwnerDocument.CreateElement("point"));
                        desc.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value =
                                Convert.ToString(currentPoint, CultureInfo.InvariantCulture);
                        desc.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value =
                            Convert.ToString(currentError, CultureInfo.InvariantCulture);
                        descStarted = true;
                    }

                    // The first time a row enters the reverse series after the forward one has
                    // started, the previous row and the current row are also appended to the
                    // reverse series so the two curves meet. For setpoints 0, 50, 100, 100, 50, 0,
                    // the second 100 enters both series; the reverse series then also gets the
                    // first 100 and the second 100 again, before 50 and 0.
                    if (descStarted)
                    {
                        if (ascStarted && !joinStarted)
                        {
                            joinStarted = true;

                            XmlNode j1 = seriedesc.AppendChild(node.OwnerDocument.CreateElement("point"));
                            j1.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value =
                                    Convert.ToString(prevPoint, CultureInfo.InvariantCulture);
                            j1.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value =
                                Convert.ToString(prevError, CultureInfo.InvariantCulture);


                            XmlNode j2 = seriedesc.AppendChild(node.OwnerDocument.CreateElement("point"));
                            j2.Attributes.Append(node.OwnerDocument.CreateAttribute("x")).Value =
                                    Convert.ToString(currentPoint, CultureInfo.InvariantCulture);
                            j2.Attributes.Append(node.OwnerDocument.CreateAttribute("y")).Value =
                                Convert.ToString(currentError, CultureInfo.InvariantCulture);

                        }
                    }


                    // Only rows where both point and error parse advance the comparison base, so
                    // blank rows are skipped without breaking direction.
                    prevPoint = currentPoint;
                    prevError = currentError;
                }
            }

        }

        // Without UseGammaK the nominal accuracy limit is kept with a gammaK of 1. With it,
        // MathRadar derives both values from AlphaP. This should run before SaveCheck, which
        // judges against these criteria; when the examination data is not valid, the check is
        // saved right away.
        public void InitFinalCheck()
        {
            double accuracyLimit = mCheckData.CommonInfo.AccuracyLimit;
            double gammaK = 1;

            if (mCheckData.ConditionInfo.UseGammaK)
            {
                MathRadar.GetAccuracyLimits(mCheckData.Criterions.AlphaP, mCheckData.CommonInfo.AccuracyLimit, out gammaK, out accuracyLimit);
            }

            mCheckData.Criterions.GammaK = gammaK;
            mCheckData.Criterions.AccuracyLimit = accuracyLimit;

            // The variation limit is fixed at 0.55 and is later read by ValidateRow.
            mCheckData.Criterions.VariationLimit = 0.55;

            if (!mCheckData.ExaminationInfo.Valid)
            {
                SaveCheck();
            }
        }

        /// <summary>
        /// Получить минимальную и максимальную точки нагрузки электрического выхода датчика для задания электрической части
        /// </summary>
        public bool GetElectricParameters(out Guid electricSignalId,
            out LoadPoint minimumSignal, out LoadPoint maximumSignal)
        {
            // The signal id and units follow the signal type. The two bounds are then ordered, so
            // a configured 20..4 range still yields a minimum of 4 and a maximum of 20. The method
            // always returns true.
            HartUnits units = HartUnits.Not_Used;

            if (mSignalType == TransducerSignalType.Current)
            {
                electricSignalId = Variable.CurrentId;
                units = HartUnits.milliamperes;
            }
            else
            {
                electricSignalId = Variable.VoltageId;
                units = HartUnits.millivoltes;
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
        /// Получить данные для отчета
        /// </summary>
        public XmlReportDocument GetReportData(ReportType type)
        {
            // Starts from a copy of the check XML, then overlays the titles; the certificate title
            // depends on whether the check succeeded.
            XmlReportDocument doc = new XmlReportDocument();

            // Загружаем данные из Check в отчет
            doc.LoadXml(mCheckData.GetXml());

            try
            {
                doc.SetString("/data/title", "Протокол поверки датчика уровня");
                if (mCheckData.ResultsInfo.Success)
                    doc.SetString("/data/notificationTitle", "Свидетельство о поверке датчика уровня");
                else
                    doc.SetString("/data/notificationTitle", "Извещение о непригодности к применению датчика уровня");

                // Load columns take the check units, signal columns take milliamperes or
                // millivolts by signal type, and the error header is fixed text.
                HartUnits unitsLoad = mCheckData.CommonInfo.Units;
                HartUnits unitsSignal = mSignalType == TransducerSignalType.Current ? HartUnits.milliamperes : HartUnits.millivoltes;

                Dictionary<string, string> columns = new Dictionary<string, string>();
                columns.Add("point", @"Поверочные точки, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(unitsLoad));
                columns.Add("standartValue", @"Показания эталона, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(unitsLoad));
                columns.Add("electricSignal", @"Изм. вых. сигнал, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(unitsSignal));
                columns.Add("electricValue", @"Показания датчика, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(unitsSignal));
                columns.Add("error", @"Погрешность, м");

                doc.AddPointsTable("Определение основной погрешности", columns, mDataLoads.Tables["points"]);

                // Fills the report's chart node with the forward and reverse series built from the
                // same points table.
                GetPoints(doc.NodeChartPoints);

            }
            catch (Exception ex)
            {

                EventLogger.Instance.Log(ex);
            }

            return doc;
        }


        #region implementation ICheckingDevice
        /// <summary>
        /// Генерация события, что сигнал на выходе прибора является включенным, и измеренные в соответствии с ним данные
        /// необходимо фиксировать в базе данных созданной поверки.
        /// </summary>
        public event EventHandler<PointFixedEventArgs> PointFixed;
        // Called from inside the assembly to tell subscribers that a point was fixed, with its
        // value and units and whether the check is complete.
        internal void CallPointFixed(bool checkCompleted, double value, HartUnits units)
        {
            if (PointFixed != null)
                PointFixed(this, new PointFixedEventArgs(checkCompleted, value, units));
        }

        /// <summary>
        /// Вызов устанавки на значение нагрузки пользователем через элемент управления
        /// </summary>
        public void GotoCheckPoint(LoadPoint point, bool reverse)
        {
            // Does nothing until GetCheckControl has created the control; the cast relies on that
            // method being the only place the field is set.
            if (mCheckControl != null)
            {
                (mCheckControl as CheckControl).SetControlValue(point, reverse);
            }
        }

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
            get
            {
                return mCheckState;
            }
            set
            {
                mCheckState = value;
            }
        }

        // The validator is created on first access and reused afterwards.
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


        // This is the switcher channel that GetValue selects before measuring.
        [LocalDisplayName(typeof(Resources),"ElectricChannel")]
        [LocalDescription(typeof(Resources), "ElectricChannelDesc")]
        public int ElectricChannel
        {
            get
            {
                return mElectricChannel;
            }
            set
            {
                mElectricChannel = value;
            }
        }

        public Variable StoredValue
        {
            // Returns the buffer filled by StoreMeasuredValue.
            get { return mStoredDistance; }
        }

        /// <summary>
        /// Сохранить результат измерения для включения в данные поверки.
        /// </summary>
        /// <param name="var">Результирующая измеренная величина</param>
        public void StoreMeasuredValue(Variable var)
        {
            // The lock serializes concurrent stores on this buffer. The value and units are copied
            // into the existing variable, so references handed out by StoredValue stay current.
            lock (mStoredDistance)
            {
                mStoredDistance.SubValues["Value"].Value = var.SubValues["Value"].Value;
                mStoredDistance.UsedUnits = var.UsedUnits;
            }
        }

        public Variable StoredSignal
        {
            get { return mStoredSignal; }
        }
        public void StoreMeasuredSignal(Variable var)
        { 
            // Same pattern as StoreMeasuredValue, locking on and updating the signal buffer.
            lock (mStoredSignal)
            {
                mStoredSignal.SubValues["Value"].Value = var.SubValues["Value"].Value;
                mStoredSignal.UsedUnits = var.UsedUnits;
            }
        }
        #endregion

        // Five points are proposed when a new points table is laid out.
        public int DefaultPointsCount
        {
            get { return 5; }
        }
        #endregion

        #region implementation IDeviceMeasuring
        /// <summary>
        /// Получить сигнал от прибора измерения
        /// </summary>
        public bool GetValue(Guid varId)
        {
            // Only the distance id triggers a measurement, and the method returns true for any id
            // even when nothing was measured. A positive channel first waits for the switcher and
            // selects it if needed; if that wait fails, no reading is taken. The measurer is
            // released only after a successful wait, and the switcher is released only on the path
            // that acquired it.
            if (varId == Variable.DistanceId)
            {
                if (mCheckStateData.OutputSignalMeasurer != null)
                {
                    Variable variable;

                    bool goOn = true;
                    // Установить коммутатор
                    if (mElectricChannel > 0 && mCheckStateData.Switcher != null)
                    {
                        if (mCheckStateData.WaitSwitch(500, "get value in transducer"))
                        {
                            goOn = true;

                            if (mCheckStateData.Switcher.Current != mElectricChannel)
                                mCheckStateData.Switcher.Select(mElectricChannel);
                        }
                        else
                            goOn = false;
                    }

                    if (goOn)
                    {
                        Guid electricSignalId = Variable.VoltageId;

                        // The signal id matches the configured output type: current by default
                        // scaling, voltage otherwise.
                        if (SignalType == TransducerSignalType.Current)
                            electricSignalId = Variable.CurrentId;

                        if (mCheckStateData.WaitElectricMeasurer(500, "get value in transducer"))
                        {
                            mCheckStateData.OutputSignalMeasurer.GetValue(electricSignalId);

                            variable = mCheckStateData.OutputSignalMeasurer.GetVariable(electricSignalId);

                            double value = variable.SubValues["Value"].Value;

                            // Maps the signal linearly from the FirstSignalValue..LastSignalValue
                            // span onto the LRV..URV check range. With 12 mA on a 4..20 output and
                            // a range of 0..10000, the result is (12-4)/16*10000+0 = 5000.
                            mDmeas.SubValues["Value"].Value = 
                                (value - FirstSignalValue) / (LastSignalValue - FirstSignalValue) *
                                (CheckData.CommonInfo.URV - CheckData.CommonInfo.LRV) + CheckData.CommonInfo.LRV;

                            mCheckStateData.ReleaseElectricMeasurer();
                        }

                        if (mElectricChannel > 0 && mCheckStateData.Switcher != null)
                        {
                            mCheckStateData.ReleaseSwitch();
                        }
                    }

                    // Устанавливаем используемые единицы на те, что указаны в свойствах
                    mDmeas.UsedUnits = CheckData.CommonInfo.Units;
                }
            }

            return true;
        }

        // A new array is returned on each call, holding only the distance id.
        public Guid[] SupportedSignals
        {
            get { return new Guid[] { mDmeas.VarId }; }
        }

        public Variable GetVariable(Guid varId)
        {
            if (varId == mDmeas.VarId)
            {
                return mDmeas;
            }

            return null;
        }

        /// <summary>
        /// Получить пределы измерения прибора и его описание в текстовом виде
        /// </summary>
        public bool GetLimits(Guid varId, bool includeSlave, LoadPoint desiredUrv, LoadPoint desiredLrv,
            out LoadPoint availableUrv, out LoadPoint availableLrv,
            out double accuracy, List<string> descriptions)
        {
            // Both limits default to 0 mm. Only the distance id replaces them with the mDmeas
            // range in its current units and appends a description. The description uses a fixed
            // pattern rather than mDescriptionFormat; any other id returns false.
            bool returned = false;

            availableUrv = new LoadPoint(0, HartUnits.millimeters);
            availableLrv = new LoadPoint(0, HartUnits.millimeters);
            accuracy = mCheckData.CommonInfo.AccuracyLimit;

            if (varId == Variable.DistanceId)
            {
                availableUrv = new LoadPoint(mDmeas.URV, mDmeas.UsedUnits);
                availableLrv = new LoadPoint(mDmeas.LRV, mDmeas.UsedUnits);

                descriptions.Add(String.Format(@"{0} № {1} КТ {2}",
                    mPluginInfo.Name, mCheckData.CommonInfo.SerialNumber, accuracy)); 

                returned = true;
            }

            return returned;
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

        // Mirrors GetLimits. For the distance id it returns the accuracy limit and a description,
        // and for any other id it returns false with an accuracy of 0.
        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            bool returned = false;

            accuracy = 0;

            if (varId == Variable.DistanceId)
            {
                accuracy = mCheckData.CommonInfo.AccuracyLimit;

                descriptions.Add(String.Format(@"{0} № {1} КТ {2}",
                    mPluginInfo.Name, mCheckData.CommonInfo.SerialNumber, accuracy));

                returned = true;
            }

            return returned;
        }
        #endregion

        /// <summary>
        /// Получить описание прибора в текстовом виде
        /// </summary>
        public string GetDescription()
        {
            // Formats the serial number and accuracy limit with the current pattern. It throws on
            // a malformed pattern, which the DescriptionFormat setter relies on as its trial run.
            return string.Format(mDescriptionFormat, mCheckData.CommonInfo.SerialNumber, mCheckData.CommonInfo.AccuracyLimit);
        }

        public override string SerialNumber
        {
            get
            {
                // The serial number lives in the check data, so it appears in the saved check XML,
                // the descriptions and the report.
                return mCheckData.CommonInfo.SerialNumber;
            }
            set
            {
                mCheckData.CommonInfo.SerialNumber = value;
                // Listeners are notified only after the new value is stored.
                CallSerialNumberChanged();
            }
        }
    }
}
