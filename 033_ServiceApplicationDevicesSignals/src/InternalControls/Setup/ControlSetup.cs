using System;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.SignalsBoard.InternalControls.Setup
{
    /// <summary>
    /// Изменение настроек калибратора: заводской номер, код точности и дата калибровки платы.
    /// Каждое значение записывается своей кнопкой; записанное сразу попадает в BlockInfo.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ControlSetup : UserControl, ILibraryInterfacePart
    {
        private TestSignalsBoard mLibObject;

        public ControlSetup(TestSignalsBoard libObject)
        {
            InitializeComponent();
            Text = "Настройка";
            mLibObject = libObject;

            // NumericUpDown.Value throws when given a value above Maximum (int.MaxValue), so a
            // larger stored serial is capped for display. For example, 3000000000 is shown as
            // 2147483647.
            numSerial.Value = Math.Min(mLibObject.BlockInfo.SerialNumber, (uint)int.MaxValue);
            // DateTimePicker.Value throws for a value below MinDate, so a stored date at or below
            // MinDate leaves the picker at its default.
            if (mLibObject.BlockInfo.CalibrationDate > dtpCalibration.MinDate)
                dtpCalibration.Value = mLibObject.BlockInfo.CalibrationDate;

            // The driver is shared. The lock is held only for the single exchange, and its owner
            // is named by InstanceName. If the lock is not obtained within 5000 ms, numAccuracy
            // keeps its designer value.
            if (mLibObject.Driver.Wait(5000, mLibObject.InstanceName))
            {
                // "as" gives null if the reply is of another answer type. The code is shown only
                // when the answer converts to true.
                var answer = mLibObject.Driver.Exchange(new DriverUartInfoRequestGetAccuracyCode()) as DriverUartInfoAnswerGetAccuracyCode;
                if (answer)
                    numAccuracy.Value = answer.AccuracyCode;
                mLibObject.Driver.Release();
            }
        }

        /// <summary>
        /// Обмен одним запросом записи под захватом драйвера; результат показывается в строке
        /// состояния.
        /// </summary>
        private bool Write(DriverUartRequest request, string what)
        {
            DriverUartAnswer answer = null;
            if (mLibObject.Driver.Wait(5000, mLibObject.InstanceName))
            {
                answer = mLibObject.Driver.Exchange(request);
                mLibObject.Driver.Release();
            }
            // A null answer means the lock was not obtained or no reply came back. It is reported
            // as Timeout; otherwise the device status is shown.
            lResult.Text = answer
                ? string.Format("{0}: записано", what)
                : string.Format("{0}: не записано ({1})", what, answer == null ? CommandStatus.Timeout : answer.Status);
            // Callers copy a value into BlockInfo only when this is true, so BlockInfo never holds
            // a value the device rejected.
            return answer;
        }

        private void bSerial_Click(object sender, EventArgs e)
        {
            // Maximum is int.MaxValue and the default Minimum is 0, so the conversion cannot
            // overflow and the uint cast keeps the number unchanged.
            int serial = Convert.ToInt32(numSerial.Value);
            if (Write(new DriverUartInfoRequestSetSerialNumber(serial), "Заводской номер"))
                mLibObject.BlockInfo.SerialNumber = (uint)serial;
        }

        private void bAccuracy_Click(object sender, EventArgs e)
        {
            // Maximum 255 keeps the code within one byte. No copy is kept here; the device value
            // is read back only in the constructor.
            Write(new DriverUartInfoRequestSetAccuracyCode(Convert.ToInt32(numAccuracy.Value)), "Код точности");
        }

        private void bCalibration_Click(object sender, EventArgs e)
        {
            // The value is read once, so the date sent and the date stored in BlockInfo are always
            // the same.
            DateTime date = dtpCalibration.Value;
            if (Write(new DriverUartInfoRequestSetCalibrationDate(date), "Дата калибровки"))
                mLibObject.BlockInfo.CalibrationDate = date;
        }

        #region ILibraryInterfacePart Members

        public void PrepareControlBackFromStack()
        {
        }

        public void RevokeControlFromInterface()
        {
        }

        public void InitializeData()
        {
        }

        #endregion

        #region Component Designer generated code

        private GroupBox gbSetup;
        private Label lSerial;
        private NumericUpDown numSerial;
        private Button bSerial;
        private Label lAccuracy;
        private NumericUpDown numAccuracy;
        private Button bAccuracy;
        private Label lCalibration;
        private DateTimePicker dtpCalibration;
        private Button bCalibration;
        private Label lResult;

        private void InitializeComponent()
        {
            this.gbSetup = new System.Windows.Forms.GroupBox();
            this.lSerial = new System.Windows.Forms.Label();
            this.numSerial = new System.Windows.Forms.NumericUpDown();
            this.bSerial = new System.Windows.Forms.Button();
            this.lAccuracy = new System.Windows.Forms.Label();
            this.numAccuracy = new System.Windows.Forms.NumericUpDown();
            this.bAccuracy = new System.Windows.Forms.Button();
            this.lCalibration = new System.Windows.Forms.Label();
            this.dtpCalibration = new System.Windows.Forms.DateTimePicker();
            this.bCalibration = new System.Windows.Forms.Button();
            this.lResult = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numSerial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAccuracy)).BeginInit();
            this.gbSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSetup
            // 
            this.gbSetup.Controls.Add(this.lSerial);
            this.gbSetup.Controls.Add(this.numSerial);
            this.gbSetup.Controls.Add(this.bSerial);
            this.gbSetup.Controls.Add(this.lAccuracy);
            this.gbSetup.Controls.Add(this.numAccuracy);
            this.gbSetup.Controls.Add(this.bAccuracy);
            this.gbSetup.Controls.Add(this.lCalibration);
            this.gbSetup.Controls.Add(this.dtpCalibration);
            this.gbSetup.Controls.Add(this.bCalibration);
            this.gbSetup.Controls.Add(this.lResult);
            this.gbSetup.Location = new System.Drawing.Point(3, 3);
            this.gbSetup.Name = "gbSetup";
            this.gbSetup.Size = new System.Drawing.Size(460, 140);
            this.gbSetup.Text = "Настройка калибратора";
            // 
            // labels
            // 
            this.lSerial.AutoSize = true;
            this.lSerial.Location = new System.Drawing.Point(6, 24);
            this.lSerial.Text = "Заводской номер:";
            this.lAccuracy.AutoSize = true;
            this.lAccuracy.Location = new System.Drawing.Point(6, 53);
            this.lAccuracy.Text = "Код точности:";
            this.lCalibration.AutoSize = true;
            this.lCalibration.Location = new System.Drawing.Point(6, 82);
            this.lCalibration.Text = "Дата калибровки:";
            this.lResult.AutoSize = true;
            this.lResult.Location = new System.Drawing.Point(6, 112);
            this.lResult.Name = "lResult";
            this.lResult.Text = string.Empty;
            // 
            // values
            // 
            this.numSerial.Location = new System.Drawing.Point(130, 21);
            this.numSerial.Maximum = int.MaxValue;
            this.numSerial.Name = "numSerial";
            this.numSerial.Size = new System.Drawing.Size(200, 20);
            this.numAccuracy.Location = new System.Drawing.Point(130, 50);
            this.numAccuracy.Maximum = 255;
            this.numAccuracy.Name = "numAccuracy";
            this.numAccuracy.Size = new System.Drawing.Size(200, 20);
            this.dtpCalibration.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpCalibration.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpCalibration.Location = new System.Drawing.Point(130, 79);
            this.dtpCalibration.Name = "dtpCalibration";
            this.dtpCalibration.Size = new System.Drawing.Size(200, 20);
            // 
            // buttons
            // 
            this.bSerial.Location = new System.Drawing.Point(350, 19);
            this.bSerial.Name = "bSerial";
            this.bSerial.Size = new System.Drawing.Size(98, 23);
            this.bSerial.Text = "Записать";
            this.bSerial.Click += new System.EventHandler(this.bSerial_Click);
            this.bAccuracy.Location = new System.Drawing.Point(350, 48);
            this.bAccuracy.Name = "bAccuracy";
            this.bAccuracy.Size = new System.Drawing.Size(98, 23);
            this.bAccuracy.Text = "Записать";
            this.bAccuracy.Click += new System.EventHandler(this.bAccuracy_Click);
            this.bCalibration.Location = new System.Drawing.Point(350, 77);
            this.bCalibration.Name = "bCalibration";
            this.bCalibration.Size = new System.Drawing.Size(98, 23);
            this.bCalibration.Text = "Записать";
            this.bCalibration.Click += new System.EventHandler(this.bCalibration_Click);
            // 
            // ControlSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbSetup);
            this.Name = "ControlSetup";
            this.Size = new System.Drawing.Size(657, 496);
            ((System.ComponentModel.ISupportInitialize)(this.numSerial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAccuracy)).EndInit();
            this.gbSetup.ResumeLayout(false);
            this.gbSetup.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
