using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DriverSelroren502;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m502
{
    /// <summary>
    /// Экран калибратора: подключение (код доступа из списка или запрос), сведения о калибраторе
    /// и модуле, измерение давления (единицы, диапазон, обнуление) и переход к памяти калибратора
    /// (ControlMemory) и к данным калибровки (операции с данными).
    /// </summary>
    [ToolboxItem(false)]
    public class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        /// <summary>
        /// mHostWindow opens the access-code library; the other screens are shown through
        /// mLibObject.
        /// </summary>
        IHostWindow mHostWindow;
        LibM502 mLibObject;
        BackgroundWorker mWorker;
        Control mModeControl;
        string mMode;

        FlowLayoutPanel flpMenu;
        GroupBox gbConnect;
        GroupBox gbCalibrator;
        GroupBox gbMeasure;
        ComboBox cbPortName;
        Button bConnectDevice;
        Button bManageCodes;
        Label lDeviceInfo;
        Label lModuleInfo;
        ComboBox cbUnits;
        ComboBox cbRange;
        Button bMeasure;
        Button bZero;
        Label lValue;

        public MainLibInterface(IHostWindow hostWindow, LibM502 libObject)
        {
            mHostWindow = hostWindow;
            mLibObject = libObject;
            Text = string.Format("Удалённое управление прибором {0}", mLibObject.PluginInfo.Name);

            flpMenu = new FlowLayoutPanel();
            flpMenu.Dock = DockStyle.Fill;
            Controls.Add(flpMenu);

            gbConnect = new GroupBox();
            gbConnect.Text = "Подключение";
            gbConnect.Size = new Size(420, 60);
            cbPortName = new ComboBox();
            cbPortName.Location = new Point(10, 22);
            cbPortName.Width = 150;
            cbPortName.Items.AddRange(SerialPorts.GetSerialPortNames());
            cbPortName.Text = mLibObject.PortName;
            bConnectDevice = new Button();
            bConnectDevice.Text = "Подключить";
            bConnectDevice.Location = new Point(170, 20);
            bConnectDevice.Width = 110;
            bConnectDevice.Click += new EventHandler(OnClick);
            bManageCodes = new Button();
            bManageCodes.Text = "Коды доступа";
            bManageCodes.Location = new Point(290, 20);
            bManageCodes.Width = 120;
            // The button is enabled only when a plugin with the "serial keys" custom info is
            // registered. OnClick looks the plugin up again before opening it.
            bManageCodes.Enabled = Plugins.Instance.GetByCustomInfo("serial keys").Length > 0;
            bManageCodes.Click += new EventHandler(OnClick);
            gbConnect.Controls.AddRange(new Control[] { cbPortName, bConnectDevice, bManageCodes });

            gbCalibrator = new GroupBox();
            gbCalibrator.Text = "Калибратор";
            gbCalibrator.Size = new Size(420, 150);
            lDeviceInfo = new Label();
            lDeviceInfo.Location = new Point(10, 20);
            lDeviceInfo.Size = new Size(400, 60);
            lModuleInfo = new Label();
            lModuleInfo.Location = new Point(10, 85);
            lModuleInfo.Size = new Size(400, 60);
            gbCalibrator.Controls.AddRange(new Control[] { lDeviceInfo, lModuleInfo });

            gbMeasure = new GroupBox();
            gbMeasure.Text = "Измерение давления";
            gbMeasure.Size = new Size(420, 120);
            cbUnits = new ComboBox();
            cbUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            cbUnits.Location = new Point(10, 22);
            cbUnits.Width = 150;
            // The items are HartUnits converted from every M502Units value. So SelectedItem, the
            // "units" argument and the selection in ShowInfo all use the same type.
            foreach (M502Units u in Enum.GetValues(typeof(M502Units)))
                cbUnits.Items.Add(LibM502.Units502ToHart(u));
            cbUnits.FormattingEnabled = true;
            // Format changes only the shown text; the item itself stays a HartUnits value.
            cbUnits.Format += (s, args) => { args.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(args.ListItem); };
            // SelectionChangeCommitted fires only on a user choice. Setting SelectedItem in code
            // therefore sends nothing to the device.
            cbUnits.SelectionChangeCommitted += new EventHandler(OnClick);
            cbRange = new ComboBox();
            cbRange.DropDownStyle = ComboBoxStyle.DropDownList;
            cbRange.Location = new Point(170, 22);
            cbRange.Width = 110;
            cbRange.FormattingEnabled = true;
            // Items are the driver's M502RANGE subranges. Lrv 0 and Urv 250 show as "0...250".
            cbRange.Format += (s, args) => { M502RANGE r = (M502RANGE)args.ListItem; args.Value = string.Format("{0}...{1}", r.Lrv, r.Urv); };
            cbRange.SelectionChangeCommitted += new EventHandler(OnClick);
            bMeasure = new Button();
            bMeasure.Text = "Измерить";
            bMeasure.Location = new Point(290, 20);
            bMeasure.Width = 120;
            bMeasure.Click += new EventHandler(OnClick);
            bZero = new Button();
            bZero.Text = "Обнуление";
            bZero.Location = new Point(290, 50);
            bZero.Width = 120;
            bZero.Click += new EventHandler(OnClick);
            lValue = new Label();
            lValue.Location = new Point(10, 55);
            lValue.Size = new Size(270, 60);
            lValue.Font = new Font(Font.FontFamily, 12F);
            gbMeasure.Controls.AddRange(new Control[] { cbUnits, cbRange, bMeasure, bZero, lValue });

            // At first only the connection group is shown. ShowInfo replaces it with the
            // calibrator and measurement groups.
            flpMenu.Controls.Add(gbConnect);
            flpMenu.SetFlowBreak(gbConnect, true);

            mWorker = new BackgroundWorker();
            mWorker.DoWork += new DoWorkEventHandler(mWorkerFunction);
            mWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mWorkCompleted);
        }

        /// <summary>
        /// Запрос, пришедший во время обмена, не ставится в очередь.
        /// </summary>
        void StartWork(params object[] work)
        {
            if (!mWorker.IsBusy)
            {
                // The measurement group stays disabled for every command until mWorkCompleted
                // turns it back on.
                gbMeasure.Enabled = false;
                mWorker.RunWorkerAsync(work);
            }
        }

        /// <summary>
        /// Обмен с калибратором в рабочем потоке; результат - команда и её успех.
        /// </summary>
        void mWorkerFunction(object sender, DoWorkEventArgs e)
        {
            // work[0] is the command name. work[1] is the chosen item for "units" and "range". An
            // unknown command leaves ok false.
            object[] work = (object[])e.Argument;
            string command = Convert.ToString(work[0]);
            bool ok = false;
            switch (command)
            {
                case "read info":
                    ok = mLibObject.Connect();
                    break;
                case "units":
                    ok = mLibObject.SetUnits((HartUnits)work[1]);
                    break;
                case "range":
                    M502RANGE range = (M502RANGE)work[1];
                    // Range limits are sent in the module's own units, not the units chosen in
                    // cbUnits.
                    HartUnits units = LibM502.Units502ToHart(mLibObject.Driver.ModuleInfo.Units);
                    // SetRange takes the upper point first and the lower point second.
                    ok = mLibObject.SetRange(Variable.PressureId, new LoadPoint(range.Urv, units), new LoadPoint(range.Lrv, units));
                    break;
                case "measure":
                    ok = mLibObject.GetValue(Variable.PressureId);
                    break;
                case "zero":
                    ok = mLibObject.SetZero(Variable.PressureId);
                    break;
            }
            e.Result = new object[] { command, ok };
        }

        void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            object[] result = (object[])e.Result;
            string command = Convert.ToString(result[0]);
            bool ok = (bool)result[1];
            // This re-enables the group for every command, matching StartWork.
            gbMeasure.Enabled = true;

            if (command == "read info")
            {
                if (!ok)
                {
                    // After a failed connect the port and button become usable again, so another
                    // port can be tried.
                    bConnectDevice.Enabled = true;
                    cbPortName.Enabled = true;
                    return;
                }
                ShowInfo();
                return;
            }
            if (command == "measure")
            {
                Variable p = mLibObject.Pmeas;
                // The value shows 3 decimals and the raw pressure and temperature codes show 6. A
                // value of 1.23456 shows as 1.235.
                lValue.Text = ok
                    ? string.Format("{0:F3} {1}\nP: {2:F6}  T: {3:F6}", p.SubValues["Value"].Value,
                        GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(p.UsedUnits),
                        p.SubValues["Pcode"].Value, p.SubValues["Tcode"].Value)
                    : "Ошибка измерения";
                return;
            }
            // Units, range and zero report either "done" or the driver's LastError code.
            lValue.Text = ok ? "Выполнено" : string.Format("Ошибка, код {0}", mLibObject.Driver.LastError);
        }

        /// <summary>
        /// После подключения: сведения, измерение и меню вместо группы подключения.
        /// </summary>
        void ShowInfo()
        {
            M502SETT sett = mLibObject.Driver.DeviceInfo;
            lDeviceInfo.Text = string.Format("Название: {0}\n{1}\nЗаводской номер: {2}, адрес: {3}\nКод доступа: {4}",
                mLibObject.PluginInfo.Name, mLibObject.PluginInfo.Description, sett.DevNum, sett.DevAddr, mLibObject.GetHash());

            // The subrange list is rebuilt on every read. It stays empty when no module is
            // connected.
            cbRange.Items.Clear();
            if (mLibObject.IsModuleConnected)
            {
                M502MODINFO minfo = mLibObject.Driver.ModuleInfo;
                string units = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(LibM502.Units502ToHart(minfo.Units));
                StringBuilder stb = new StringBuilder();
                foreach (M502RANGE r in mLibObject.Driver.Subranges)
                {
                    // A separator goes before every item except the first, e.g. "0...10,
                    // 10...100".
                    if (stb.Length > 0)
                        stb.Append(", ");
                    stb.AppendFormat("{0}...{1}", r.Lrv, r.Urv);
                    cbRange.Items.Add(r);
                }
                lModuleInfo.Text = string.Format("Модуль: {0}\nДиапазон: {1}...{2} {3}\nПоддиапазоны: {4} {3}",
                    mLibObject.ModuleName, minfo.lrv, minfo.urv, units, stb);
            }
            else
            {
                lModuleInfo.Text = "Модуль не подключён";
            }
            // This selects the device's current units without sending a command.
            cbUnits.SelectedItem = LibM502.Units502ToHart(sett.mu);

            // Menu items are removed before they are added, so returning to this screen and
            // reading again does not duplicate them.
            ClearMenuItems();
            flpMenu.Controls.Remove(gbConnect);
            flpMenu.Controls.Add(gbCalibrator);
            flpMenu.Controls.Add(gbMeasure);
            // The flow break puts the menu items on a new row below the measurement group.
            flpMenu.SetFlowBreak(gbMeasure, true);
            AddMenuItem("Память калибратора", "Чтение и запись настроек, коэффициентов и калибровочных данных", "memory");
            AddMenuItem("Данные калибровки", "Расчёт и запись коэффициентов, нелинейность, просмотр данных", "data");
        }

        void AddMenuItem(string title, string description, string command)
        {
            StartPageCommandItem item = new StartPageCommandItem(mLibObject.PluginInfo.Icon, title, description, command);
            item.Name = "spci" + command;
            item.TextAlign = ContentAlignment.TopLeft;
            item.TextImageRelation = TextImageRelation.ImageBeforeText;
            item.Click += new EventHandler(OnClick);
            flpMenu.Controls.Add(item);
        }

        void ClearMenuItems()
        {
            // The loop runs backwards because RemoveAt shifts later indices. Removed items are
            // disposed because the panel no longer owns them.
            for (int i = flpMenu.Controls.Count - 1; i >= 0; i--)
            {
                if (flpMenu.Controls[i] is StartPageCommandItem)
                {
                    Control ctl = flpMenu.Controls[i];
                    flpMenu.Controls.RemoveAt(i);
                    ctl.Dispose();
                }
            }
        }

        void OnClick(object sender, EventArgs e)
        {
            if (sender == bConnectDevice)
            {
                // The port is taken from the text, so a hand-typed name works too.
                mLibObject.PortName = cbPortName.Text;
                bConnectDevice.Enabled = false;
                cbPortName.Enabled = false;
                StartWork("read info");
            }
            else if (sender == bManageCodes)
            {
                IPluginInfo[] items = Plugins.Instance.GetByCustomInfo("serial keys");
                if (items.Length > 0)
                    mHostWindow.ShowLibrary(items[0]);
            }
            else if (sender == cbUnits && cbUnits.SelectedItem != null)
            {
                StartWork("units", cbUnits.SelectedItem);
            }
            else if (sender == cbRange && cbRange.SelectedItem != null)
            {
                StartWork("range", cbRange.SelectedItem);
            }
            else if (sender == bMeasure || sender == bZero)
            {
                StartWork(sender == bMeasure ? "measure" : "zero");
            }
            else if (sender is StartPageCommandItem)
            {
                // The command is "memory" or "data", set in AddMenuItem. "home" comes from
                // PrepareControlBackFromStack.
                SelectMode(((ICommand)sender).Command);
            }
        }

        /// <summary>
        /// "memory" - редактор памяти, "data" - данные калибровки библиотеки; "home" закрывает
        /// их и снова читает сведения (редактор памяти при закрытии отключает калибратор).
        /// </summary>
        void SelectMode(string mode)
        {
            switch (mode)
            {
                case "home":
                    // The data control belongs to the library and is returned, not disposed. The
                    // memory editor is disposed here.
                    if (mMode == "data")
                        mLibObject.ReturnDataOperationControl();
                    else if (mModeControl != null)
                        mModeControl.Dispose();
                    mModeControl = null;
                    // Information is read again only when a mode screen was open.
                    if (mMode != null)
                        StartWork("read info");
                    break;
                case "memory":
                    mModeControl = new ControlMemory(mHostWindow, mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
                case "data":
                    mModeControl = mLibObject.GetDataOperationControl();
                    mLibObject.ShowNextControl(mModeControl);
                    break;
            }
            // A null mMode means the main screen is shown.
            mMode = mode == "home" ? null : mode;
        }

        #region ILibraryInterfacePart Members

        public void PrepareControlBackFromStack()
        {
            SelectMode("home");
        }

        public void RevokeControlFromInterface()
        {
        }

        public void InitializeData()
        {
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Открытый редактор памяти уходит с экраном; данные калибровки освобождает библиотека.
            if (mMode == "memory")
                mModeControl.Dispose();
            // Порт закрывается только после окончания начатого обмена.
            DateTime dtRequest = DateTime.Now.AddSeconds(5);
            // The wait lasts at most 5 s in 50 ms steps, about 100 checks. Disconnect runs after
            // that even if the worker is still busy.
            while (mWorker.IsBusy && DateTime.Now < dtRequest)
                Thread.Sleep(50);
            mLibObject.Disconnect();
            base.Dispose(disposing);
        }
    }
}
