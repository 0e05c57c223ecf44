/*
 * Drives the board's current generator and shows the current it reports. Changing numValue queues
 * a set-value request on a background ThreadWorker. The worker's idle method reads the generated
 * current back and shows it in labelValue, rounded to the number of decimals chosen in numDigits.
 * Every exchange with mLibObject.Driver happens between a successful Wait and its Release. The
 * decimals setting is loaded from and saved to the shared Options container, and disposing the
 * control switches the board's mode off.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Devices.SignalsBoard.Classes;
using ServiceApplication.Devices.SignalsBoard.Classes.Options;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using Options = ServiceApplication.Devices.SignalsBoard.Classes.Options.Options;

namespace ServiceApplication.Devices.SignalsBoard.InternalControls.Modes
{
    /// <summary>
    /// Hides the control from the designer toolbox; it is built in code with its plugin object.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ControlIGen : UserControl, ILibraryInterfacePart
    {
        #region Поля
        /// <summary>
        /// Supplies the shared Driver and the InstanceName passed to Driver.Wait.
        /// </summary>
        private TestSignalsBoard mLibObject;
        /// <summary>
        /// Runs mWorkerIdle as its idle method and carries out the set-value jobs that
        /// OnValueChange queues.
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
            // Settings are saved and the board switched off before the designer components are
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
            this.groupBoxMonitoringSettings = new System.Windows.Forms.GroupBox();
            this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
            this.numDigits = new System.Windows.Forms.NumericUpDown();
            this.numValue = new System.Windows.Forms.NumericUpDown();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelValue = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            this.groupBoxMonitoringSettings.SuspendLayout();
            this.tlpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDigits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValue)).BeginInit();
            this.SuspendLayout();
            // 
            // label5
            // 
            label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(3, 32);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(150, 13);
            label5.TabIndex = 0;
            label5.Text = "Устанавливаемое значение";
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(76, 13);
            label1.TabIndex = 0;
            label1.Text = "Разрядность:";
            // 
            // groupBoxMonitoringSettings
            // 
            this.groupBoxMonitoringSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxMonitoringSettings.Controls.Add(this.tlpSettings);
            this.groupBoxMonitoringSettings.Location = new System.Drawing.Point(3, 3);
            this.groupBoxMonitoringSettings.Name = "groupBoxMonitoringSettings";
            this.groupBoxMonitoringSettings.Size = new System.Drawing.Size(286, 490);
            this.groupBoxMonitoringSettings.TabIndex = 16;
            this.groupBoxMonitoringSettings.TabStop = false;
            this.groupBoxMonitoringSettings.Text = "Настройка";
            // 
            // tlpSettings
            // 
            this.tlpSettings.ColumnCount = 2;
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettings.Controls.Add(this.numDigits, 1, 0);
            this.tlpSettings.Controls.Add(label5, 0, 1);
            this.tlpSettings.Controls.Add(label1, 0, 0);
            this.tlpSettings.Controls.Add(this.numValue, 1, 1);
            this.tlpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSettings.Location = new System.Drawing.Point(3, 16);
            this.tlpSettings.Name = "tlpSettings";
            this.tlpSettings.RowCount = 3;
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tlpSettings.Size = new System.Drawing.Size(280, 471);
            this.tlpSettings.TabIndex = 17;
            // 
            // numDigits
            // 
            this.numDigits.Location = new System.Drawing.Point(182, 3);
            this.numDigits.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numDigits.Name = "numDigits";
            this.numDigits.Size = new System.Drawing.Size(95, 20);
            this.numDigits.TabIndex = 14;
            this.numDigits.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            // 
            // numValue
            // 
            this.numValue.DecimalPlaces = 5;
            this.numValue.Location = new System.Drawing.Point(182, 29);
            this.numValue.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.numValue.Name = "numValue";
            this.numValue.Size = new System.Drawing.Size(95, 20);
            this.numValue.TabIndex = 14;
            this.numValue.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numValue.ValueChanged += new System.EventHandler(this.OnValueChange);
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
            // labelValue
            // 
            this.labelValue.AutoSize = true;
            this.labelValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelValue.Location = new System.Drawing.Point(295, 22);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(38, 24);
            this.labelValue.TabIndex = 15;
            this.labelValue.Text = "0.0";
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.HeaderText = "Уставки";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.Width = 104;
            // 
            // ControlIGen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBoxMonitoringSettings);
            this.Controls.Add(this.labelValue);
            this.Name = "ControlIGen";
            this.Size = new System.Drawing.Size(657, 496);
            this.groupBoxMonitoringSettings.ResumeLayout(false);
            this.tlpSettings.ResumeLayout(false);
            this.tlpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDigits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxMonitoringSettings;
        private System.Windows.Forms.NumericUpDown numValue;
        private System.Windows.Forms.NumericUpDown numDigits;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.Label labelValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.TableLayoutPanel tlpSettings;

        #endregion

        #region Работа с потоками

        /// <summary>
        /// Метод для выполнения в Idle-режиме
        /// </summary>
        private void mWorkerIdle()
        {
            // ok stays false when the driver can't be taken within 500 or no answer comes back. In
            // that case the label keeps its last text.
            bool ok = false;
            double value = 0.0;
            HartUnits units = HartUnits.milliamperes;

            //Получаем значение
            if (mLibObject.Driver.Wait(500, mLibObject.InstanceName))
            {
                DriverUartIGenAnswerGetCurrent answer = mLibObject.Driver
                    .Exchange(new DriverUartIGenRequestGetCurrent()) as DriverUartIGenAnswerGetCurrent;
                if (answer)
                {
                    value = answer.Value;
                    ok = true;
                }
                // Release is called only inside the Wait branch, pairing it with a successful
                // Wait.
                mLibObject.Driver.Release();
            }

            if (ok)
            {
                // Reading numDigits and writing labelValue are handed to EnqueueSyncMethod rather
                // than done in this idle method. Example: 4.0123456 with 3 digits rounds to 4.012,
                // which is shown with the unit name that GlobalEnumConverter gives for
                // milliamperes.
                mWorker.EnqueueSyncMethod(delegate
                {
                    int digits = Convert.ToInt32(numDigits.Value);
                    // numDigits is limited to 0–7, which lies inside the 0–15 range that
                    // Math.Round accepts.
                    value = Math.Round(value, digits);
                    labelValue.Text = string.Format("{0} {1}", value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units));
                });
            }
        }

        #endregion Работа с потоками

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="libObject"></param>
        public ControlIGen(TestSignalsBoard libObject)
        {
            InitializeComponent();
            Text = "Воспроизведение тока";
            mLibObject = libObject;
            mWorker = new ThreadWorker();
            mWorker.IdleMethod = new ThreadedMethod(mWorkerIdle);
            // LoadSettings must run after mWorker is created, because it calls OnValueChange,
            // which queues on the worker.
            LoadSettings();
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
            SaveSettings();
            mWorker.Dispose();
            // Switch-off waits up to 5000 instead of polling's 500. If the driver can't be taken
            // in that time, nothing is sent.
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

        #region Работа с параметрами контрола
        
        private void LoadSettings()
        {
            numDigits.AssignValue(SavedContainer<Options>.Instance.Monitoring.DecimalDigits);
            // Sends numValue's starting value to the board so the output matches the control as
            // soon as it opens. The designer sets that value to 1, with a range of 0–25 and five
            // decimals.
            OnValueChange(this, EventArgs.Empty);
        }

        private void SaveSettings()
        {
            // The digits are stored in the shared Options container, so the next ControlIGen
            // opened starts with the same number of decimals.
            SavedContainer<Options>.Instance.Monitoring.DecimalDigits = Convert.ToInt32(numDigits.Value);
            SavedContainer<Options>.Save();
        }

        /// <summary>
        /// Обработчик изменения значения
        /// </summary>
        private void OnValueChange(object sender, EventArgs e)
        {
            // The value is read before queuing and captured by the job. The job therefore sends
            // the value as of this change, even if numValue moves again before it runs.
            float value = Convert.ToSingle(numValue.Value);
            mWorker.EnqueueAsyncMethod(new ThreadedMethod(delegate
            {
                if (mLibObject.Driver.Wait(5000, mLibObject.InstanceName))
                {
                    mLibObject.Driver.Exchange(new DriverUartIGenRequestSetValue(value));
                    mLibObject.Driver.Release();
                }
            }));
        }

        #endregion Работа с параметрами контрола
    }
}
