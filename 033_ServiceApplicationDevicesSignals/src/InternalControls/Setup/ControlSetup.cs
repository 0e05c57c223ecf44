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

            numSerial.Value = Math.Min(mLibObject.BlockInfo.SerialNumber, (uint)int.MaxValue);
            if (mLibObject.BlockInfo.CalibrationDate > dtpCalibration.MinDate)
                dtpCalibration.Value = mLibObject.BlockInfo.CalibrationDate;

            if (mLibObject.Driver.Wait(5000, mLibObject.InstanceName))
            {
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
            lResult.Text = answer
                ? string.Format("{0}: записано", what)
                : string.Format("{0}: не записано ({1})", what, answer == null ? CommandStatus.Timeout : answer.Status);
            return answer;
        }

        private void bSerial_Click(object sender, EventArgs e)
        {
            int serial = Convert.ToInt32(numSerial.Value);
            if (Write(new DriverUartInfoRequestSetSerialNumber(serial), "Заводской номер"))
                mLibObject.BlockInfo.SerialNumber = (uint)serial;
        }

        private void bAccuracy_Click(object sender, EventArgs e)
        {
            Write(new DriverUartInfoRequestSetAccuracyCode(Convert.ToInt32(numAccuracy.Value)), "Код точности");
        }

        private void bCalibration_Click(object sender, EventArgs e)
        {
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
        private TableLayoutPanel tlpSetup;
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
            this.tlpSetup = new System.Windows.Forms.TableLayoutPanel();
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
            this.tlpSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSetup
            // 
            this.gbSetup.Controls.Add(this.tlpSetup);
            this.gbSetup.Location = new System.Drawing.Point(3, 3);
            this.gbSetup.Name = "gbSetup";
            this.gbSetup.Size = new System.Drawing.Size(460, 150);
            this.gbSetup.Text = "Настройка калибратора";
            // 
            // tlpSetup
            // 
            this.tlpSetup.ColumnCount = 3;
            this.tlpSetup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSetup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSetup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSetup.Controls.Add(this.lSerial, 0, 0);
            this.tlpSetup.Controls.Add(this.numSerial, 1, 0);
            this.tlpSetup.Controls.Add(this.bSerial, 2, 0);
            this.tlpSetup.Controls.Add(this.lAccuracy, 0, 1);
            this.tlpSetup.Controls.Add(this.numAccuracy, 1, 1);
            this.tlpSetup.Controls.Add(this.bAccuracy, 2, 1);
            this.tlpSetup.Controls.Add(this.lCalibration, 0, 2);
            this.tlpSetup.Controls.Add(this.dtpCalibration, 1, 2);
            this.tlpSetup.Controls.Add(this.bCalibration, 2, 2);
            this.tlpSetup.Controls.Add(this.lResult, 0, 3);
            this.tlpSetup.SetColumnSpan(this.lResult, 3);
            this.tlpSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSetup.Name = "tlpSetup";
            this.tlpSetup.RowCount = 4;
            // 
            // labels
            // 
            this.lSerial.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lSerial.AutoSize = true;
            this.lSerial.Text = "Заводской номер:";
            this.lAccuracy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lAccuracy.AutoSize = true;
            this.lAccuracy.Text = "Код точности:";
            this.lCalibration.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lCalibration.AutoSize = true;
            this.lCalibration.Text = "Дата калибровки:";
            this.lResult.AutoSize = true;
            this.lResult.Name = "lResult";
            this.lResult.Text = string.Empty;
            // 
            // values
            // 
            this.numSerial.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numSerial.Maximum = int.MaxValue;
            this.numSerial.Name = "numSerial";
            this.numAccuracy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numAccuracy.Maximum = 255;
            this.numAccuracy.Name = "numAccuracy";
            this.dtpCalibration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtpCalibration.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpCalibration.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpCalibration.Name = "dtpCalibration";
            // 
            // buttons
            // 
            this.bSerial.Name = "bSerial";
            this.bSerial.Size = new System.Drawing.Size(98, 23);
            this.bSerial.Text = "Записать";
            this.bSerial.Click += new System.EventHandler(this.bSerial_Click);
            this.bAccuracy.Name = "bAccuracy";
            this.bAccuracy.Size = new System.Drawing.Size(98, 23);
            this.bAccuracy.Text = "Записать";
            this.bAccuracy.Click += new System.EventHandler(this.bAccuracy_Click);
            this.bCalibration.Name = "bCalibration";
            this.bCalibration.Size = new System.Drawing.Size(98, 23);
            this.bCalibration.Text = "Записать";
            this.bCalibration.Click += new System.EventHandler(this.bCalibration_Click);
            // 
            // ControlSetup
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbSetup);
            this.Name = "ControlSetup";
            this.Size = new System.Drawing.Size(657, 496);
            ((System.ComponentModel.ISupportInitialize)(this.numSerial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAccuracy)).EndInit();
            this.tlpSetup.ResumeLayout(false);
            this.tlpSetup.PerformLayout();
            this.gbSetup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
