/*
 * Hosts the main application window and drives its startup. The constructor builds the controls,
 * sets the title from the license status, starts a 250 ms timer that copies shared status entries
 * into the status strip, and creates the device-change handler. Once the form is first shown it
 * creates the dialog helpers and starts a background worker. The worker creates the log, searches
 * for a license key and collects plugins, reporting progress through Statuses. On completion, back
 * on the UI thread, it replaces the loading label with the MainControl. Window messages for device
 * changes go to the handler, and closing asks for confirmation while a mode is active.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;
using ServiceApplication.Security;

namespace ServiceApplication.Core 
{
    public class FormMain : CustomForm
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip ssStatusMain;
        private System.Windows.Forms.Label labelLoading;
        private System.Windows.Forms.Timer timerStatus;

        /// <summary>
        /// Stays null until the worker completes, so BeforeDisposing and FormMain_FormClosing both
        /// check for null.
        /// </summary>
        private MainControl mMainControl;
        private System.ComponentModel.BackgroundWorker mWorker;

        #endregion Fields

        #region Методы

        /// <summary>
        /// BeforeDisposing runs first, so the device handler and the main control are released
        /// before the designer components and the base form.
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

        /// <summary>
        /// The label fills the client area and shows the loading text until the main control
        /// replaces it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ssStatusMain = new System.Windows.Forms.StatusStrip();
            this.labelLoading = new System.Windows.Forms.Label();
            this.timerStatus = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // ssStatusMain
            // 
            this.ssStatusMain.AllowItemReorder = true;
            this.ssStatusMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.ssStatusMain.Location = new System.Drawing.Point(0, 429);
            this.ssStatusMain.Name = "ssStatusMain";
            this.ssStatusMain.Size = new System.Drawing.Size(736, 0);
            this.ssStatusMain.TabIndex = 1;
            this.ssStatusMain.Text = "statusStrip1";
            // 
            // labelLoading
            // 
            this.labelLoading.BackColor = System.Drawing.Color.Transparent;
            this.labelLoading.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelLoading.Font = new System.Drawing.Font("Times New Roman", 60F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelLoading.ForeColor = System.Drawing.Color.Silver;
            this.labelLoading.Location = new System.Drawing.Point(0, 0);
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.Size = new System.Drawing.Size(736, 429);
            this.labelLoading.TabIndex = 2;
            this.labelLoading.Text = "Загрузка...";
            this.labelLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timerStatus
            // 
            this.timerStatus.Tick += new System.EventHandler(this.timerStatus_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(736, 429);
            this.Controls.Add(this.labelLoading);
            this.Controls.Add(this.ssStatusMain);
            this.MinimumSize = new System.Drawing.Size(744, 460);
            this.Name = "FormMain";
            this.Text = "ServiceApplication";
            this.FormClosing += new FormClosingEventHandler(FormMain_FormClosing);
            this.Shown += new EventHandler(FormMain_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion  Методы


        #region Свойства

        /// <summary>
        /// The handler receives the window handle at construction and gets every WM_DEVICECHANGE
        /// message from WndProc.
        /// </summary>
        public ServiceApplication.Core.Classes.DeviceChangeHandler DeviceHandler { get; private set; }
        /// <summary>
        /// Win and DialogInvoker are assigned in FormMain_Shown, so they are null until the form is
        /// first shown.
        /// </summary>
        public Win32Window Win { get; private set; }
        public DialogInvoker DialogInvoker { get; private set; }

        /// <summary>
        /// Главная форма программы
        /// </summary>
        public FormMain()
        {
            InitializeComponent();

            this.Icon = Core.Properties.Resources.icon_64;
            Text = "Поверка СИД ";
            // Status is read here, before the worker calls TryFind, so the title reflects the
            // license state known at construction.
            if (Defender.Instance.Status != LicenseStatus.Green)
                Text += " - Демонстрационная версия";

            mWorker = new System.ComponentModel.BackgroundWorker();
            mWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(mWorker_DoWork);
            mWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(mWorker_RunWorkerCompleted);

            // The worker never touches controls directly; this UI-thread timer pulls its progress
            // from Statuses four times a second.
            timerStatus.Interval = 250;
            timerStatus.Start();
            // Reading Handle creates the window handle if it does not yet exist, so the device
            // handler gets a valid one.
            DeviceHandler = new ServiceApplication.Core.Classes.DeviceChangeHandler(this.Handle);
        }

        /// <summary>
        /// Действия, предшествующие завершению
        /// работы программы (закрытию формы)
        /// </summary>
        private void BeforeDisposing()
        {
            DeviceHandler.Dispose();
            if (mMainControl != null)
            {
                mMainControl.Dispose();
            }
        }

        /// <summary>
        /// Перехватывает сообщения, посылаемые окну
        /// </summary>
        /// <param name="m">Сообщение</param>
        protected override void WndProc(ref Message m)
        {
            const int WM_DEVICECHANGE = 0x0219;
            // Only device-change messages are forwarded to the handler, and base.WndProc still
            // processes every message afterwards.
            if (m.Msg == WM_DEVICECHANGE)
            {
                DeviceHandler.WndProc(ref m);
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Метод фоновой задачи: загружает список плагинов
        /// </summary>
        /// <param name="sender">объект, вызвавший событие</param>
        /// <param name="e">параметры события</param>
        private void mWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Progress reserves the first 5 units for the log and license steps, and plugin
                // progress is shifted by 5 on both counts. For example, with 10 plugin files the
                // third one shows as 8 of 15. The Guid.Empty key identifies this loading entry,
                // which is removed on completion.
                Statuses.Instance.Show(5, 100, "Создание журнала событий...", Guid.Empty);
                EventLogger log = EventLogger.Instance;
                Statuses.Instance.SetMessage("Поиск лицензионного ключа...", Guid.Empty);
                Defender.Instance.TryFind();
                Statuses.Instance.SetMessage("Сборка списка плагинов", Guid.Empty);
                Plugins.Plugins.Instance.CollectData((current, total, currentFile) =>
                {
                    Statuses.Instance.Show(current+5, total+5, currentFile, Guid.Empty);
                });
                Statuses.Instance.SetMessage("Завершение...", Guid.Empty);
                Statuses.Instance.SetProgress(100, Guid.Empty);
            }
            catch (Exception ex)
            {
                // записываем сообщение в журнал
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Метод завершения фоновой задачи
        /// </summary>
        /// <param name="sender">объект, вызвавший событие</param>
        /// <param name="e">параметры события</param>
        void mWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The worker was started from the Shown handler on the UI thread, so this handler runs
            // on that thread and may create and attach controls.
            try
            {
                // создаем контрол
                mMainControl = new MainControl(this);
                labelLoading.Hide();
                mMainControl.Parent = this;
                mMainControl.Dock = DockStyle.Fill;
                // Bringing the filling control to the front makes it dock last, so it takes only
                // the space the status strip leaves free.
                mMainControl.BringToFront();
                Statuses.Instance.Remove(Guid.Empty);
            }
            catch (Exception ex)
            {
                // Win was set in FormMain_Shown before the worker started, so the owner is
                // available here.
                MessageBox.Show(Win, ex.Message);
            }
        }

        /// <summary>
        /// Метод, выполняемый после загрузки формы
        /// </summary>
        /// <param name="sender">объект, вызвавший событие</param>
        /// <param name="e">параметры события</param>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            DialogInvoker = new DialogInvoker(this);
            Win = new Win32Window(this);
            // The worker starts only after the form is visible, so the loading label is shown
            // while plugins are collected.
            mWorker.RunWorkerAsync("construct");
        }

        /// <summary>
        /// Метод обработки события Tick таймера. Обновляет
        /// состояние статусной строки
        /// </summary>
        /// <param name="sender">объект, вызвавший событие</param>
        /// <param name="e">параметры события</param>
        private void timerStatus_Tick(object sender, System.EventArgs e)
        {
            Statuses.Instance.Sync(ssStatusMain);
        }

        /// <summary>
        /// Метод обработки события FormClosing. Запрашивает
        /// закрытие главной формы
        /// </summary>
        /// <param name="sender">объект, вызвавший событие</param>
        /// <param name="e">параметры события</param>
        void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Without a main control or an active mode, closing proceeds with no prompt.
            if (mMainControl != null && mMainControl.IsModeActive)
            {
                bool cancel = false;
                // Only a user-initiated close asks for confirmation; other close reasons leave
                // cancel false and the form closes.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    if (MessageBox.Show("Вы действительно хотите закрыть программу?",
                                        "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        // если ответ нет, то отменяем закрытие
                        cancel = true;
                    }
                }
                e.Cancel = cancel;
            }
        }
        #endregion  Методы
    }
}
