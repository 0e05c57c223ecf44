using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.switch1583
{
    /// <summary>
    /// Настройка и проверка внутреннего коммутатора: выходной сигнал приборов и линии/гнёзда.
    /// </summary>
    [ToolboxItem(false)]
    public class ControlSetupInt : UserControl
    {
        private Switch1583 mLib;
        private ComboBox cbOutputMode;
        private ControlEditLinesInt mLines;

        public ControlSetupInt(Switch1583 libObject)
        {
            mLib = libObject;

            Label label = new Label() { Text = "Выходной сигнал:", AutoSize = true, Dock = DockStyle.Left };
            cbOutputMode = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
            // Items are added in ascending enum value order, so a list index equals the enum value
            // only while the values run 0, 1, 2 without gaps. The code below relies on that.
            foreach (Driver1583.DeviceOutputMode mode in Enum.GetValues(typeof(Driver1583.DeviceOutputMode)))
                cbOutputMode.Items.Add(GlobalEnumConverter.Conv(typeof(Driver1583.DeviceOutputMode)).ConvertToString(mode));
            // The index is set before the handler is attached, so the initial selection neither
            // rewrites the setting nor recreates the lines screen.
            cbOutputMode.SelectedIndex = (int)mLib.UseOutputMode;
            cbOutputMode.SelectedIndexChanged += cbOutputMode_SelectedIndexChanged;

            Panel top = new Panel() { Dock = DockStyle.Top, Height = 24 };
            top.Controls.Add(cbOutputMode);
            // Docking is applied from the last-added control, so the label takes the left edge
            // first and the combo fills the rest.
            top.Controls.Add(label);
            Controls.Add(top);
            CreateLines();
        }

        /// <summary>
        /// Экран линий берёт режим при создании, поэтому пересоздаётся при смене режима.
        /// </summary>
        private void CreateLines()
        {
            mLines = new ControlEditLinesInt(mLib) { Dock = DockStyle.Fill };
            Controls.Add(mLines);
            // Moving the Fill-docked screen to the front makes it docked last, so it fills the
            // space below the top panel instead of lying under it.
            mLines.BringToFront();
        }

        private void cbOutputMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mode is saved before the screen is recreated because the new screen reads it
            // when it is created.
            mLib.UseOutputMode = (Driver1583.DeviceOutputMode)cbOutputMode.SelectedIndex;
            Controls.Remove(mLines);
            mLines.Dispose();
            CreateLines();
        }
    }
}
