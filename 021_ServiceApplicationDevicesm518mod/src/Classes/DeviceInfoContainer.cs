using System;
using System.ComponentModel;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.Classes {
    /// <summary>
    /// Раскрываемый в сетке свойств блок сведений о приборе. Выбор "Read..." в поле обновления
    /// просит владельца перечитать сведения (событие UpdateData).
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class DeviceInfoContainer {
        public event EventHandler UpdateData;

        [TypeConverter(typeof(ReadDataTypeConverter))]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("Обновить")]
        public string Update {
            get { return string.Empty; }
            set {
                if (value == "Read..." && UpdateData != null) {
                    UpdateData(this, EventArgs.Empty);
                }
            }
        }

        public override string ToString() {
            return "...";
        }
    }
}
