/*
 * Measurement page whose worker polls the device while idle. Whenever a mode query shows a mode
 * other than Imeas, the page switches the device back to Imeas, and on disposal it sends a
 * mode-off command. The designer code sets only size and appearance.
 */
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.SignalsBoard.Classes;
using ServiceApplication.Devices.SignalsBoard.InternalControls.Info;
using ServiceApplication.Devices.SignalsBoard.Properties;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceApplication.Devices.SignalsBoard.InternalControls.Modes
{
    [ToolboxItem(false)]
    public class ControlIMeas : UserControl, ILibraryInterfacePart
    {
        TestSignalsBoard mLibObject;
        ThreadWorker mWorker;

        public ControlIMeas(TestSignalsBoard libObject)
        {
            InitializeComponent();
            Text = "Отображение тока";
            mLibObject = libObject;

            mWorker = new ThreadWorker();
            mWorker.IdleMethod = mWorkerIdle;
        }

        /// <summary>
        /// Stops the worker first, then waits up to 5000 ms for the driver lock to switch the
        /// device's mode off; if the lock is not obtained, no off command is sent.
        /// </summary>
        void BeforeDisposing()
        {
            mWorker.Dispose();
            if (mLibObject.Driver.Wait(5000, mLibObject.InstanceName)) {
                mLibObject.Driver.Exchange(new DriverUartModesRequestSetOff());
                mLibObject.Driver.Release();
            }
        }

        private void mWorkerIdle()
        {
            // Waits only 500 ms for the lock, so a busy driver just skips this poll.
            if (mLibObject.Driver.Wait(500, mLibObject.InstanceName)) {
                DriverUartModesAnswerGet answer = mLibObject.Driver.Exchange(new DriverUartModesRequestGet()) as DriverUartModesAnswerGet;
                // A failed answer sends nothing; only a confirmed different mode triggers
                // SetMode(true).
                if (answer && answer.Mode != FunctionMode.Imeas) {
                    mLibObject.Driver.Exchange(new DriverUartIMeasRequestSetMode(true));
                }
                mLibObject.Driver.Release();
            }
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

        /// <summary>
        /// BeforeDisposing runs whatever the disposing flag, so the mode-off exchange happens
        /// before the designer cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SuspendLayout();
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Значение";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Уставки";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle1.Format = "yyyy.MM.dd HH:mm:ss";
            dataGridViewCellStyle1.NullValue = null;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn3.HeaderText = "Время";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewCellStyle2.Format = "F8";
            dataGridViewCellStyle2.NullValue = null;
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn5.HeaderText = "Зафиксированные измерения";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewCellStyle3.Format = "N5";
            dataGridViewCellStyle3.NullValue = null;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn4.HeaderText = "Диапазон";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.HeaderText = "Уставки";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.Width = 104;
            // 
            // ControlIMeas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "ControlIMeas";
            this.Size = new System.Drawing.Size(657, 496);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
