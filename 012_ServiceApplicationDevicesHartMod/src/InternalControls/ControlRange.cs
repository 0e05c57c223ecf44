/*
 * A WinForms panel for viewing and editing a HART device's primary range (upper and lower values)
 * and its units through a shared HartExchanger. The constructor fills the unit list. It reads the
 * range from the device only if DeviceInfo marks it as not yet read, then copies DeviceInfo into
 * the fields through RefreshFields. All four buttons and links share one OnClick handler that
 * branches on the sender. Writes go through SetRange or SetUnits; when an answer comes back, the
 * fields are reloaded from DeviceInfo and the answer goes to a status control placed over the
 * group box. GetDescriptor exposes the panel as a menu mode whose control type is ControlRange.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Devices.HartModem;
using ServiceApplication.Devices.HartModem.InternalControls.Menu;
using ServiceApplication.Hart;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.HartModem.InternalControls
{
    ///<summary>
    /// ”правление и просмотр диапазона и единиц измерени€
    ///</summary>
    public class ControlRange : UserControl
    {
        /// <summary>
        /// IContainer
        /// </summary>
        private IContainer components;

        private LinkLabel llResetRange;
        private LinkLabel llApplySensorRange;
        private NumericUpDown numLrv;
        private NumericUpDown numUrv;
        private Button bSetRange;
        private Label lRangeUnits;
        private Label lRangeUrv;
        private Label lRangeLrv;
        private ComboBox cbRangeUnits;
        private GroupBox gbRange;
        private Button bSetUnits;
        
        /// <summary>
        /// Every field refresh reads from this exchanger's DeviceInfo, so the values shown are
        /// whatever DeviceInfo holds after each exchanger call.
        /// </summary>
        private HartExchanger mExchanger; // инстанс дл€ коммуникации с датчиком
        /// <summary>
        /// One status control is shared by both write buttons and is created in the constructor.
        /// </summary>
        private ControlStatus mStatusControl; // контрол дл€ отображени€ статуса ответа на запрос

        /// <summary>
        /// «очистка используемых ресурсов.
        /// </summary>
        /// <param name="disposing">на true - управл€емые ресурсы удал€ютс€;
        /// на false - только неуправл€емые?</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ¬нутренние элементы
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.llResetRange = new System.Windows.Forms.LinkLabel();
            this.llApplySensorRange = new System.Windows.Forms.LinkLabel();
            this.numLrv = new System.Windows.Forms.NumericUpDown();
            this.numUrv = new System.Windows.Forms.NumericUpDown();
            this.bSetRange = new System.Windows.Forms.Button();
            this.lRangeUnits = new System.Windows.Forms.Label();
            this.lRangeUrv = new System.Windows.Forms.Label();
            this.lRangeLrv = new System.Windows.Forms.Label();
            this.cbRangeUnits = new System.Windows.Forms.ComboBox();
            this.gbRange = new System.Windows.Forms.GroupBox();
            this.bSetUnits = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numLrv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUrv)).BeginInit();
            this.gbRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // llResetRange
            // 
            this.llResetRange.AutoSize = true;
            this.llResetRange.Location = new System.Drawing.Point(10, 125);
            this.llResetRange.Name = "llResetRange";
            this.llResetRange.Size = new System.Drawing.Size(115, 13);
            this.llResetRange.TabIndex = 22;
            this.llResetRange.TabStop = true;
            this.llResetRange.Text = "Сбросить параметры";
            this.llResetRange.Click += new System.EventHandler(this.OnClick);
            // 
            // llApplySensorRange
            // 
            this.llApplySensorRange.AutoSize = true;
            this.llApplySensorRange.Location = new System.Drawing.Point(10, 107);
            this.llApplySensorRange.Name = "llApplySensorRange";
            this.llApplySensorRange.Size = new System.Drawing.Size(227, 13);
            this.llApplySensorRange.TabIndex = 21;
            this.llApplySensorRange.TabStop = true;
            this.llApplySensorRange.Text = "Установить параметры из данных сенсора";
            this.llApplySensorRange.Click += new System.EventHandler(this.OnClick);
            // 
            // numLrv
            // 
            this.numLrv.DecimalPlaces = 3;
            this.numLrv.Location = new System.Drawing.Point(68, 48);
            this.numLrv.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numLrv.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.numLrv.Name = "numLrv";
            this.numLrv.Size = new System.Drawing.Size(136, 20);
            this.numLrv.TabIndex = 20;
            // 
            // numUrv
            // 
            this.numUrv.DecimalPlaces = 3;
            this.numUrv.Location = new System.Drawing.Point(68, 22);
            this.numUrv.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numUrv.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.numUrv.Name = "numUrv";
            this.numUrv.Size = new System.Drawing.Size(136, 20);
            this.numUrv.TabIndex = 19;
            this.numUrv.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // bSetRange
            // 
            this.bSetRange.Location = new System.Drawing.Point(221, 45);
            this.bSetRange.Name = "bSetRange";
            this.bSetRange.Size = new System.Drawing.Size(117, 23);
            this.bSetRange.TabIndex = 18;
            this.bSetRange.Text = "Изменить диапазон";
            this.bSetRange.UseVisualStyleBackColor = true;
            this.bSetRange.Click += new System.EventHandler(this.OnClick);
            // 
            // lRangeUnits
            // 
            this.lRangeUnits.AutoSize = true;
            this.lRangeUnits.Location = new System.Drawing.Point(10, 77);
            this.lRangeUnits.Name = "lRangeUnits";
            this.lRangeUnits.Size = new System.Drawing.Size(52, 13);
            this.lRangeUnits.TabIndex = 17;
            this.lRangeUnits.Text = "Единицы";
            // 
            // lRangeUrv
            // 
            this.lRangeUrv.AutoSize = true;
            this.lRangeUrv.Location = new System.Drawing.Point(10, 24);
            this.lRangeUrv.Name = "lRangeUrv";
            this.lRangeUrv.Size = new System.Drawing.Size(30, 13);
            this.lRangeUrv.TabIndex = 16;
            this.lRangeUrv.Text = "ВПИ";
            // 
            // lRangeLrv
            // 
            this.lRangeLrv.AutoSize = true;
            this.lRangeLrv.Location = new System.Drawing.Point(10, 50);
            this.lRangeLrv.Name = "lRangeLrv";
            this.lRangeLrv.Size = new System.Drawing.Size(31, 13);
            this.lRangeLrv.TabIndex = 15;
            this.lRangeLrv.Text = "НПИ";
            // 
            // cbRangeUnits
            // 
            this.cbRangeUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRangeUnits.FormattingEnabled = true;
            this.cbRangeUnits.Location = new System.Drawing.Point(68, 74);
            this.cbRangeUnits.Name = "cbRangeUnits";
            this.cbRangeUnits.Size = new System.Drawing.Size(136, 21);
            this.cbRangeUnits.TabIndex = 23;
            // 
            // gbRange
            // 
            this.gbRange.Controls.Add(this.bSetUnits);
            this.gbRange.Controls.Add(this.bSetRange);
            this.gbRange.Controls.Add(this.cbRangeUnits);
            this.gbRange.Controls.Add(this.lRangeLrv);
            this.gbRange.Controls.Add(this.llResetRange);
            this.gbRange.Controls.Add(this.lRangeUrv);
            this.gbRange.Controls.Add(this.llApplySensorRange);
            this.gbRange.Controls.Add(this.lRangeUnits);
            this.gbRange.Controls.Add(this.numLrv);
            this.gbRange.Controls.Add(this.numUrv);
            this.gbRange.Location = new System.Drawing.Point(65, 65);
            this.gbRange.Name = "gbRange";
            this.gbRange.Size = new System.Drawing.Size(358, 155);
            this.gbRange.TabIndex = 24;
            this.gbRange.TabStop = false;
            this.gbRange.Text = "Изменение диапазона";
            // 
            // bSetUnits
            // 
            this.bSetUnits.Location = new System.Drawing.Point(221, 74);
            this.bSetUnits.Name = "bSetUnits";
            this.bSetUnits.Size = new System.Drawing.Size(117, 23);
            this.bSetUnits.TabIndex = 24;
            this.bSetUnits.Text = "Изменить единицы";
            this.bSetUnits.UseVisualStyleBackColor = true;
            this.bSetUnits.Click += new System.EventHandler(this.OnClick);
            // 
            // ControlRange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbRange);
            this.Name = "ControlRange";
            this.Size = new System.Drawing.Size(493, 355);
            ((System.ComponentModel.ISupportInitialize)(this.numLrv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUrv)).EndInit();
            this.gbRange.ResumeLayout(false);
            this.gbRange.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion Ќабор полей ввода/вывода
        
        #region —обственно методы
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="exchanger">инстанс для коммуникации с датчиком</param>
        public ControlRange(HartExchanger exchanger)
        {
            // This must run first, because the following lines use gbRange and cbRangeUnits, which
            // it creates.
            InitializeComponent();
            this.mExchanger = exchanger; // запоминаем ибо нечего
            mStatusControl = new ControlStatus(); // декларируем общий для всех статус
            // The status control is sized and placed relative to gbRange, so gbRange must already
            // be laid out by InitializeComponent.
            mStatusControl.SetTopAndWidth(gbRange); // растимлем его по отношению к GroupBox'у
            this.Controls.Add(mStatusControl); // добавл€ем статус-контрол к основному
            // заполн€ем выпадающий список единиц измерени€ первичной переменной
            cbRangeUnits.Items.Clear();
            // The list holds the pressure units from the converter, followed by three extra
            // HartUnits values appended without checking whether GetUnits already returned them.
            var units = UnitsConvertor.GetUnits(Variable.PressureId);
            foreach (var unit in units)
            {
                cbRangeUnits.Items.Add(unit);
            }
            cbRangeUnits.Items.Add(HartUnits.pascals);
            cbRangeUnits.Items.Add(HartUnits.inches_of_mercury_per_0_degrees_C);
            cbRangeUnits.Items.Add(HartUnits.millimeters_of_water_per_68_degress_F);
            // из датчика забираем значени€, которые могли поменьютьс€ до нашего присутстви€
            if (!mExchanger.DeviceInfo.RangeInfoGet)
            {
                // The device is queried only when the range has not been read yet; otherwise the
                // cached DeviceInfo values are shown.
                mExchanger.RefreshRange();
            }
            RefreshFields();
        }

        /// <summary>
        /// ќбновл€ем данные на контроле в соответствии с данными из датчика
        /// </summary>
        private void RefreshFields()
        {
            // The list items are HartUnits values, so the match is made by equality with the unit
            // stored in DeviceInfo.
            cbRangeUnits.SelectedItem = mExchanger.DeviceInfo.Units;
            // NumericUpDown.Value throws when a value falls outside the designer limits of
            // -1000000 to 1000000, and the float-to-decimal cast throws for NaN or infinity.
            numUrv.Value = (decimal) mExchanger.DeviceInfo.Urv;
            numLrv.Value = (decimal) mExchanger.DeviceInfo.Lrv;
        }

        /// <summary>
        /// ќбработчик событи€ “ычка на любую из ссылок в панели
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClick(object sender, EventArgs e)
        {
            // [a_125] - Ќастрйока диапазона
            if (sender == bSetRange)
            {
                // If no unit is selected, the click does nothing and no status message is shown.
                if (cbRangeUnits.SelectedItem != null)
                {
                    // сами записываем
                    var answer = mExchanger.SetRange((HartUnits) cbRangeUnits.SelectedItem,
                        (float) (numUrv.Value),
                        (float) (numLrv.Value));

                    // A null answer is treated as no reply: the message goes to the global
                    // Statuses with code 0, and the edited values stay in the fields.
                    if (answer != null)
                    {
                        // читаем полученные значени€ из датчика
                        RefreshFields();
                        // информим пользовател€ об удачной/неудачной записи в конкретное поле в датчике
                        mStatusControl.SetStatusMessages(answer);
                    }
                    else
                    {
                        //---Status
                        Statuses.Instance.Show(0, "Нет ответа от датчика");
                    }
                }
                // Returning here keeps the later sender checks from being evaluated.
                return;
            }
            // [a_126] - Ќастрйока единиц измерени€ первичной переменной
            if (sender == bSetUnits)
            {
                if (cbRangeUnits.SelectedItem != null)
                {
                    // Only the unit is sent; the refresh that follows replaces any unsaved edits
                    // in the numeric fields with the values from DeviceInfo.
                    var answer = mExchanger.SetUnits((HartUnits) cbRangeUnits.SelectedItem);
                    if (answer != null)
                    {
                        RefreshFields();
                        mStatusControl.SetStatusMessages(answer);
                    }
                    else
                    {
                        //---Status
                        Statuses.Instance.Show(0, "Нет ответа от датчика");
                    }
                }
                return;
            }
            // «апрос диапазона выбранной переменной датчика
            if (sender == llResetRange)
            {
                // если по каким-то причинам не считали, то повторим ибо без разницы
                if (!mExchanger.DeviceInfo.RangeInfoGet)
                {
                    // The device is re-read only if the range flag is false; otherwise the cached
                    // values are restored, which discards unsaved edits.
                    mExchanger.RefreshRange();
                }
                RefreshFields();
                return;
            }
            // «апрос диапазона квантованной в рабочий диапазон величины уровн€
            if (sender == llApplySensorRange)
            {
                // если по каким-то причинам не считали, то повторим ибо без разницы
                if (!mExchanger.DeviceInfo.SensorInfoGet)
                {
                    // The sensor limits are fetched once and then taken from DeviceInfo.
                    mExchanger.RefreshSensorRange();
                }
                // ѕо заднему фону участвуют только эти компоненты
                cbRangeUnits.SelectedItem = mExchanger.DeviceInfo.SensorUnits;
                // This only fills the fields; nothing reaches the device until the range button is
                // pressed, and the same Value limits apply.
                numUrv.Value = (decimal)mExchanger.DeviceInfo.SensorUrv;
                numLrv.Value = (decimal)mExchanger.DeviceInfo.SensorLrv;
            }
        }
        #endregion —обственно методы

        #region –еализаци€ OperationalMode
        /// <summary>
        /// Дескриптор класса.
        /// </summary>
        /// <returns>дескриптор</returns>
        public static ModeDescriptor GetDescriptor()
        {
            // No bitmap is given; the control type lets the menu build this panel when the item is
            // chosen.
            ModeDescriptor d = new ModeDescriptor("Настройка диапазона и единиц измерения", 
                "Просмотр и настройка диапазона и единиц измерения первичной величины датчика", 
                null, typeof(ControlRange));
            return d;
        }
        #endregion –еализаци€ OperationalMode
    }
}
