using System;
using System.Windows.Forms;

namespace ServiceApplication.Devices.m520.InternalControls
{
    [System.ComponentModel.ToolboxItem(false)]
    public class DevicesListMenu : UserControl, Core.Plugins.ILibraryInterfacePart
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Контрол для показа в области рабочего экрана
        /// </summary>
        private System.Windows.Forms.Control mModeControl;
        /// <summary>
        /// Меню библиотеки
        /// </summary>
        private Menu.LibraryMenu mMenu;
        /// <summary>
        /// Ссвлка на основной объект библиотеки
        /// </summary>
        private Selroren520 mLibObject;
        /// <summary>
        /// Обработчик задач
        /// </summary>
        private Classes.ThreadWorker mWorker;
        /// <summary>
        /// Список конвертеров
        /// </summary>
        private Driver.Classes.Selroren520List mDevices;

        /// <summary>
        /// Состояния обработчика задач
        /// </summary>
        enum WorkState
        {
            None,
            ReadInfoOnConnect,
            ReadInfoOnReturn, ReadInfoCompleted, ReadInfoFailed,
            UpdatePortsList, UpdatePortsListCompleted
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.SuspendLayout();
            // 
            // MainLibInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "MainLibInterface";
            this.Size = new System.Drawing.Size(845, 481);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public DevicesListMenu(Selroren520 libObject)
        {
            InitializeComponent();
            this.Text = "Калибратор Метран-520";
            mLibObject = libObject;
            mLibObject.Driver.OnConnectionLost += Driver_OnConnectionLost;
            mMenu = new Menu.LibraryMenu();
            Controls.Add(mMenu);
            mMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            mMenu.OnItemClicked += OnItemClicked;
            mDevices = new Driver.Classes.Selroren520List();
            mWorker = new Classes.ThreadWorker();
            mDeviceChangeNotifier = new Menu.DeviceChangeNotifier();
            mDeviceChangeNotifier.OnDeviceChange += mDeviceChangeNotifier_OnDeviceChange;
            mModeControl = null;
        }
        
        Menu.DeviceChangeNotifier mDeviceChangeNotifier;
        void mDeviceChangeNotifier_OnDeviceChange(object sender, EventArgs e)
        {
            StartUpdate();
        }
        
        /// <summary>
        /// Запуск процесса обновления списка устройств
        /// </summary>
        void StartUpdate()
        {
            ///Добавить в обработчик процедуру поиска устройств
            mWorker.EnqueueAsyncMethod(Update);
        }
        
        
        /// <summary>
        /// Процедура поиска устройств на шине
        /// </summary>
        private void Update()
        {
            mDevices.CollectData();
            mWorker.EnqueueSyncMethod(EndUpdate);
        }

        /// <summary>
        /// Обновление списка устройств (финал)
        /// </summary>
        private void EndUpdate()
        {
            mMenu.SuspendLayout();
            mMenu.RemoveItems();
            int count = 0;
            foreach (Driver.Classes.Selroren520Info info in mDevices.Devices) {
                String txt = String.Format("# {0}\nId {1}", info.DeviceSerialNumber, info.DeviceId);
                Menu.ModeDescriptor d = new Menu.ModeDescriptor("Метран-520", txt, Properties.Resources.pkd, typeof(Menu.DeviceMenu));
                d.Args = new object[]{ mLibObject, info.HidInfo.Path };
                mMenu.AddItem(d);
                count++;
            }
            if (count == 0) {
                Menu.ModeDescriptor d = NotFound.DeviceNotFoundControl.GetDescriptor();
                d.Args = new object[] { mLibObject };
                mMenu.AddItem(d);
            }
            mMenu.AddItem(new Label(), true);
            Menu.ModeDescriptor client = Client.ControlClient.GetDescriptor();
            client.Args = new object[] { mLibObject };
            mMenu.AddItem(client);
            Menu.ModeDescriptor server = Server.ControlServer.GetDescriptor();
            server.Args = new object[] { mLibObject };
            mMenu.AddItem(server);
            mMenu.ResumeLayout();
        }

        /// <summary>
        /// Обработка события по клику на пункт меню (выбор параметров или программирование)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnItemClicked(object sender, Menu.LibraryMenu.LibraryMenuEventArgs e)
        {
            Control mode = e.Descriptor.CreateModeControl(e.Descriptor.Args);
            mModeControl = mode;
            mLibObject.ShowNextControl(mode);
        }

        /// <summary>
        /// Разрыв соединения при потере связи
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Driver_OnConnectionLost(object sender, EventArgs e)
        {
            mLibObject.Driver.Close();
        } 

        void BeforeDisposing()
        {
            mDeviceChangeNotifier.Dispose();
            mDeviceChangeNotifier = null;
            mWorker.Dispose();
            if (mModeControl != null)
            {
                mModeControl.Dispose();
                mModeControl = null;
            }
            mLibObject.Disconnect();
            mLibObject.Driver.OnConnectionLost -= Driver_OnConnectionLost;
        }
        #region ILibraryInterface methods
        /// <summary>
        /// Обработка кнопки "Назад"
        /// 
        /// Обработка требуемого сценария
        /// </summary>
        public void PrepareControlBackFromStack()
        {
            if (mModeControl != null) {
                mModeControl.Dispose();
                mModeControl = null;
            }
            mLibObject.Disconnect();
            StartUpdate();
        }

        /// <summary>
        /// Действия перед удалением
        /// </summary>
        public void RevokeControlFromInterface()
        {
            
        }

        /// <summary>
        /// Передача данных (инициализация)
        /// </summary>
        public void InitializeData()
        {
            StartUpdate();
        }
        #endregion
    }
}
