/*
 * Holds the devices under check and the helper device managers of one check session, and pushes
 * the session settings from CheckConfiguration into each device. A caller fills CheckingDeviceList
 * and sets CheckConfiguration and the manager properties. It then calls
 * SetCheckingDeivesXmlCheckData to write names, conditions and fixed examination results into each
 * device's CheckData, and SetCheckingDevicesCheckStateData to build a CheckStateData and assign it
 * to each device. The Wait and Release methods forward to that CheckStateData, so they work only
 * after SetCheckingDevicesCheckStateData has run. Signal ids and secondary titles are read from
 * the first device in the list.
 */
using System;
using System.Collections.Generic;
using ServiceApplication.Types;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Check.Common;

namespace ServiceApplication.PneumaticOutputCheck.Data
{
    public class CheckSchemaBase
    {
        #region Поля

        /// <summary>
        /// Created empty in the constructor and exposed by reference through CheckingDeviceList, so
        /// callers fill it by adding to the returned list.
        /// </summary>
        private List<ICheckingDevice> mCheckingDeviceList;
        /// <summary>
        /// Cache for InputSignalGuid: starts as Guid.Empty and keeps the last value read while the
        /// device list is empty.
        /// </summary>
        private Guid mInputSignalGuid;
        /// <summary>
        /// Cache for OutputSignalGuid with the same rule as mInputSignalGuid.
        /// </summary>
        private Guid mOutputSignalGuid;
        /// <summary>
        /// Filled lazily from the first checking device unless a value was set through
        /// SecondaryDeviceTitles.
        /// </summary>
        private SecondaryDeviceTitlesSource mSecondaryDeviceTitles;
        #endregion

        #region Служебные методы

        /// <summary>
        /// Builds "InstanceName Description" for a device and, when isSeparatorAdd is true and the
        /// text is not empty, prefixes ", ". Example: InstanceName "A", Description "B" gives ", A
        /// B", or "A B" with isSeparatorAdd false. A null control gives an empty string and no
        /// separator.
        /// </summary>
        private String GetDescription(ILibraryControl libraryControl, bool isSeparatorAdd = true)
        {
            String value = String.Empty;
            if (libraryControl != null)
            {
                value = libraryControl.InstanceName + " " + libraryControl.PluginInfo.Description;
            }
            if (isSeparatorAdd && !String.IsNullOrEmpty(value))
            {
                value = ", " + value;
            }
            return value;
        }

        /// <summary>
        /// Copies the session settings from CheckConfiguration into a new CheckStateData, together
        /// with the device objects behind the managers. CheckConfiguration, InputSignalController,
        /// InputSignalMeasurer and AmbientConditionsMeasurer are dereferenced without checks and
        /// must be set. OutputSignalMeasurer, ContactTester and Switcher may be null, and their
        /// slots are then left unset.
        /// </summary>
        private CheckStateData CreateCheckStateData()
        {
            CheckStateData checkStateData = new CheckStateData();
            checkStateData.CheckerNameId = CheckConfiguration.CheckerNameId;
            checkStateData.CheckerNameValue = CheckConfiguration.CheckerName;
            checkStateData.CheckerJobId = CheckConfiguration.CheckerJobId;
            checkStateData.CheckerJobValue = CheckConfiguration.CheckerJob;
            checkStateData.DirectorNameId = CheckConfiguration.DirectorNameId;
            checkStateData.DirectorNameValue = CheckConfiguration.DirectorName;
            checkStateData.DirectorJobId = CheckConfiguration.DirectorJobId;
            checkStateData.DirectorJobValue = CheckConfiguration.DirectorJob;
            checkStateData.CheckSiteId = CheckConfiguration.CheckSiteId;
            checkStateData.CheckSiteValue = CheckConfiguration.CheckSite;

            checkStateData.Temperature = CheckConfiguration.Temperature;
            checkStateData.AtmosphericPressure = CheckConfiguration.AtmosphericPressure;
            checkStateData.Humidity = CheckConfiguration.Humidity;

            checkStateData.MediumId = CheckConfiguration.WorkingMediumId;
            checkStateData.MediumValue = CheckConfiguration.WorkingMedium;

            checkStateData.CheckMethod = CheckConfiguration.VariationComputingMethodType;
            checkStateData.CheckDate = CheckConfiguration.CheckDate;
            checkStateData.UseGammaK = CheckConfiguration.IsUseGammaK;
            checkStateData.ReadyDelay = CheckConfiguration.ReadyDelay;

            checkStateData.Autocheck = CheckConfiguration.IsAutoCheck;

            
            checkStateData.InputSignalController = InputSignalController.Device;
            checkStateData.InputSignalMeasurer = InputSignalMeasurer.Device;
            if (OutputSignalMeasurer != null)
            {
                checkStateData.OutputSignalMeasurer = OutputSignalMeasurer.Device;
            }
            checkStateData.AmbientConditionsMeasurer = AmbientConditionsMeasurer.Device;
            if (ContactTester != null)
            {
                checkStateData.ContactTester = ContactTester.Device;
            }
            if (Switcher != null)
            {
                checkStateData.Switcher = Switcher.Device;
            }

            return checkStateData;
        }
        #endregion

        #region Свойства

        /// <summary>
        /// Set only by SetCheckingDevicesCheckStateData; until then it is null and every Wait and
        /// Release method below fails on it.
        /// </summary>
        protected CheckStateData CheckStateData
        {
            get;
            private set;
        }

        protected LibCheck LibObject
        {
            get;
            private set;
        }

        #endregion

        #region Открытые свойства. Свойства объекта

        /// <summary>
        /// Настройки конфигурации сеанса поверки
        /// </summary>
        public CheckConfiguration CheckConfiguration
        {
            get;
            set;
        }

        /// <summary>
        /// Клиент входного сигнала
        /// </summary>
        public SlaveDeviceControllerDecoratorManager InputSignalController
        {
            get;
            set;
        }
        
        /// <summary>
        /// Клиент считывающего устройства входного сигнала
        /// </summary>
        public SlaveDeviceManager<IDeviceMeasuring> InputSignalMeasurer
        {
            get;
            set;
        }

        /// <summary>
        /// Клиент считывающего устройства выходного сигнала
        /// </summary>
        public SlaveDeviceManager<IDeviceMeasuring> OutputSignalMeasurer
        {
            get;
            set;
        }

        /// <summary>
        /// Клиент считывающего устройства климатических условий
        /// </summary>
        public SlaveDeviceManager<IDeviceMeasuring> AmbientConditionsMeasurer
        {
            get;
            set;
        }

        /// <summary>
        /// Клиент контактора
        /// </summary>
        public SlaveDeviceManager<IContactTester> ContactTester
        {
            get;
            set;
        }

        /// <summary>
        /// Клиент релейного устройства
        /// </summary>
        public SlaveDeviceManager<ISwitch> Switcher
        {
            get;
            set;
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Builds a new array on each read with the input controller, both signal measurers, the
        /// ambient measurer and the contact tester, in that order. An entry is null when its
        /// property is unset.
        /// </summary>
        public IDisposable[] SlaveDeviceManagers
        {
            get
            {
                return new List<IDisposable>()
                {
                    InputSignalController,
                    InputSignalMeasurer,
                    OutputSignalMeasurer,
                    AmbientConditionsMeasurer,
                    ContactTester
                }.ToArray();
            }
        }

        public List<ICheckingDevice> CheckingDeviceList
        {
            get { return mCheckingDeviceList; }
        }

        /// <summary>
        /// Reads the first entry of SupportedSignals from the first device, which has to be an
        /// IDeviceMeasuring with at least one supported signal. With an empty list it returns the
        /// cached value, which is Guid.Empty unless an earlier read stored one.
        /// </summary>
        public Guid InputSignalGuid
        {
            get 
            {
                if (CheckingDeviceList.Count > 0)
                {
                    mInputSignalGuid = (CheckingDeviceList[0] as IDeviceMeasuring).SupportedSignals[0];
                }                

                return mInputSignalGuid; 
            }
        }

        /// <summary>
        /// Takes the signal id that the first device returns from GetElectricParameters and
        /// discards the two LoadPoint values. With an empty list it returns the cached value.
        /// </summary>
        public Guid OutputSignalGuid
        {
            get
            {
                if (CheckingDeviceList.Count > 0)
                {
                    Guid guid;
                    LoadPoint a0;
                    LoadPoint a1;
                    CheckingDeviceList[0].GetElectricParameters(out guid, out a0, out a1);
                    mOutputSignalGuid = guid;
                }
                return mOutputSignalGuid;
            }
        }

        /// <summary>
        /// The first read without an assigned value needs a non-empty device list, because it
        /// indexes element 0. Assigning null makes the next read reload from the first device.
        /// </summary>
        public SecondaryDeviceTitlesSource SecondaryDeviceTitles
        {
            get
            {
                if (mSecondaryDeviceTitles == null)
                {
                    mSecondaryDeviceTitles = CheckingDeviceList[0].SecondaryDevicesTitles;
                }
                return mSecondaryDeviceTitles;
            }
            set { mSecondaryDeviceTitles = value; }
        }
        #endregion

        #region Конструктор

        /// <summary>
        /// Both signal ids start as Guid.Empty and the device list starts empty, so the guid
        /// properties return Guid.Empty until devices are added.
        /// </summary>
        public CheckSchemaBase(LibCheck libObject)
        {
            LibObject = libObject;

            mInputSignalGuid = Guid.Empty;
            mOutputSignalGuid = Guid.Empty;

            mCheckingDeviceList = new List<ICheckingDevice>();
        }
        #endregion

        #region Открытые методы

        /// <summary>
        /// Writes checker and director names and ids under "/data/checkerInfo/..." keys, the
        /// ambient and method conditions, and the helper device names into each device's CheckData.
        /// CheckConfiguration, InputSignalController and InputSignalMeasurer must be set.
        /// </summary>
        public void SetCheckingDeivesXmlCheckData()
        {
            foreach (ICheckingDevice device in mCheckingDeviceList)
            {
                device.CheckData.SetGuid("/data/checkerInfo/checkerNameId", CheckConfiguration.CheckerNameId);
                device.CheckData.SetString("/data/checkerInfo/checkerNameValue", CheckConfiguration.CheckerName);
                device.CheckData.SetGuid("/data/checkerInfo/checkerJobId", CheckConfiguration.CheckerJobId);
                device.CheckData.SetString("/data/checkerInfo/checkerJobValue", CheckConfiguration.CheckerJob);
                device.CheckData.SetGuid("/data/checkerInfo/directorNameId", CheckConfiguration.DirectorNameId);
                device.CheckData.SetString("/data/checkerInfo/directorNameValue", CheckConfiguration.DirectorName);
                device.CheckData.SetGuid("/data/checkerInfo/directorJobId", CheckConfiguration.DirectorJobId);
                device.CheckData.SetString("/data/checkerInfo/directorJobValue", CheckConfiguration.DirectorJob);
                device.CheckData.ConditionInfo.AtmosphericPressure = CheckConfiguration.AtmosphericPressure;
                device.CheckData.ConditionInfo.CheckMethod = CheckConfiguration.VariationComputingMethodType;
                device.CheckData.ConditionInfo.CheckSiteId = CheckConfiguration.CheckSiteId;
                device.CheckData.ConditionInfo.CheckSite = CheckConfiguration.CheckSite;
                device.CheckData.ConditionInfo.Humidity = CheckConfiguration.Humidity;
                device.CheckData.ConditionInfo.MediumId = CheckConfiguration.WorkingMediumId;
                device.CheckData.ConditionInfo.Medium = CheckConfiguration.WorkingMedium;
                device.CheckData.ConditionInfo.Temperature = CheckConfiguration.Temperature;
                device.CheckData.ConditionInfo.TemperatureNormal = CheckConfiguration.TemperatureNormal;
                device.CheckData.ConditionInfo.UseGammaK = CheckConfiguration.IsUseGammaK;

                // Each name is written without the ", " separator, and an unset optional manager
                // gives an empty string. The switcher has no name field here and appears only in
                // DevicesShortList.
                device.CheckData.SecondaryDevices.PressureControllerName = GetDescription(InputSignalController.Device, false);
                device.CheckData.SecondaryDevices.PressureMeasurerName = GetDescription(InputSignalMeasurer.Device, false);
                device.CheckData.SecondaryDevices.ElectricMeasurerName = OutputSignalMeasurer != null ? GetDescription(OutputSignalMeasurer.Device, false) : string.Empty;
                device.CheckData.SecondaryDevices.ContactTesterName = ContactTester != null ? GetDescription(ContactTester.Device as ILibraryControl, false) : string.Empty;
                device.CheckData.SecondaryDevices.DevicesShortList = GetDeviceShortList();

                // The four examination items are always stored with Guid.Empty ids and the fixed
                // text "соответствует", whatever the device's state.
                device.CheckData.ExaminationInfo.HermeticalId = Guid.Empty;
                device.CheckData.ExaminationInfo.OperabilityId = Guid.Empty;
                device.CheckData.ExaminationInfo.RevisionId = Guid.Empty;
                device.CheckData.ExaminationInfo.ZeroId = Guid.Empty;
                device.CheckData.ExaminationInfo.HermeticalValue = "соответствует";
                device.CheckData.ExaminationInfo.OperabilityValue = "соответствует";
                device.CheckData.ExaminationInfo.RevisionValue = "соответствует";
                device.CheckData.ExaminationInfo.ZeroValue = "соответствует";
            }
        }

        /// <summary>
        /// Builds one CheckStateData from the current configuration and assigns it to each device
        /// in the list. Call it after the configuration and the managers are set, and before any
        /// Wait or Release call.
        /// </summary>
        public void SetCheckingDevicesCheckStateData()
        {
            CheckStateData = CreateCheckStateData();

            foreach (ICheckingDevice device in mCheckingDeviceList)
            {
                device.CheckStateData = CheckStateData;
            }
        }

        /// <summary>
        /// Joins the helper device descriptions in a fixed order: controller, input measurer,
        /// output measurer, contact tester, switcher. Only the controller entry has no leading
        /// separator. Example: controller "C Ctl" and measurer "M Meas" with the other managers
        /// unset give "C Ctl, M Meas". If the controller's description is empty, the result starts
        /// with ", ".
        /// </summary>
        public String GetDeviceShortList()
        {
            String str0 = GetDescription(InputSignalController.Device, false);
            String str1 = GetDescription(InputSignalMeasurer.Device);
            String str2 = OutputSignalMeasurer != null ? GetDescription(OutputSignalMeasurer.Device) : String.Empty;
            String str3 = ContactTester != null ? GetDescription(ContactTester.Device as ILibraryControl) : String.Empty;
            String str4 = Switcher != null ? GetDescription(Switcher.Device as ILibraryControl) : String.Empty;
            return str0 + str1 + str2 + str3 + str4;
        }

        /// <summary>
        /// Forwards to CheckStateData with the runtime type name of this object as the second
        /// argument. The bool result and its meaning come from CheckStateData.
        /// </summary>
        public bool WaitSwitch(int millisecondsTimeout)
        {
            return CheckStateData.WaitSwitch(millisecondsTimeout, GetType().Name);
        }

        public int ReleaseSwitch()
        {
            return CheckStateData.ReleaseSwitch();
        }

        public bool WaitController(int millisecondsTimeout)
        {
            return CheckStateData.WaitController(millisecondsTimeout, GetType().Name);
        }

        public int ReleaseController()
        {
            return CheckStateData.ReleaseController();
        }

        /// <summary>
        /// The input signal measurer maps to the pressure measurer lock of CheckStateData.
        /// </summary>
        public bool WaitInputSignalMeasurer(int millisecondsTimeout)
        {
            return CheckStateData.WaitPressureMeasurer(millisecondsTimeout, GetType().Name);
        }

        public int ReleaseInputSignalMeasurer()
        {
            return CheckStateData.ReleasePressureMeasurer();
        }

        /// <summary>
        /// The output signal measurer maps to the electric measurer lock of CheckStateData.
        /// </summary>
        public bool WaitOutputSignalMeasurer(int millisecondsTimeout)
        {
            return CheckStateData.WaitElectricMeasurer(millisecondsTimeout, GetType().Name);
        }

        public int ReleaseOutputSignalMeasurer()
        {
            return CheckStateData.ReleaseElectricMeasurer();
        }

        public bool WaitContacts(int millisecondsTimeout)
        {
            return CheckStateData.WaitContacts(millisecondsTimeout, GetType().Name);
        }

        public int ReleaseContacts()
        {
            return CheckStateData.ReleaseContacts();
        }
        #endregion
    }
}
