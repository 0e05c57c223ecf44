using System;

using ServiceApplication.Types;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Класс для хранения информации об устройстве HART
    /// </summary>
    public class HartInfo {
        public bool IsGet { get; private set; }
        public UInt64 ID { get; private set; }
        public int shortId { get; set; }
        public int Number { get; private set; }
        public byte ManufacturerCode { get; private set; }
        public byte DeviceType { get; private set; }
        public byte UniversalCommandsVersion { get; private set; }
        public byte SpecificCommandsVersion { get; private set; }
        public byte SoftwareVersion { get; private set; }
        public byte HardwareVersion { get; private set; }

        public bool SensorInfoGet { get; private set; }
        public HartUnits SensorUnits { get; private set; }
        public float SensorUrv { get; private set; }
        public float SensorLrv { get; private set; }
        public int SensorSerialNumber { get; private set; }
        public float SensorSpan { get; private set; }

        public bool RangeInfoGet { get; private set; }
        public HartUnits Units { get; private set; }
        public float Urv { get; private set; }
        public float Lrv { get; private set; }

        public bool TagInfoGet { get; private set; }
        public string Tag { get; private set; }
        public string Descriptor { get; private set; }
        public DateTime Date { get; private set; }

        public bool MessageInfoGet { get; private set; }
        public string Message { get; private set; }
                
        /// <summary>
        /// Конструктор
        /// </summary>
        public HartInfo() {
            // Each group has its own flag, set only by its Set method, so ToString prints only
            // groups actually received.
            this.IsGet = false;
            this.ID = 0;
            this.shortId = 0;
            this.Number = 0;
            this.ManufacturerCode = 0;
            this.DeviceType = 0;
            this.UniversalCommandsVersion = 0;
            this.SpecificCommandsVersion = 0;
            this.SoftwareVersion = 0;
            this.HardwareVersion = 0;

            this.SensorInfoGet = false;
            this.SensorUnits = HartUnits.Unknown;
            this.SensorUrv = 0.0f;
            this.SensorLrv = 0.0f;

            this.RangeInfoGet = false;
            this.Units = HartUnits.Unknown;
            this.Urv = 0.0f;
            this.Lrv = 0.0f;

            this.TagInfoGet = false;
            this.Tag = string.Empty;
            this.Descriptor = string.Empty;
            // MaxValue is the placeholder for a date not received; ToString prints it only when
            // TagInfoGet is set.
            this.Date = DateTime.MaxValue;

            this.MessageInfoGet = false;
            this.Message = string.Empty;
        }

        #region Методы
        /// <summary>
        /// Устанавливает информацию, возвращаемую командой 0
        /// </summary>
        /// <param name="ID">Уникальный ID устройства</param>
        /// <param name="shortID">Короткий адрес устройства</param>
        /// <param name="Number">Серийный номер устройства</param>
        /// <param name="ManufacturerCode">Код производителя устройства</param>
        /// <param name="DeviceType">Тип устройства</param>
        /// <param name="UniversalCommandsVersion">Версия устройства универальных команд</param>
        /// <param name="SpecificCommandsVersion">Версия устройства команд датчика</param>
        /// <param name="SoftwareVersion">Версия прошивки устройства</param>
        /// <param name="HardwareVersion">Версия аппаратной части устройства</param>
        public void SetIdInfo(UInt64 ID, int shortID, int Number, byte ManufacturerCode, byte DeviceType
            , byte UniversalCommandsVersion, byte SpecificCommandsVersion, byte SoftwareVersion, byte HardwareVersion) {
            // IsGet marks the identity block as received; ToString prints ID and manufacturer even
            // when it is false.
            this.IsGet = true;
            this.ID = ID;
            this.shortId = shortID;
            this.Number = Number;
            this.ManufacturerCode = ManufacturerCode;
            this.DeviceType = DeviceType;
            this.UniversalCommandsVersion = UniversalCommandsVersion;
            this.SpecificCommandsVersion = SpecificCommandsVersion;
            this.SoftwareVersion = SoftwareVersion;
            this.HardwareVersion = HardwareVersion;
        }

        /// <summary>
        /// Устанавливает информацию, возвращаемую командой 129
        /// </summary>
        /// <param name="Units">Единица измерения первичной переменной датчика</param>
        /// <param name="Urv">Верхняя граница первичной переменной датчика</param>
        /// <param name="Lrv">Нижняя граница первичной переменной датчика</param>
        /// <param name="SensorSerialNumber">Серийный номер датчика</param>
        /// <param name="SensorSpan">Минимальная ширина диапазона первичной переменной датчика</param>
        public void SetSensorInfo(HartUnits Units, float Urv, float Lrv, int SensorSerialNumber, float SensorSpan) {
            this.SensorInfoGet = true;
            // Sensor limits are kept apart from the output range set by SetRangeInfo; both may be
            // present at once.
            this.SensorUnits = Units;
            this.SensorUrv = Urv;
            this.SensorLrv = Lrv;
            this.SensorSerialNumber = SensorSerialNumber;
            this.SensorSpan = SensorSpan;
        }

        /// <summary>
        /// Устанавливает информацию, возвращаемую командой 12
        /// </summary>
        /// <param name="Units">Единица измерения диапазона выходного сигнала</param>
        /// <param name="Urv">Верхнее значение диапазона выходного сигнала</param>
        /// <param name="Lrv">Нижняя значение диапазона выходного сигнала</param>
        public void SetRangeInfo(HartUnits Units, float Urv, float Lrv) {
            // Calling again overwrites the previous range; the flag stays true.
            this.RangeInfoGet = true;
            this.Units = Units;
            this.Urv = Urv;
            this.Lrv = Lrv;
        }

        /// <summary>
        /// Устанавливает информацию, возвращаемую командой 13
        /// </summary>
        /// <param name="Tag">Тэг</param>
        /// <param name="Descriptor">Описание</param>
        /// <param name="Date">Дата</param>
        public void SetTagInfo(string Tag, string Descriptor, DateTime Date) {
            this.TagInfoGet = true;
            this.Tag = Tag;
            this.Descriptor = Descriptor;
            this.Date = Date;
        }

        /// <summary>
        /// Устанавливает информацию, возвращаемую командой 17
        /// </summary>
        /// <param name="Message">Сообщение</param>
        public void SetMessageInfo(string Message) {
            this.MessageInfoGet = true;
            this.Message = Message;
        }

        #endregion

        /// <summary>
        /// Преобразование класса в строку
        /// </summary>
        public new string ToString() {
            var ret = String.Empty;
            
            // ID is printed in hex without padding, for example 0x1A2B as "1A2B".
            ret += String.Format("ID датчика:\t{0:X}\r\nS/N датчика:\t{1}\r\n", this.ID, this.Number);

            // Name lookup is done from the stored codes even when identity was never received,
            // i.e. with codes 0 and 0.
            var mDef = new HartManufacturerInfo(this.ManufacturerCode, this.DeviceType);
            ret += String.Format("Производитель:\t{0}\r\nТип устройства:\t{1}\r\n", mDef.ManufacturerName, mDef.DeviceTypeName);

            if (this.RangeInfoGet)
                ret += String.Format("ВПИ диапазона:\t{0} {2}\r\nНПИ диапазона:\t{1} {2}\r\n", 
                    this.Urv, this.Lrv, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.Units));

            if (this.SensorInfoGet)
                ret += String.Format("S/N сенсора:\t{0}\r\nВПИ сенсора:\t{1} {4}\r\nНПИ сенсора:\t{2} {4}\r\nМин. диапазон:\t{3} {4}\r\n"
                    , this.SensorSerialNumber, this.SensorUrv, this.SensorLrv, this.SensorSpan
                    , GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.SensorUnits));

            if (this.TagInfoGet)
                ret += String.Format("Тэг:\t\t{0}\r\nОписание:\t{1}\r\nДата:\t\t{2:yyyy-MM-dd}\r\n", this.Tag, this.Descriptor, this.Date);
                        
            if (this.MessageInfoGet)
                ret += String.Format("Сообщение:\t{0}\r\n", this.Message);
                        
            return ret;
        }

    }

    /// <summary>
    /// Редактор параметра, содержащего уникальный ID HART-датчика
    /// </summary>
    public class HARTParametersEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Выбор и ввода нового значения параметра
        /// </summary>
        /// <param name="context">Контейнер массива параметров</param>
        /// <param name="provider">Сервис для получения данных о значениях параметров</param>
        /// <param name="value">Выбранное значение</param>
        /// <returns>Выбранное, либо, в случае отмены - исходное значение</returns>
        public override System.Object EditValue(
            System.ComponentModel.ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            // Если нет контекста или сервиса, в котором нужно брать данные для редактирования - выйти
            if (context == null || provider == null)
                return base.EditValue(context, provider, value);

            // try to get the editor service. 
            System.Windows.Forms.Design.IWindowsFormsEditorService svc =
                (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(
                    typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));

            // Если не удалось получить сервис - выйти
            if (svc == null)
                return base.EditValue(context, provider, value);

            // Исходное значение
            var initial = value as String;
            
            // Форма настройки
            using (var form = new FormHartDiscovery(initial))
            {
                // A null value skips the dialog and resets the property to an empty string.
                if (value != null)
                {
                    // Запуск формы
                    if (svc.ShowDialog(form) == System.Windows.Forms.DialogResult.OK)
                        if (form.mSelectedId.Length > 0)
                            value = form.mSelectedId;
                }
                else value = string.Empty;                
            }
            return base.EditValue(context, provider, value);
        }

        /// <summary>
        /// Тип редактора
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(
            System.ComponentModel.ITypeDescriptorContext context)
        {
            // If no context, then continue if possible
            if (context != null)
                return System.Drawing.Design.UITypeEditorEditStyle.Modal;
            
            return base.GetEditStyle(context);
        }

        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }

        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
        {
        }

    }

}
