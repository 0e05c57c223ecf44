using System;
using System.Collections.Generic;
using UsbHidLib;

namespace ServiceApplication.Devices.m520.Driver.Classes
{
    /// <summary>
    /// Описание подключенного калибратора: путь HID, идентификатор (серийная строка USB) и
    /// заводской номер, сообщённый самим прибором. Передаётся по значению (удалённый доступ).
    /// </summary>
    [Serializable]
    public class Selroren520Info
    {
        /// <summary>
        /// DeviceId comes from the USB serial string. DeviceSerialNumber is empty when the device
        /// could not be queried.
        /// </summary>
        public Selroren520Info(HidDeviceInfo hidInfo, string deviceSerialNumber)
        {
            HidInfo = hidInfo;
            DeviceId = hidInfo.SerialNumber;
            DeviceSerialNumber = deviceSerialNumber;
        }

        public HidDeviceInfo HidInfo { get; private set; }
        public string DeviceId { get; private set; }
        public string DeviceSerialNumber { get; private set; }
    }

    /// <summary>
    /// Перечень калибраторов, подключенных к этой машине.
    /// </summary>
    public class Selroren520List
    {
        public const string Model = "Selroren-520";

        public Selroren520List()
        {
            Devices = new Selroren520Info[0];
        }

        public Selroren520Info[] Devices { get; private set; }

        /// <summary>
        /// Опрос HID-устройств: отбираются изделия "Selroren-520", заводской номер читается из прибора.
        /// </summary>
        public void CollectData()
        {
            // A new array replaces Devices only at the end, so the previous list stays visible
            // until the poll finishes.
            var list = new List<Selroren520Info>();
            foreach (HidDeviceInfo hid in HidDeviceInfo.GetDevices())
            {
                if (hid.Product != Model)
                    continue;
                // The device is still listed when the port will not open or the answer fails. Only
                // its serial number stays empty.
                string serial = string.Empty;
                // Each device gets its own driver, which is disposed right after the serial number
                // is read.
                using (var driver = new Driver520(new LocalHidTransport()))
                {
                    if (driver.Open(hid.Path))
                    {
                        var answer = (Driver520InfoAnswerGetSerialNumber)driver.Exchange(new Driver520InfoRequestGetSerialNumber());
                        if (answer)
                            serial = answer.SerialNumber;
                        driver.Close();
                    }
                }
                list.Add(new Selroren520Info(hid, serial));
            }
            Devices = list.ToArray();
        }

        /// <summary>
        /// Returns the first match in enumeration order, or null when there are no devices or
        /// nothing matches.
        /// </summary>
        public Selroren520Info SelectOne(Func<Selroren520Info, bool> filter)
        {
            foreach (var info in Devices)
                if (filter(info))
                    return info;
            return null;
        }
    }
}
