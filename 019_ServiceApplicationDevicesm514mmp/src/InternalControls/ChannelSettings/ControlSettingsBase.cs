using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Devices.m514mmp.Classes;
using ServiceApplication.Devices.m514mmp.Classes.Options;
using ServiceApplication.Devices.m514mmp.Driver;

namespace ServiceApplication.Devices.m514mmp.InternalControls.ChannelSettings
{
    /// <summary>
    /// Общая часть панелей настройки сигнала канала: каждая панель показывает и меняет
    /// параметры своего канала в SavedContainer&lt;Options&gt;.Instance.Channels (индекс с нуля).
    /// </summary>
    [ToolboxItem(false)]
    public abstract class ControlSettingsBase : UserControl, ISettingsControl
    {
        /// <summary>
        /// The channel index is zero-based. Changing it through Channel redirects Parameter1 and
        /// Parameter2 but does not rebuild the controls.
        /// </summary>
        protected int mChannel;
        protected FlowLayoutPanel flpSettings;

        protected ControlSettingsBase(int channel)
        {
            mChannel = channel;
            flpSettings = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            Controls.Add(flpSettings);
            Size = new Size(219, 120);
        }

        protected static ChannelsOptions Channels
        {
            // The options are fetched on every access, so writes go to the shared saved instance.
            get { return SavedContainer<Options>.Instance.Channels; }
        }

        public int Channel
        {
            get { return mChannel; }
            set { mChannel = value; }
        }

        public abstract SignalType Signal { get; }

        public abstract object Parameter1 { get; set; }

        /// <summary>
        /// Panels with one parameter keep this as null and ignore writes.
        /// </summary>
        public virtual object Parameter2
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Пара переключателей для логического параметра: первый - true, второй - false.
        /// </summary>
        protected void AddChoice(string title, string textTrue, string textFalse, bool value, Action<bool> changed)
        {
            var group = new GroupBox { Text = title, Size = new Size(210, 44) };
            var rbTrue = new RadioButton { Text = textTrue, Location = new Point(6, 17), AutoSize = true, Checked = value };
            var rbFalse = new RadioButton { Text = textFalse, Location = new Point(106, 17), AutoSize = true, Checked = !value };
            // Only rbTrue is handled. A switch between the two buttons raises exactly one
            // callback: checking rbFalse unchecks rbTrue and reports false.
            rbTrue.CheckedChanged += (s, e) => changed(rbTrue.Checked);
            group.Controls.Add(rbTrue);
            group.Controls.Add(rbFalse);
            flpSettings.Controls.Add(group);
        }

        protected ComboBox AddList(string title, Array values, object value, Action<object> changed)
        {
            flpSettings.Controls.Add(new Label { Text = title, AutoSize = true });
            var list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = new Size(210, 21) };
            foreach (object item in values)
                list.Items.Add(item);
            // The value is selected before subscribing, so the initial value is not written back.
            // A value not in the list leaves no selection.
            list.SelectedItem = value;
            list.SelectedIndexChanged += (s, e) => changed(list.SelectedItem);
            flpSettings.Controls.Add(list);
            return list;
        }

        protected NumericUpDown AddNumber(string title, double value, decimal minimum, decimal maximum, Action<double> changed)
        {
            flpSettings.Controls.Add(new Label { Text = title, AutoSize = true });
            var number = new NumericUpDown { DecimalPlaces = 1, Minimum = minimum, Maximum = maximum, Size = new Size(210, 20) };
            // A stored value outside the limits is shown clamped: 150 with a maximum of 100 shows
            // 100. It is written back only after a change, because the handler is attached
            // afterwards.
            number.Value = Math.Max(minimum, Math.Min(maximum, Convert.ToDecimal(value)));
            number.ValueChanged += (s, e) => changed(Convert.ToDouble(number.Value));
            flpSettings.Controls.Add(number);
            return number;
        }
    }
}
