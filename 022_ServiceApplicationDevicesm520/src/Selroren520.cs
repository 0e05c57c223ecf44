/*
 * Represents one device in the service application. It finds the device by its saved id, opens its
 * HID path through the driver, unlocks it with stored access codes and reads identity, checksum
 * and module data into BlockInfo. The constructor wires the driver, the failure logger, the
 * measuring part and the saved options. InitializeInformation sends its requests over the port
 * that Connect opens, and it closes that port again on failure. Variable and measuring calls are
 * forwarded to MeasuringPart, HART frames are wrapped in driver send-command requests, and
 * DeviceId and DescriptionFormat are kept in the shared SavedContainer<Options>, which Dispose
 * saves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Classes.Options;
using ServiceApplication.Devices.m520.Classes.Remote;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.Driver.Classes;
using ServiceApplication.Hart;
using ServiceApplication.Types;
using Options = ServiceApplication.Devices.m520.Classes.Options.Options;

namespace ServiceApplication.Devices.m520
{
    /// <summary>
    /// The entries are plain strings naming properties, so renaming a property such as DeviceId,
    /// DescriptionFormat or ModuleLocation does not update this list.
    /// </summary>
    [PropertyVisibleList(new[] {"InstanceName", "DeviceId", "*DeviceSetupInfo", "*DeviceRowset", "DescriptionFormat", 
            "*SerialNumber", 
            "*PressureController", "*PressureMeasurer", 
            "*CurrentController", "*CurrentMeasurer", 
            "*VoltageController", "*VoltageMeasurer", 
            "*TemperatureController", "*TemperatureMeasurer",
            "*Mode", "*PressureGainsP", "*PressureGainT",
            "ModuleLocation"
        }
    )]
    [TypeConverter(typeof(PropertyFilterConverter))]
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    public class Selroren520 : DeviceBase, IDeviceMeasuring, IDeviceCommon, ILibraryControl, IDeviceVariabled, IHartCommunicator
    {

        // This is the id that OpenPort compares against each enumerated device; the DeviceId
        // setter mirrors it into the saved options.
        private string mDeviceId;
        private string mDescriptionFormat;
        // A new Guid per instance keys this device's progress messages in Statuses; Dispose
        // removes that entry.
        private Guid mStatusId;
        // The concrete driver is held here, while the rest of the class reaches it through the
        // IDriver520 Driver property.
        private RemoteDriver520 mDriver;

        public MeasuringDevicePart MeasuringPart { get; private set; }

        // Any exception during construction is logged and swallowed, so the instance is still
        // returned, but every field assigned after the failing step keeps its default value.
        public Selroren520(IHostWindow hostWindow) : base (hostWindow)
        {
            try
            {
                mPluginInfo = new PluginInfo();

                mStatusId = Guid.NewGuid();

                // The logger must exist before its FailureLog handler is attached to the driver's
                // ExchangeFailed event below.
                Loggger = new FailuresLogger(this);

                MeasuringPart = new MeasuringDevicePart(this);

                BlockInfo = new CollectedBlockInfo();
                Vars = new Variables();

                // Starts with the id that the DeviceId setter last stored, so a new instance looks
                // for the same device.
                mDeviceId = SavedContainer<Options>.Instance.Connection.DeviceId;

                mDriver = new RemoteDriver520();
                Driver.OnConnectionLost += mDriverUart_OnConnectionLost;
                Driver.ExchangeFailed += Loggger.FailureLog;

                mExtendedProperties = false;
                mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
                // When no format is saved, the plugin name is inserted now, and the doubled braces
                // survive string.Format as literal placeholders {0} to {3}; for example, a name N
                // gives "N № {0} Погр. по давл. {1}, {2}...{3}".
                if (string.IsNullOrEmpty(mDescriptionFormat))
                    mDescriptionFormat = string.Format("{0} № {{0}} Погр. по давл. {{1}}, {{2}}...{{3}}", mPluginInfo.Name);
                // Screenshot and Variables are combined as flags; other abilities are not set.
                mDeviceAbilities = DeviceAbilities.Screenshot | DeviceAbilities.Variables;
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        private void mDriverUart_OnConnectionLost(object sender, EventArgs e)
        {
        }

        #region Параметры

        [LocalDisplayName(typeof(Properties.Resources), "DeviceId")]
        [Editor(typeof(ExternalControls.DeviceIdSelector.DevicePathTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string DeviceId
        {
            get { return mDeviceId; }
            // Changing the id does not reopen the port; the new id only takes effect at the next
            // OpenPort, and it reaches disk with the SavedContainer<Options>.Save call in Dispose.
            set
            {
                mDeviceId = value;
                SavedContainer<Options>.Instance.Connection.DeviceId = mDeviceId;
            }
        }

        public Variables Vars { get; private set; }

        [LocalDescription(typeof(Properties.Resources), "DescDescriptionFormat")]
        [LocalDisplayName(typeof(Properties.Resources), "DescriptionFormat")]
        public string DescriptionFormat
        {
            get { return mDescriptionFormat; }
            // The new value is assigned first and then a description is trial-built. If anything
            // throws, the previous value is restored and the error is shown, so only a value that
            // passed the trial is written to the saved options.
            set
            {
                var format = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;
                    var message = MeasuringPart.GetDescription();
                    MessageBox.Show(mHostWindow.Win, message, "Принят новый формат описания", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception ex)
                {
                    mDescriptionFormat = format;
                    MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "ModuleLocation")]
        public MeasuringDevicePart.PressureModuleLocation ModuleLocation
        {
            // Nothing is stored here; both the getter and the setter pass straight through to
            // MeasuringPart.
            get { return MeasuringPart.ModuleLocation; }
            set { MeasuringPart.ModuleLocation = value; }
        }
        #endregion

        #region Драйверы

        public IDriver520 Driver { get { return mDriver; } }

        public CollectedBlockInfo BlockInfo { get; private set; }

        public Guid StatusId
        {
            get { return mStatusId; }
        }

        #endregion

        #region Store / Restore

                public string GetShortDescription()
                {
                    string desc = "";
                    return desc;
                }

        #endregion

        #region Реализация интерфейса IDeviceCommon

        public void SetDamping(int value)
        {
        }

        #endregion

        public FailuresLogger Loggger { get; private set; }

        // Order is base cleanup, then closing the port, then saving the options that the DeviceId
        // and DescriptionFormat setters updated, and last removing this instance's status entry.
        public override void Dispose()
        {
            base.Dispose();

            Disconnect();

            SavedContainer<Options>.Save();

            Statuses.Instance.Remove(mStatusId);
        }

        #region Подключение и отключение

        // The port is opened only if it is closed, and the codes are checked only after a
        // successful open; if the port is already open, only the codes are re-checked. Because
        // CheckCodes returns Success whenever it completes, the result in practice shows whether
        // the port opened.
        public override ExchangeResult Connect()
        {
            var ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            if (!Driver.IsOpen)
            {
                ret = OpenPort();
                if (ret)
                    ret = CheckCodes();
            }
            else
                ret = CheckCodes();
            return ret;
        }

        // Enumerates the present devices, selects the one whose DeviceId equals this instance's id
        // and opens its HID path. A missing id shows an error box, while an Open that fails
        // returns Failed without any message.
        ExchangeResult OpenPort()
        {
            var ret = ExchangeResult.With(ExchangeResult.Codes.Failed);

            var list = new Selroren520List();
            list.CollectData();
            var info = list.SelectOne(i => i.DeviceId == DeviceId);

            if (info != null)
            {
                if (Driver.Open(info.HidInfo.Path))
                {
                    ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                }
            }
            else
            {
                ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
                MessageBox.Show(mHostWindow.Win, string.Format("Калибратор с идентификатором #{0} не обнаружен в системе.", mDeviceId), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return ret;
        }

        // Each stored code is tried in turn and the first code that gives an access level above
        // Guest is kept.
        ExchangeResult CheckCodes()
        {
            var ret = ExchangeResult.With(ExchangeResult.Codes.Failed);

            var serials = new SerialNumbersList(mHostWindow);
            serials.Load();
            // The codes are the ones stored for this plugin's Guid, tried in the order the list
            // returns them.
            var codes = serials.GetKeys(mPluginInfo.Guid);

            var level = AccessLevel.Guest;
            var password = string.Empty;
            var success = false;
            do
            {
                foreach (var code in codes)
                {
                    ulong control;
                    // Dashes are removed and the remainder is parsed as a 64-bit hex value, so
                    // "0123-4567-89AB-CDEF" becomes 0x0123456789ABCDEF; a code that does not parse
                    // is skipped without any exchange.
                    if (ulong.TryParse(code.Replace("-", ""), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out control))
                    {
                        var reqUnlock = new Driver520InfoRequestUnlock(control);
                        var ansUnlock = (Driver520InfoAnswerUnlock)Driver.Exchange(reqUnlock);
                        // An answer counts only if its status is Success and its level is above
                        // Guest. The break leaves only the foreach, and success then ends the do
                        // loop.
                        if (ansUnlock.Status == CommandStatus.Success && ansUnlock.Level != AccessLevel.Guest)
                        {
                            success = true;
                            ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                            level = ansUnlock.Level;
                            password = code;
                            break;
                        }
                    }
                }
                // When no code unlocks the device, the method still returns Success and records
                // Guest access with the placeholder "---", so the outer loop runs only once.
                if (level == AccessLevel.Guest)
                {
                    success = true;
                    ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                    password = "---";
                    break;
                }
            } while (!success);
            // Access and Password are written on both outcomes, so after Connect they hold either
            // the unlocking code and its level or Guest and "---".
            BlockInfo.Access = level;
            BlockInfo.Password = password;

            return ret;
        }

        // Tries a single code that the user entered. An accepted code is also added to the stored
        // list under this plugin, together with BlockInfo.SerialNumber, and the list is saved so
        // that later CheckCodes calls try it. SerialNumber is filled by InitializeInformation, so
        // calling this earlier stores whatever that field holds.
        internal ExchangeResult CheckCode(string value)
        {
            var ret = ExchangeResult.With(ExchangeResult.Codes.Failed);

            var serials = new SerialNumbersList(mHostWindow);
            serials.Load();
            serials.GetKeys(mPluginInfo.Guid);

            var level = AccessLevel.Guest;
            var password = string.Empty;
            ulong control;
            // A value that does not parse as hex after the dashes are removed is treated like a
            // rejected code: the result is Failed and no exchange is made.
            if (
                ulong.TryParse(value.Replace("-", ""), System.Globalization.NumberStyles.HexNumber,
                               System.Globalization.CultureInfo.InvariantCulture, out control))
            {
                var reqUnlock = new Driver520InfoRequestUnlock(control);
                var ansUnlock = (Driver520InfoAnswerUnlock)Driver.Exchange(reqUnlock);
                if (ansUnlock.Status == CommandStatus.Success && ansUnlock.Level != AccessLevel.Guest)
                {
                    ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                    level = ansUnlock.Level;
                    password = value;
                    serials.AddSerial(PluginInfo.Guid, PluginInfo.Name, value, string.Format("{0}", BlockInfo.SerialNumber));
                    serials.Save();
                }
            }
            BlockInfo.Access = level;
            // A rejected code resets the access to Guest and clears the password.
            BlockInfo.Password = password;

            return ret;
        }

        // This method always returns Success, even when the port was already closed.
        public override ExchangeResult Disconnect()
        {
            var ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            if (Driver.IsOpen)
            {
                Driver.Close();
                ret = ExchangeResult.With(ExchangeResult.Codes.Success);
            }
            else
                ret = ExchangeResult.With(ExchangeResult.Codes.Success);
            return ret;
        }

        // Reflects only whether the driver port is open, not whether unlocking or
        // InitializeInformation succeeded.
        public override bool IsConnected
        {
            get { return Driver.IsOpen; }
        }

        #endregion

        protected override Control DataOperationControlCreate()
        {
            return new Control();
        }

        // Sends the requests in a fixed order and fills BlockInfo. The flag good starts true, and
        // once a required step fails, all later requests are skipped. Chip id, model check,
        // checksum, software version and serial number are required. Programming date, calibration
        // date, accuracy code, alternates, update date and modules are optional, and a failed
        // answer leaves their fields unchanged.
        public override bool InitializeInformation()
        {
            var good = true;

            // The progress values passed are 0 at Show and then 1 through 9, so the count of 10
            // itself is never reached; inserting a step means checking these increments.
            var steps = 10;
            var step = 0;
            Statuses.Instance.Show(step++, steps, string.Format("{0}: Чтение информации о приборе", mInstanceName), mStatusId);
            // The as cast yields null if the driver returns another answer type, and each answer
            // is then tested through its conversion to bool.
            var answerGetChipIdExchange = (Driver.Exchange(new Driver520InfoRequestGetChipId()) as Driver520InfoAnswerGetChipId);
            if (answerGetChipIdExchange)
            {
                BlockInfo.ChipId = answerGetChipIdExchange.Id;
            }
            else
            {
                good = false;
            }

            if (good)
            {
                var answerGetModel = (Driver.Exchange(new Driver520InfoRequestGetModel()) as Driver520InfoAnswerGetModel);
                // A reply from a different model stops the sequence just as a failed exchange
                // does.
                if (answerGetModel)
                    good = answerGetModel.IsSelroren520;
                else
                    good = false;
            }
            Statuses.Instance.SetProgress(step++, steps, mStatusId);

            Statuses.Instance.SetProgress(step++, steps, mStatusId);
            if (good)
            {
                var answerGetProgrammingDate = (Driver.Exchange(new Driver520InfoRequestGetProgrammingDate()) as Driver520InfoAnswerGetProgrammingDate);
                if (answerGetProgrammingDate)
                {
                    BlockInfo.ProgrammingDate = answerGetProgrammingDate.ProgrammingDate;
                }
            }
            
            if (good)
            {
                // Optional step: the reply's UpdateDate becomes BlockInfo.CalibrationDate.
                var answerGetCalibrationDate = (Driver.Exchange(new Driver520InfoRequestGetCalibrationDate()) as Driver520InfoAnswerGetCalibrationDate);
                if (answerGetCalibrationDate)
                {
                    BlockInfo.CalibrationDate = answerGetCalibrationDate.UpdateDate;
                }
            }
            Statuses.Instance.SetProgress(step++, steps, mStatusId);

            if (good)
            {
                var answer = (Driver.Exchange(new Driver520InfoRequestGetChecksum()) as Driver520InfoAnswerGetChecksum);
                if (answer)
                {
                    BlockInfo.ChecksumCalculated = answer.ChecksumCalculated;
                    BlockInfo.ChecksumWritten = answer.ChecksumWritten;
                }
                else
                    good = false;

            }
            Statuses.Instance.SetProgress(step++, steps, mStatusId);
            if (good)
            {
                var answerGetSoftwareVersion = (Driver.Exchange(new Driver520InfoRequestGetSoftwareVersion()) as Driver520InfoAnswerGetSoftwareVersion);
                if (answerGetSoftwareVersion)
                {
                    BlockInfo.SoftwareVersion = answerGetSoftwareVersion.Version;
                }
                else
                    good = false;
            }

            Statuses.Instance.SetProgress(step++, steps, mStatusId);
            if (good)
            {
                var answerGetSerialNumber = (Driver.Exchange(new Driver520InfoRequestGetSerialNumber()) as Driver520InfoAnswerGetSerialNumber);
                if (answerGetSerialNumber)
                {
                    BlockInfo.SerialNumber = answerGetSerialNumber.SerialNumber;
                }
                else
                    good = false;
            }

            Statuses.Instance.SetProgress(step++, steps, mStatusId);
            if (good)
            {
                var answerGetAccuracyCode = (Driver.Exchange(new Driver520InfoRequestGetAccuracyCode()) as Driver520InfoAnswerGetAccuracyCode);
                if (answerGetAccuracyCode)
                {
                    BlockInfo.AccuracyCode = answerGetAccuracyCode.AccuracyCode;
                }
            }

            Statuses.Instance.SetProgress(step++, steps, mStatusId);
            if (good)
            {
                var answerGetAlternates = (Driver.Exchange(new Driver520InfoRequestGetAlternates()) as Driver520InfoAnswerGetAlternates);
                if (answerGetAlternates)
                {
                    BlockInfo.Modifications = answerGetAlternates.Alternates;
                }
            }

            Statuses.Instance.SetProgress(step++, steps, mStatusId);
            if (good)
            {
                // Optional step: the same calibration date request is sent again, and its
                // UpdateDate is stored in BlockInfo.UpdateDate.
                var answerGetCalibrationDate = (Driver.Exchange(new Driver520InfoRequestGetCalibrationDate()) as Driver520InfoAnswerGetCalibrationDate);
                if (answerGetCalibrationDate)
                {
                    BlockInfo.UpdateDate = answerGetCalibrationDate.UpdateDate;
                }
            }

            Statuses.Instance.SetProgress(step++, steps, mStatusId);
            if (good)
            {
                // Modules is reset to an empty array before the count is read, so a failed count
                // leaves no modules from an earlier read.
                var list = new List<CollectedModuleInfo>();
                BlockInfo.Modules = list.ToArray();
                var answerGetCount = (Driver.Exchange(new Driver520ModulesRequestGetCount()) as Driver520ModulesAnswerGetCount);
                if (answerGetCount) 
                {
                    // Indexes run from 0 to Count minus 1, and an index whose info answer fails is
                    // skipped, so a count of 3 with index 1 failing yields two modules.
                    for (var index = 0; index < answerGetCount.Count; index++)
                    {
                        var answerGetInfo = (Driver.Exchange(new Driver520ModulesRequestGetInfo(index)) as Driver520ModulesAnswerGetInfo);
                        if (answerGetInfo)
                        {
                            var info = new CollectedModuleInfo();
                            // The five ranges are kept in answer order, Range0 first.
                            info.Ranges = new[] {answerGetInfo.Range0, answerGetInfo.Range1, answerGetInfo.Range2, answerGetInfo.Range3, answerGetInfo.Range4};
                            info.BasicInfo = answerGetInfo.BasicInfo;
                            info.CustomInfo = answerGetInfo.CustomInfo;
                            info.Crc = answerGetInfo.Crc;
                            list.Add(info);
                        }
                    }
                    BlockInfo.Modules = list.ToArray();
                }
            }

            if (good)
            {
                Statuses.Instance.SetMessage("Чтение информации завершено", mStatusId);
            }
            else
            {
                // On failure the port is closed through Disconnect, so a new Connect is needed
                // before further exchanges.
                Disconnect();
                Statuses.Instance.SetMessage("Чтение информации не удалось", mStatusId);
            }
            return good;
        }

        #region Реализация методов интерфейса ILibraryControl

        protected override Control MainControlCreate()
        {
            return new InternalControls.DevicesListMenu(this);
        }

        #endregion

        #region Реализация интерфейса IDeviceVariabled
        // A new array is built on each call, listing the three ids that GetVariable maps.
        public Guid[] SupportedSignals
        {
            get
            {
                return new[]
                       {
                           Variable.PressureId, Variable.CurrentId, Variable.VoltageId
                       };
            }
        }

        // Pressure maps to Pmeas, current to Imeas and voltage to Umeas; any other id returns
        // null.
        public Variable GetVariable(Guid varId)
        {
            if (varId == Variable.PressureId)
            {
                return Vars.Pmeas;
            }
            if (varId == Variable.CurrentId)
            {
                return Vars.Imeas;
            }
            if (varId == Variable.VoltageId)
            {
                return Vars.Umeas;
            }
            return null;
        }

        // This method and the following interface members only forward to the MeasuringPart that
        // the constructor created with this device.
        public bool GetValue(Guid varId)
        {
            return MeasuringPart.GetValue(varId);
        }

        public bool SetZero(Guid varId)
        {
            return MeasuringPart.SetZero(varId);
        }

        public bool GetLastValue()
        {
            return MeasuringPart.GetLastValue();
        }

        public bool SetUnits(HartUnits units)
        {
            return MeasuringPart.SetUnits(units);
        }

       public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
       {
            return MeasuringPart.SetRange(varId, urv, lrv);
       }

        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            return MeasuringPart.GetAccuracy(varId, out accuracy, descriptions);
        }
        #endregion

        #region Реализация интерфейса IDeviceMeasuring
        // The DescriptionFormat setter uses this same call as its trial when a new format is set.
        public string GetDescription()
        {
            return MeasuringPart.GetDescription();
        }

        #endregion

        #region Реализация интерфейса IHartCommunicator
        // The HART frame is wrapped in a driver send-command request, and the HART request parses
        // the returned packet over its full length. When the driver answer fails, a
        // default-constructed HartAnswerBase is returned rather than null, so callers must test
        // that answer.
        public HartAnswerBase HartExchange(HartRequestBase request)
        {
            var ret = new HartAnswerBase();
            var answer = (Driver.Exchange(new Driver520HartRequestSendCommand(request.Frame)) as Driver520HartAnswerSendCommand);
            if (answer)
            {
                ret = request.GetAnswer(answer.Packet, answer.Packet.Length);
            }
            return ret;
        }

        public Control GetHartDiscoveryControl()
        {
            return new ControlHartDiscovery(this);
        }

        // Sends a HART unique-id request for longID through the same wrapper. It returns true only
        // if the port is open, the driver answer succeeds and the packet parses as a
        // HartAnswerGetUniqueId that converts to true; this method itself stores nothing from the
        // reply.
        public bool HartConnect(ulong longID)
        {
            if (IsConnected)
            {
                var hart = new HartRequestGetUniqueId(longID);
                var answerExchange = (Driver.Exchange(new Driver520HartRequestSendCommand(hart.Frame)) as Driver520HartAnswerSendCommand);
                if (answerExchange)
                {
                    var answer = hart.GetAnswer(answerExchange.Packet, answerExchange.Packet.Length) as HartAnswerGetUniqueId;
                    if (answer)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

    }
}
