using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Names of the manufacturer and the device type from the codes of command 0. The project
    /// holds no table of registered codes, so the names show the codes themselves.
    /// </summary>
    public class HartManufacturerInfo {
        public HartManufacturerInfo(int manufacturerCode, int deviceType) {
            ManufacturerCode = manufacturerCode;
            DeviceType = deviceType;
        }
        public int ManufacturerCode { get; private set; }
        public int DeviceType { get; private set; }
        public string ManufacturerName {
            get { return string.Format("Код производителя {0} (0x{0:X2})", ManufacturerCode); }
        }
        public string DeviceTypeName {
            get { return string.Format("Код типа {0} (0x{0:X2})", DeviceType); }
        }
    }
}
