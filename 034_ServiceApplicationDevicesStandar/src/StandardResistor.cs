/*
 * Models a standard resistor used to measure current. It has no meter of its own: it finds a
 * voltmeter by instance name in ObjectsContainer and turns that voltmeter's readings into
 * milliamperes by dividing by the configured resistance. Callers start a reading with GetValue and
 * then fetch the converted value through GetVariable. SetRange and GetAccuracy also translate
 * between current and the voltmeter's voltage. Accuracy, resistance, name, serial number,
 * voltmeter name and description format are loaded from SavedContainer<Options> in the
 * constructor, written back on each property set, and saved in Dispose. Calibration data lives in
 * a CalibrationDataBlock whose XML ids go through ReadIds and WriteIds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Devices.StandardResistor.Classes;
using CalibrationDataBlock = ServiceApplication.Devices.PACE5000.Classes.CalibrationDataBlock;
using CalibrationDataBlockUpdateEventArgs = ServiceApplication.Devices.PACE5000.Classes.CalibrationDataBlockUpdateEventArgs;
namespace ServiceApplication.Devices.StandardResistor
{
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList("InstanceName", "*DeviceSetupInfo", "SerialNumber", "Accuracy", "Resistance",
        "Name", "DescriptionFormat", "ElectricMeasurer")]
    public class StandardResistor : DeviceBase, IDeviceMeasuring, IDeviceVariabled, ILibraryControl, IDeviceSaved
    {
        /// <summary>
        /// Holds the device info and setup blocks. SerialNumber, DeviceInfo and DeviceSetupInfo all
        /// read and write through it, and the constructor assigns it before any of them is used.
        /// </summary>
        internal CalibrationDataBlock CalibrationData;

        private double mAccuracy;
        private double mResistance;
        /// <summary>
        /// Id that GetLastValue repeats; GetValue updates it only after a successful voltmeter
        /// reading.
        /// </summary>
        private Guid mLastMeasuredId;
        /// <summary>
        /// Instance name of the voltmeter, looked up in ObjectsContainer on every measurement; an
        /// empty name makes Connect fail.
        /// </summary>
        private string mElectricMeasurerInstanceName;
        private string mName;
        /// <summary>
        /// Current range last passed to SetRange, kept in milliamperes rather than the volts sent
        /// to the voltmeter.
        /// </summary>
        private LoadPoint mCurrentUrv;
        private LoadPoint mCurrentLrv;
        private string mDescriptionFormat;

        /// <summary>
        /// Holds the Imeas variable that GetVariable fills and returns; the Imeas property below
        /// exposes the same object.
        /// </summary>
        public Variables Vars { get; private set; }

        //------------------------------------------------------------------------------------------------------------
        public StandardResistor(IHostWindow hostWindow) : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
            Vars = new Variables();
            
            // The calibration block is built from the same plugin info, and its load and save
            // events are hooked before the saved serial number is copied into it below.
            CalibrationData = new CalibrationDataBlock(mPluginInfo, false);
            CalibrationData.OnLoadData += mCalibrationData_Load;
            CalibrationData.OnSaveData += mCalibrationData_Save;
            mExtendedProperties = false;
            mLastMeasuredId = Variable.PressureId;
            mAccuracy = SavedContainer<Options>.Instance.Accuracy;
            mResistance = SavedContainer<Options>.Instance.Resistance;
            mElectricMeasurerInstanceName = SavedContainer<Options>.Instance.VoltageMeasurer;
            // The serial number is stored in the calibration block, not in a field, so it is
            // copied there from the saved options.
            CalibrationData.DeviceInfoBlock.SerialNumber = SavedContainer<Options>.Instance.SerialNumber;
            mName = SavedContainer<Options>.Instance.Name;
            mCurrentLrv = new LoadPoint(0, HartUnits.milliamperes);
            mCurrentUrv = new LoadPoint(0, HartUnits.milliamperes);
            mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
            // A missing saved format falls back to a default. The doubled braces survive this
            // first Format as single placeholders, so for a plugin named R the result is "R № {0}
            // КТr {1}". GetDescription later fills these with the serial number and accuracy.
            if (string.IsNullOrEmpty(mDescriptionFormat))
            {
                mDescriptionFormat = string.Format("{0} № {{0}} КТr {{1}}", mPluginInfo.Name);
            }
        }
        //--------------------------------------------------------------------------------------------------
        public override ExchangeResult Connect()
        {
            // Connect only checks that a voltmeter name is set. It does not look the voltmeter up
            // or exchange any data, and an empty name shows an error box and returns Failed.
            ExchangeResult retcode = ExchangeResult.With(ExchangeResult.Codes.Failed);
            if (!string.IsNullOrEmpty(mElectricMeasurerInstanceName))
            {
                retcode = ExchangeResult.With(ExchangeResult.Codes.Success);
            }
            else
            {
                MessageBox.Show(mHostWindow.Win, "Следует указать используемый вольтметр\nв настройках меры сопротивления.", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return retcode;
        }
        //------------------------------------------------------------
        /// <summary>
        /// Locale serial number
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "SerialNumber")]
        public override string SerialNumber
        {
            get
            {
                return CalibrationData.DeviceInfoBlock.SerialNumber;
            }
            set
            {
                // Writes both the calibration block and the persisted options, then raises the
                // serial-number change notification.
                CalibrationData.DeviceInfoBlock.SerialNumber = value;
                SavedContainer<Options>.Instance.SerialNumber = value;
                CallSerialNumberChanged();
            }
        }
        //-----------------------------------------------------------------------------------
        protected override Control DataOperationControlCreate()
        {
            return new UserControl(); // Temporary
        }
        //------------------------------------------------------------
        public DeviceDataBlock DeviceInfo
        {
            get
            {
                return CalibrationData.DeviceInfoBlock;
            }
            set
            {
                CalibrationData.DeviceInfoBlock = value;
            }
        }
        //------------------------------------------------------------
        public XmlDataBlock DeviceSetupInfo
        {
            get { return CalibrationData.DeviceSetupBlock; }
            set { CalibrationData.DeviceSetupBlock = value; }
        }
        //---------------------------------------------------
        public DatabaseResult SaveDataBlock()
        {
            // A null calibration block yields Failed and an error box naming this instance.
            // Otherwise Save is called and Success is returned once it returns.
            DatabaseResult retCode = DatabaseResult.With(DatabaseResult.Codes.Failed);
            string errors = string.Empty;
            if (CalibrationData != null)
            {
                CalibrationData.Save();
                retCode = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            else
            {
                errors = "Блок данных не определён (null)";
            }
            if (!string.IsNullOrEmpty(errors))
            {
                MessageBox.Show(mHostWindow.Win, errors, string.Format("Ошибка сохранения '{0}'", InstanceName), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return retCode;
        }
        //--------------------------------------------------------
        public DatabaseResult ReadIds(XmlNode node)
        {
            // Any exception from the calibration block is logged and reported as Failed instead of
            // reaching the caller; WriteIds below follows the same pattern.
            DatabaseResult retCode = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                CalibrationData.ReadIds(node);
                retCode = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception exc)
            {
                EventLogger.Instance.Log(exc);
                retCode = DatabaseResult.With(DatabaseResult.Codes.Failed);
            }
            return retCode;
        }
        //------------------------------------------------------------
        public DatabaseResult WriteIds(XmlNode node)
        {
            DatabaseResult retcode = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                CalibrationData.WriteIds(node);
                retcode = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception exc)
            {
                retcode = DatabaseResult.With(DatabaseResult.Codes.Failed);
                EventLogger.Instance.Log(exc);
            }
            return retcode;
        }
        // --- IDeviceVariabled ---------------------------------------------------------
        public Guid[] SupportedSignals
        {
            get
            {
                // A new single-element array is built on each call, holding only the Imeas id.
                return new[]
                {
                    Vars.Imeas.VarId
                };
            }
        }
        //--------------------------------------------------------
        public Variable GetVariable(Guid varId)
        {
            // Matches the Imeas variable's own id; any other id returns null.
            if (varId == Vars.Imeas.VarId)
            {
                // This reads the voltmeter's current Value sub-value, so GetValue should be called
                // first to take a fresh reading. If no object has that name, Imeas is returned
                // with its previous value.
                IDeviceMeasuring electricMeasurer = (IDeviceMeasuring)ObjectsContainer.Instance.GetByName(mElectricMeasurerInstanceName);
                if (electricMeasurer != null)
                {
                    Variable electric = electricMeasurer.GetVariable(Variable.VoltageId);
                    // Current is voltage over resistance, and the factor 1000 gives milliamperes.
                    // For example, 1.5 V across 100 ohms gives 1.5 * 1000 / 100 = 15 mA.
                    Vars.Imeas.SubValues["Value"].Value = electric.SubValues["Value"].Value * 1000 / mResistance; // now in mA
                }
                return Vars.Imeas;
            }
            return null;
        }
        //--------------------------------------------------------------------------
        public bool GetValue(Guid varId)
        {
            bool retCode = false;
            // Only the current id is handled. The measurement itself is a voltage reading on the
            // voltmeter, and the id is remembered only when that reading succeeds.
            if (varId == Variable.CurrentId)
            {
                IDeviceMeasuring electricMeasurer = ObjectsContainer.Instance.GetByName(mElectricMeasurerInstanceName) as IDeviceMeasuring;
                if (electricMeasurer != null)
                {
                    if (electricMeasurer.GetValue(Variable.VoltageId))
                    {
                        mLastMeasuredId = varId;
                        retCode = true;
                    }
                }
            }
            return retCode;
        }
        //------------------------------------------------------------
        public bool SetZero(Guid varId)
        {
            throw new Exception("Method not implemented");
        }
        //--------------------------------
        public bool GetLastValue()
        {
            // Repeats the last successful request; before any success the id is
            // Variable.PressureId, set in the constructor.
            return GetValue(mLastMeasuredId);
        }
        //-----------------------------------
        public bool SetUnits(HartUnits units)
        {
            return true;
        }
        //--------------------------------------------------------------------------------------------------
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            bool retValue = false;
            // The milliampere range is stored even if the voltmeter is missing or rejects the
            // range.
            mCurrentLrv = lrv;
            mCurrentUrv = urv;
            IDeviceMeasuring electricMeasurer = (IDeviceMeasuring)ObjectsContainer.Instance.GetByName(mElectricMeasurerInstanceName);
            if (electricMeasurer != null)
            {
                // mA -> V
                LoadPoint newUrv = new LoadPoint(urv.Value * mResistance / 1000, HartUnits.volts);
                // Voltage is current times resistance, and /1000 turns mA into A. For example, a
                // 4–20 mA range on 100 ohms becomes 0.4–2 V.
                LoadPoint newLrv = new LoadPoint(lrv.Value * mResistance / 1000, HartUnits.volts);
                if (electricMeasurer.SetRange(Variable.VoltageId, newUrv, newLrv))
                {
                    retValue = true;
                }
            }

            return retValue;
        }
        //---------------
        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            bool retValue = false;
            accuracy = 0;
            // Only the current id is handled; other ids return false with accuracy 0 and
            // descriptions unchanged.
            if (varId == Variable.CurrentId)
            {
                IDeviceMeasuring electricMeasurer = (IDeviceMeasuring)ObjectsContainer.Instance.GetByName(mElectricMeasurerInstanceName);
                if (electricMeasurer != null)
                {
                    double voltageAccuracy;
                    // The voltmeter adds its own lines to the same descriptions list before this
                    // device adds its line.
                    electricMeasurer.GetAccuracy(Variable.VoltageId, out voltageAccuracy, descriptions);
                    // The two accuracies are added: a voltmeter at 0.01 and a resistor at 0.02
                    // give 0.03.
                    accuracy = voltageAccuracy + mAccuracy;
                    retValue = true;
                }
                // This line is added whether or not the voltmeter was found, so descriptions can
                // grow while the method returns false.
                descriptions.Add(string.Format("{0} № {1} КТr {2}", mPluginInfo.Name,
                    CalibrationData.DeviceInfoBlock.SerialNumber, mAccuracy));
            }
            return retValue;
        }
        //--------------
        public string GetDescription()
        {
            // Placeholder {0} takes the serial number and {1} the accuracy. A format with another
            // index, such as {2}, throws FormatException, and the DescriptionFormat setter depends
            // on that.
            return string.Format(mDescriptionFormat, CalibrationData.DeviceInfoBlock.SerialNumber, mAccuracy);
        }
        //------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Localized variable current
        /// </summary>
        [LocalDisplayName(typeof(ServiceApplication.Devices.StandardResistor.Properties.Resources), "Imeas")]
        [LocalCategory(typeof(ServiceApplication.Devices.StandardResistor.Properties.Resources), "CategoryVariables")]
        public Variable Imeas
        {
            get { return Vars.Imeas; }
            set { Vars.Imeas = value; }
        }
        //-------------------------------------------------
        public void SelectRange(double[] range)
        {
        }
        //------------------------------------------------------------------------------------------------------------
        [LocalDisplayName(typeof(ServiceApplication.Devices.StandardResistor.Properties.Resources), "Accuracy")]
        public double Accuracy
        {
            get { return mAccuracy; }
            set
            {
                mAccuracy = value;
                // Each setter writes straight into the shared options instance; the values reach
                // storage when Dispose calls SavedContainer<Options>.Save.
                SavedContainer<Options>.Instance.Accuracy = mAccuracy;
            }
        }
        //------------------------------------------------------------------------------------------------------------
        [LocalDisplayName(typeof(ServiceApplication.Devices.StandardResistor.Properties.Resources), "Resistance")]
        public double Resistance
        {
            get { return mResistance; }
            set
            {
                mResistance = value;
                // Resistance is the divisor in GetVariable and the multiplier in SetRange, so a
                // change affects the next reading and the next range conversion.
                SavedContainer<Options>.Instance.Resistance = mResistance;
            }
        }
        //------------------------------------------------------------------------------------------------------------
        [LocalDisplayName(typeof(ServiceApplication.Devices.StandardResistor.Properties.Resources), "Name")]
        [LocalDescription(typeof(ServiceApplication.Devices.StandardResistor.Properties.Resources), "DescName")]
        public string Name
        {
            get { return mName; }
            set
            {
                mName = value;
                SavedContainer<Options>.Instance.Name = value;
            }
        }
        //---------------------------
        [TypeConverter(typeof(DeviceListTypeConverter))]
        [LocalDescription(typeof(ServiceApplication.Devices.StandardResistor.Properties.Resources), "DescElectricMeasurer")]
        [LocalDisplayName(typeof(ServiceApplication.Devices.StandardResistor.Properties.Resources), "ElectricMeasurer")]
        [DeviceListFilter(LibraryTag = "measuring device", SupportedVariableIdString = "{60F9A019-B328-4cf3-9EF4-761B8B6E4CEF}")]
        public string ElectricMeasurer
        {
            get { return mElectricMeasurerInstanceName; }
            set
            {
                // The change takes effect at the next lookup, because every measurement finds the
                // voltmeter by this name instead of holding a reference.
                mElectricMeasurerInstanceName = value;
                SavedContainer<Options>.Instance.VoltageMeasurer = mElectricMeasurerInstanceName;
            }
        }
        //------------------------------------------------------------------------------------------------------------
        [LocalDisplayName(typeof(ServiceApplication.Devices.StandardResistor.Properties.Resources), "DescriptionFormat")]
        [LocalDescription(typeof(ServiceApplication.Devices.StandardResistor.Properties.Resources), "DescDescriptionFormat")]
        public string DescriptionFormat
        {
            get
            {
                return mDescriptionFormat;
            }
            set
            {
                // The new format is tested before it is kept: GetDescription formats it and the
                // result is shown. If formatting throws, the previous format is restored, the
                // error is shown, and nothing is persisted.
                string previous = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;
                    string newDescription = GetDescription();
                    MessageBox.Show(mHostWindow.Win, newDescription, "Принят новый формат описания",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Persisted only after the preview has formatted and been shown.
                    SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception exc)
                {
                    mDescriptionFormat = previous;
                    MessageBox.Show(mHostWindow.Win, exc.Message, "Ошибка в формате",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        //------------------------------------------------------------------------------------------------------------
        public override void Dispose()
        {
            // Settings changed through the property setters are written out last, after base
            // disposal and disconnect.
            base.Dispose();
            Disconnect();
            SavedContainer<Options>.Save();
        }
        //-----------------------------------------------------------------------------------
        private void mCalibrationData_Load(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            XmlNode node = e.Node;
        }
        //-----------------------------------------------------------------------------------
        private void mCalibrationData_Save(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            XmlNode node = e.Node;
            // Removes every child node and attribute of the node the calibration block passes in,
            // so this device writes nothing of its own there.
            node.RemoveAll();
        }
        //------------------------------------------------------------------------------------------------------------
        protected override Control MainControlCreate()
        {
            return new UserControl(); // Temporary
        }
    }
    //---------
}
