/*
 * Holds the identity, versions, text fields and range of one HART device as plain settable
 * properties, which the constructor starts from fixed defaults. Manufacturer code and name and
 * device type and its name are read-only. They come from a HartManufacturerInfo built once from
 * the two codes passed to the constructor. ToString renders address, long id, serial number and
 * range as multi-line text, and SummaryInfo returns that same text.
 */
using System;
using ServiceApplication.Hart;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.Hart
{
    public class HartDeviceInfo
    {
        /// <summary>
        /// Built only in the constructor and never replaced, so the four manufacturer properties
        /// stay fixed for the life of the object.
        /// </summary>
        private HartManufacturerInfo mInfo;

        public HartDeviceInfo(Int32 manufacturerCode, Int32 deviceTypeCode)
        {
            ShortAddress = 0;
            LongId = 0;
            mInfo = new HartManufacturerInfo(manufacturerCode, deviceTypeCode);
            PreamblesCount = 6;
            UniversalCommandsVersion = 0;
            SpecificCommandsVersion = 0;
            SoftwareVersion = 0;
            HardwareVersion = 0;
            Number = 0;
            Message = string.Empty;
            Tag = string.Empty;
            Descriptor = string.Empty;
            // Date takes the local clock time at construction, not a value read from the device.
            Date = DateTime.Now;
            SerialNumber = 0;
            Units = HartUnits.Unknown;

            // Urv, Lrv and Span are independent stored values, so changing Urv or Lrv later does
            // not update Span.
            Urv = 1.0f;
            Lrv = -1.0f;
            Span = 1.0f;
        }

        public Int32 ShortAddress
        {
            get;
            set;
        }

        public UInt64 LongId
        {
            get;
            set;
        }

        public Int32 ManufacturerCode
        {
            get
            {
                return mInfo.ManufacturerCode;
            }
        }

        public string ManufacturerName
        {
            get
            {
                return mInfo.ManufacturerName;
            }
        }

        public Int32 DeviceType
        {
            get
            {
                return mInfo.DeviceType;
            }
        }

        public string DeviceTypeName
        {
            get
            {
                return mInfo.DeviceTypeName;
            }
        }

        public Int32 PreamblesCount
        {
            get;
            set;
        }

        public Int32 UniversalCommandsVersion
        {
            get;
            set;
        }

        public Int32 SpecificCommandsVersion
        {
            get;
            set;
        }

        public Int32 SoftwareVersion
        {
            get;
            set;
        }

        public Int32 HardwareVersion
        {
            get;
            set;
        }

        public Int32 Number
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public string Tag
        {
            get;
            set;
        }

        public string Descriptor
        {
            get;
            set;
        }

        public DateTime Date
        {
            get;
            set;
        }

        public Int32 SerialNumber
        {
            get;
            set;
        }

        public HartUnits Units
        {
            get;
            set;
        }

        public float Urv
        {
            get;
            set;
        }

        public float Lrv
        {
            get;
            set;
        }

        public float Span
        {
            get;
            set;
        }

        /// <summary>
        /// Short address is padded to two decimal digits and LongId to ten uppercase hex digits, so
        /// address 3 with id 0x1A2B gives "[03 = 0000001A2B]". The range uses three decimals in the
        /// current culture, giving "-1.000...1.000" for the defaults, and is followed by the unit
        /// name from the enum converter.
        /// </summary>
        public override string ToString()
        {
            return
            string.Format("[{0:D2} = {1:X10}]\nS/N: {2}\nRange: {3:F3}...{4:F3} {5}",
                ShortAddress,
                LongId,
                SerialNumber,
                Lrv,
                Urv,
                GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(Units)
                );
        }

        public string SummaryInfo
        {
            get
            {
                return ToString();
            }
        }
    }
}
