/*
 * Shows one toggle-style CheckBox per device from the check schema in a scrolling flow panel, and
 * tracks which device is the current one. SelectDevice is the single path that changes the
 * selection: it checks the button whose Tag is the given device, unchecks the rest, stores the
 * device in SelectedCheckingDevice and raises SelectedDeviceChanged. The constructor builds the
 * buttons in list order and then selects the first device. The enable/disable methods limit which
 * buttons can be clicked, and EnableAllDisableOther moves the selection onto an enabled button
 * when needed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServiceApplication.Check.Common;
using ServiceApplication.Hart;
using ServiceApplication.Types;

namespace ServiceApplication.PneumaticOutputCheck {
    [ToolboxItem(false)]
    public partial class CheckDeviceSelector : UserControl {
        /// <summary>
        /// Source of the device list; it is read only while the constructor builds the buttons.
        /// </summary>
        private LibCheck mLibObject;

        /// <summary>
        /// Событие, сигнализирующее о том, что в качестве активного элемента выбран другой элемент
        /// </summary>
        public event EventHandler SelectedDeviceChanged {
            add {
                mSelectedDeviceChanged += value;
            }
            remove {
                mSelectedDeviceChanged -= value;
            }
        }

        /// <summary>
        /// Событие, сигнализирующее о том, что в качестве активного элемента выбран другой элемент
        /// </summary>
        private event EventHandler mSelectedDeviceChanged;

        /// <summary>
        /// Вызывает событие <see cref="SelectedDeviceChanged"/>
        /// </summary>
        /// <param name="e">Параметры события</param>
        protected virtual void OnSelectedDeviceChanged(EventArgs e) {
            // The handler is copied to a local first, so a subscriber removed between the null
            // test and the call cannot cause a call on null.
            var handler = mSelectedDeviceChanged;
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Создает кнопку-флажок <see cref="CheckBox"/> для выбора одного поверяемого устройства.
        /// </summary>
        /// <param name="checkingDevice">Устройство, для которого создается элемент</param>
        /// <returns>Созданные элемент</returns>
        private CheckBox CreateDeviceCheckBoxButton(ICheckingDevice checkingDevice) {
            // In the text, {3} is LRV and {2} is URV, so the range reads low...high; {5} is the
            // HART unit name. The red background is the default and is cleared only when
            // ExaminationInfo is valid.
            var deviceCheckBoxButton = new CheckBox() {
                Appearance = Appearance.Button,
                AutoCheck = true,
                TextAlign = ContentAlignment.MiddleCenter,
                AutoSize = true,
                Text = String.Format("Модель: {1}\nДиапазон: {3:F3}...{2:F3} {5}\nКл.точн.: {0:F3}\n№ {4}",
                        checkingDevice.CheckData.CommonInfo.AccuracyLimit,
                        checkingDevice.CheckData.CommonInfo.ModelName,
                        checkingDevice.CheckData.CommonInfo.URV,
                        checkingDevice.CheckData.CommonInfo.LRV,
                        checkingDevice.CheckData.CommonInfo.SerialNumber,
                        GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(checkingDevice.CheckData.CommonInfo.Units)),
                Tag = checkingDevice,
                BackColor = Color.Red
            };

            if (checkingDevice.CheckData.ExaminationInfo.Valid) {
                deviceCheckBoxButton.BackColor = SystemColors.Control;
            }
            // AutoCheck toggles the box before Click fires. SelectDevice then sets Checked again,
            // so clicking the already checked button leaves it checked.
            deviceCheckBoxButton.Click += (sender, e) => SelectDevice(deviceCheckBoxButton.Tag as ICheckingDevice);
            return deviceCheckBoxButton;
        }

        /// <summary>
        /// Выбранный элемент.
        /// </summary>
        public ICheckingDevice SelectedCheckingDevice { get; private set; }

        /// <summary>
        /// Создает новый объект <see cref="CheckDeviceSelector"/>.
        /// </summary>
        public CheckDeviceSelector(LibCheck libObject) {
            InitializeComponent();

            mLibObject = libObject;

            foreach (var checkingDevice in mLibObject.CheckSchema.CheckingDeviceList) {
                flowLayoutPanelDeviceButton.Controls.Add(CreateDeviceCheckBoxButton(checkingDevice));
            }

            // Needs at least one device; an empty list makes this index fail.
            SelectDevice(mLibObject.CheckSchema.CheckingDeviceList[0]);
        }

        /// <summary>
        /// Выделяет заданный элемент
        /// </summary>
        /// <param name="selectedCheckingDevice">Элемент, который необходимо выделить</param>
        public void SelectDevice(ICheckingDevice selectedCheckingDevice) {
            foreach (Control control in flowLayoutPanelDeviceButton.Controls) {
                if (control is CheckBox) {
                    var button = control as CheckBox;
                    // Tags are matched by reference. For a device that has no button, every button
                    // is unchecked while SelectedCheckingDevice and the event stay unchanged. A
                    // match raises the event even if the device was already selected.
                    var isSelected = button.Tag == selectedCheckingDevice;

                    button.Checked = isSelected;
                    if (isSelected) {
                        SelectedCheckingDevice = selectedCheckingDevice;
                        OnSelectedDeviceChanged(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Выделяет все элементы в списке
        /// </summary>
        public void SelectAllDevices() {
            // Each device is selected in turn, so handlers fire once per device. The earlier
            // selection is then restored; if there was none, the last device stays selected.
            var selected = SelectedCheckingDevice;

            foreach (Control control in flowLayoutPanelDeviceButton.Controls) {
                if (control.Tag is ICheckingDevice) {
                    SelectDevice(control.Tag as ICheckingDevice);
                }
            }

            if (selected != null) {
                SelectDevice(selected);
            }
        }

        public void DisableAll() {
            foreach (Control control in flowLayoutPanelDeviceButton.Controls) {
                control.Enabled = false;
            }
        }

        public void EnableAll() {
            foreach (Control control in flowLayoutPanelDeviceButton.Controls) {
                control.Enabled = true;
            }
        }

        public void EnableAllDisableOther(ICheckingDevice[] checkingDevices) {
            // Runs first so that controls without a device Tag end up disabled.
            DisableAll();

            var list = new List<ICheckingDevice>();

            var SelectedDevice = SelectedCheckingDevice;
            Control SelectedDeviceControl = null;

            // Contains on this list uses the devices' Equals, unlike the reference match in
            // SelectDevice.
            list.AddRange(checkingDevices);

            foreach (Control control in flowLayoutPanelDeviceButton.Controls) {
                if (control.Tag is ICheckingDevice) {
                    if (SelectedDevice != null && control.Tag == SelectedDevice) {
                        SelectedDeviceControl = control;
                    }

                    if (!list.Contains(control.Tag as ICheckingDevice)) {
                        control.Enabled = false;
                    } else {
                        control.Enabled = true;
                    }
                }
            }

            // The current device is kept only if its button is still enabled. Otherwise each
            // enabled device is selected in order, leaving the last one selected; if none is
            // enabled, the selection does not change.
            if (SelectedDeviceControl != null && SelectedDeviceControl.Enabled) {
                SelectDevice(SelectedDevice);
            } else {
                foreach (Control control in flowLayoutPanelDeviceButton.Controls) {
                    if (control.Enabled && control.Tag is ICheckingDevice) {
                        SelectDevice(control.Tag as ICheckingDevice);
                    }
                }
            }
        }
    }
}
