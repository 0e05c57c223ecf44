using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.InternalControls.Setup.Parts;

namespace ServiceApplication.Devices.m520.InternalControls.Setup
{
    [ToolboxItem(false)]
    public class SetupMenu : UserControl, ILibraryInterfacePart
    {
        private IContainer components;
        private Selroren520 mLibObject;
        private LibraryMenu mMenu;
        private Control mModeControl;

        protected override void Dispose(bool disposing)
        {
            // Runs before components and the base are disposed, so an open mode control is
            // released together with the menu.
            BeforeDisposing();

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SetupMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SetupMenu";
            this.ResumeLayout(false);
        }

        public SetupMenu(Selroren520 libObject)
        {
            InitializeComponent();

            // Инициализация
            mLibObject = libObject;
            // The title comes from the static descriptor, so it matches the menu entry that opens
            // this control.
            this.Text = GetDescriptor().Name;

            // Добавить меню
            mMenu = new LibraryMenu();
            this.Controls.Add(mMenu);
            mMenu.Dock = DockStyle.Fill;
            mMenu.OnItemClicked += OnItemClicked;

            // Layout is suspended while the items are added, so the menu lays out once, at
            // ResumeLayout.
            mMenu.SuspendLayout();

            // Параметры по умолчанию
            mMenu.AddItem(ControlSetupPower.GetDescriptor());
            mMenu.AddItem(ControlSetupLanguage.GetDescriptor());
            mMenu.AddItem(ControlSetupSound.GetDescriptor());
            mMenu.AddItem(ControlSetupDisplay.GetDescriptor());
            // The last item of each group uses the three-argument overload. The groups are default
            // parameters and calibration data.
            mMenu.AddItem(ControlSetupClocks.GetDescriptor(), true, Size.Empty);

            // Калибровочные данные
            mMenu.AddItem(CalibrationData.ControlAdcData.GetDescriptor());
            mMenu.AddItem(CalibrationData.ControlImeasData.GetDescriptor());
            mMenu.AddItem(CalibrationData.ControlIgenData.GetDescriptor());
            mMenu.AddItem(CalibrationData.ControlUmeasData5.GetDescriptor());
            mMenu.AddItem(CalibrationData.ControlUmeasData50.GetDescriptor());
            mMenu.AddItem(CalibrationData.ControlModuleDataInternal.GetDescriptor());
            mMenu.AddItem(CalibrationData.ControlModuleDataExternal.GetDescriptor(), true, Size.Empty);

            mMenu.ResumeLayout();

            // Обнулить объект
            mModeControl = null;
        }

        /// <summary>
        /// Очистка объектов после работы
        /// </summary>
        void BeforeDisposing()
        {
            RevokeControlFromInterface();
        }

        /// <summary>
        /// Обработчик нажатий на кнопки в меню
        /// </summary>
        void OnItemClicked(object sender, LibraryMenu.LibraryMenuEventArgs e)
        {
            // The control for the clicked item is built from its descriptor, with mLibObject as
            // the only argument.
            Control nextControl = e.Descriptor.CreateModeControl(new object[] { mLibObject });
            // The host revokes this menu while it shows the next control: the new control is
            // kept only after that, so the revoke does not dispose it.
            mLibObject.ShowNextControl(nextControl);
            mModeControl = nextControl;
        }

        #region ILibraryInterfacePart
        /// <summary>
        /// Подготовка объекта к освобождению
        /// </summary>
        public void PrepareControlBackFromStack()
        {
            // Возврат из режима закрывает его.
            RevokeControlFromInterface();
        }

        /// <summary>
        /// Очистка оперативных объектов при освобождении интерфейса
        /// </summary>
        public void RevokeControlFromInterface()
        {
            // The null check lets disposal, a revoke and a return from the stack all call this.
            // Only the first call disposes the control; later calls do nothing.
            if (mModeControl != null)
            {
                mModeControl.Dispose();
                mModeControl = null;
            }
        }

        /// <summary>
        /// Начальная инициализация данных после создания
        /// </summary>
        public void InitializeData()
        {
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Возвращает описатель для этого типа
        /// </summary>
        public static ModeDescriptor GetDescriptor()
        {
            ModeDescriptor descriptor = new ModeDescriptor("Настройка", "Изменение настроек калибратора", Properties.Resources.icon_setup, typeof(SetupMenu));
            return descriptor;
        }
        #endregion
    }
}
