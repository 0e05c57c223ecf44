using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;

namespace ServiceApplication.Devices.m520.InternalControls.NotFound
{
    /// <summary>
    /// Пункт списка приборов, когда ни один калибратор не найден: объясняет, как подключить прибор.
    /// </summary>
    [ToolboxItem(false)]
    public class DeviceNotFoundControl : UserControl, ILibraryInterfacePart
    {
        public DeviceNotFoundControl(Selroren520 libObject)
        {
            Text = GetDescriptor().Name;
            // The label fills the whole control, and the \n pairs split the text into separate
            // paragraphs.
            var label = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(12),
                Text = "Калибраторы Метран-520 не обнаружены.\n\n" +
                       "Подключите калибратор к компьютеру кабелем USB и включите его, затем вернитесь " +
                       "назад: список приборов обновится.\n\n" +
                       "Для работы с калибратором, подключенным к другому компьютеру, используйте пункт \"Клиент\"."
            };
            Controls.Add(label);
            Size = new Size(845, 481);
        }

        #region ILibraryInterfacePart
        /// <summary>
        /// These are empty because the control holds no device data or state to prepare, revoke or
        /// load.
        /// </summary>
        public void PrepareControlBackFromStack() { }
        public void RevokeControlFromInterface() { }
        public void InitializeData() { }
        #endregion

        public static ModeDescriptor GetDescriptor()
        {
            // The descriptor supplies the name shown as Text and the type the menu creates for
            // this entry.
            return new ModeDescriptor("Калибратор не найден", "Ни один калибратор не подключен к компьютеру", Resources.pkd, typeof(DeviceNotFoundControl));
        }
    }
}
