/*
 * Keeps the board in voltage-measurement mode. Its ThreadWorker's idle method reads the current
 * function mode and, if it is anything other than Umeas, asks the board to switch to it. No
 * measurement is read back or displayed here. Disposing the control disposes the worker and sends
 * the mode-off request. Every driver exchange happens between a successful Wait and its Release.
 */
using ServiceApplication.Devices.SignalsBoard.Classes;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.SignalsBoard.InternalControls.Modes
{
    /// <summary>
    /// Hidden from the designer toolbox; instances are built in code.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ControlUMeas : System.Windows.Forms.UserControl, ILibraryInterfacePart
    {
        #region Поля
        /// <summary>
        /// Supplies the shared Driver and the InstanceName used when taking it.
        /// </summary>
        private TestSignalsBoard mLibObject;
        /// <summary>
        /// Runs mWorkerIdle as its idle method for the life of the control.
        /// </summary>
        private ThreadWorker mWorker;
        #endregion Поля

        #region Освобождение ресурсов

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The worker is disposed and the board switched off before the designer components are
            // disposed.
            BeforeDisposing();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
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
            this.dataGridViewTextBoxColumn3.HeaderText = "Время";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            dataGridViewCellStyle1.Format = "yyyy.MM.dd HH:mm:ss";
            dataGridViewCellStyle1.NullValue = null;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle1;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.HeaderText = "Зафиксированные измерения";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            dataGridViewCellStyle2.Format = "F8";
            dataGridViewCellStyle2.NullValue = null;
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle2;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "Диапазон";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            dataGridViewCellStyle3.Format = "N5";
            dataGridViewCellStyle3.NullValue = null;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle3;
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

        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;

        #endregion

        #region Работа с потоками

        /// <summary>
        /// Метод для выполнения в Idle-режиме
        /// </summary>
        private void mWorkerIdle()
        {
            // The short 500 wait keeps a check from blocking long. If the driver can't be taken in
            // time, this check is skipped and no request is sent.
            if (mLibObject.Driver.Wait(500, mLibObject.InstanceName))
            {
                DriverUartModesAnswerGet answer = mLibObject.Driver.Exchange(new DriverUartModesRequestGet()) as DriverUartModesAnswerGet;
                if (answer)
                {
                    // The result of the set-mode request is not checked. Each time the idle method
                    // runs, the mode is read again and the switch requested again if the mode is
                    // still not Umeas.
                    if (answer.Mode != FunctionMode.Umeas)
                        mLibObject.Driver.Exchange(new DriverUartUMeasRequestSetMode(true));
                }
                
                // Release sits outside the answer check, so the driver is freed even when no mode
                // answer arrives.
                mLibObject.Driver.Release();
            }
        }

        #endregion Работа с потоками

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="libObject"></param>
        public ControlUMeas(TestSignalsBoard libObject)
        {
            InitializeComponent();
            Text = "Отображение напряжения";
            mLibObject = libObject;
            mWorker = new ThreadWorker();
            mWorker.IdleMethod = new ThreadedMethod(mWorkerIdle);
        }

        #region Методы, перегруженные для обеспечения правильного хода программы
        /// <summary>
        /// Подготовка контрола после возврата из стэка глубже в библиотеку
        /// </summary>
        public void PrepareControlBackFromStack()
        {
        }

        /// <summary>
        /// Вызывается перед дизпозингом контрола
        /// </summary>
        private void BeforeDisposing()
        {
            // Unlike ControlIGen, no settings are saved here. Switch-off waits up to 5000, ten
            // times the polling wait, and nothing is sent if that wait expires.
            mWorker.Dispose();
            if (mLibObject.Driver.Wait(5000, mLibObject.InstanceName))
            {
                mLibObject.Driver.Exchange(new DriverUartModesRequestSetOff());
                mLibObject.Driver.Release();
            }
        }
        #endregion

        /// <summary>
        /// Открепляет контрол от интерфейса
        /// </summary>
        public void RevokeControlFromInterface()
        {
        }

        /// <summary>
        /// Инициализация контрола
        /// </summary>
        public void InitializeData()
        {
        }
    }
}
