/*
 * Keeps a combo box listing the instance names of library controls that pass a tag filter, and
 * exposes the control picked in it as a typed Device. Additions, removals and renames in
 * LibObject's instance collection update the list. Changes in the combo's selection or enabled
 * state look the instance up again by name and raise DeviceChanged. The constructor attaches all
 * handlers, and Dispose detaches them.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.PneumaticOutputCheck
{
    public class SlaveDeviceManager<TDevice>: IDisposable
    {
        /// <summary>
        /// Controls for which this returns true are neither added to nor removed from the list;
        /// null means no extra filtering beyond the tags.
        /// </summary>
        private Predicate<ILibraryControl> IgnoreLibraryControlPredicate
        {
            get;
            set;
        }

        /// <summary>
        /// Set only by the selection handler; it becomes default(TDevice) when nothing can be
        /// resolved or the instance found is not a TDevice.
        /// </summary>
        public TDevice Device { get; private set; }

        public ComboBox SelectingComboBox { get; private set; }
        public LibCheck LibObject { get; private set; }

        #region Поля

        /// <summary>
        /// A plugin is listed only if its tags contain every entry here and none in IllegalTags; an
        /// empty array imposes no condition, since Array.TrueForAll returns true for it.
        /// </summary>
        public string[] RequaredTags { get; private set; }
        public string[] IllegalTags { get; private set; }

        #endregion

        private event EventHandler mDeviceChanged;
        /// <summary>
        /// Raised after every lookup of Device, even when the lookup yields the same instance as
        /// before.
        /// </summary>
        public event EventHandler DeviceChanged
        {
            add
            {
                this.mDeviceChanged += value;
            }
            remove
            {
                this.mDeviceChanged -= value;
            }
        }

        /// <summary>
        /// Создание экземпляра класса SlaveDeviceManager&lt;TDevice&gt;.
        /// </summary>
        /// <param name="device">Начальное значение свойств Device.</param>
        /// <param name="selectingComboBox">Начальное значение свойств SelectingComboBox.</param>
        /// <param name="libObject">Начальное значение свойств LibObject.</param>
        /// <param name="requiredTags">Начальное значение полей RequaredTags.</param>
        /// <param name="illegalTags">Начальное значение полей IllegalTags.</param>
        /// <param name="ignoreLibraryControlPredicate">Начальное значение свойства IgnoreLibraryControlPredicate.</param>
        public SlaveDeviceManager(TDevice device, ComboBox selectingComboBox, LibCheck libObject, string[] requiredTags, string[] illegalTags, Predicate<ILibraryControl> ignoreLibraryControlPredicate = null)
        {
            Device = device;

            SelectingComboBox = selectingComboBox;

            LibObject = libObject;

            RequaredTags = requiredTags;
            IllegalTags = illegalTags;

            IgnoreLibraryControlPredicate = ignoreLibraryControlPredicate;

            // Enabled changes go to the same handler as selection changes, so disabling the
            // emptied list also resets Device.
            SelectingComboBox.SelectedIndexChanged += this.selectingComboBox_SelectedIndexChanged;
            SelectingComboBox.EnabledChanged += this.selectingComboBox_SelectedIndexChanged;

            // Only controls added to the collection after construction reach the list; the
            // constructor does not scan instances that are already present.
            LibObject.ObjectInstanceCollection.ItemAdd += this.objectInstanceCollection_ItemAdd;
            LibObject.ObjectInstanceCollection.ItemRemove += this.objectInstanceCollection_ItemRemove;
            LibObject.ObjectInstanceCollection.ItemInstanceNameChanged += this.objectInstanceCollection_ItemInstanceNameChanged;
        }

        /// <summary>
        /// Вызывает событие DeviceChanged.
        /// </summary>
        /// <param name="e">Аргументы события.</param>
        protected virtual void OnDeviceChanged(EventArgs e)
        {
            if (this.mDeviceChanged != null)
            {
                this.mDeviceChanged(this, e);
            }
        }

        #region GetLibraryControlInstance

        /// <summary>
        /// Получение экземпляра плагина, основанное на выбранном значении элемента управления, заданного в
        /// свойстве SelectingComboBox.
        /// </summary>
        /// <returns>Экземпляр интерфейса ILibraryControl.</returns>
        protected virtual ILibraryControl GetLibraryControlInstance()
        {
            if (SelectingComboBox.Items.Count <= 0)
            {
                return null;
            }
            // Looks the instance up by the combo's displayed text rather than by SelectedItem.
            return LibObject.ObjectInstanceCollection.GetItemByInstanceName(SelectingComboBox.Text);
        }

        #endregion

        #region Обрабочики событий самого виртуланого устройства

        private void selectingComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A found instance that is not a TDevice, or a null result when TDevice is a value
                // type, throws here and is handled by the catch.
                Device = (TDevice)GetLibraryControlInstance();
            }
            catch (Exception)
            {
                Device = default(TDevice);
            }

            OnDeviceChanged(EventArgs.Empty);
        }

        #endregion

        private void objectInstanceCollection_ItemAdd(object sender, ServiceApplication.Types.Classes.ParametrizedEventArgs<ILibraryControl> e)
        {
            // Applies the tag filter first and the ignore predicate second, matching the checks on
            // removal so the same controls are covered both ways.
            if (Array.TrueForAll(RequaredTags, tag => e.Parameter.PluginInfo.Tags.Contains(tag)) && Array.TrueForAll(IllegalTags, tag => !e.Parameter.PluginInfo.Tags.Contains(tag)))
            {
                if (IgnoreLibraryControlPredicate == null || !IgnoreLibraryControlPredicate(e.Parameter))
                {
                    // An instance name that is already listed is not added a second time.
                    if (!SelectingComboBox.Items.Contains(e.Parameter.InstanceName))
                    {
                        SelectingComboBox.Items.Add(e.Parameter.InstanceName);
                    }

                    if (SelectingComboBox.Items.Count > 0)
                    {
                        if (SelectingComboBox.SelectedItem == null)
                        {
                            // The first listed instance is selected automatically, and the index
                            // change runs the selection handler, so Device is resolved at once.
                            SelectingComboBox.SelectedIndex = 0;
                        }

                        SelectingComboBox.Enabled = true;
                    }
                }
            }
        }

        private void objectInstanceCollection_ItemRemove(object sender, ServiceApplication.Types.Classes.ParametrizedEventArgs<ILibraryControl> e)
        {
            if (Array.TrueForAll(RequaredTags, tag => e.Parameter.PluginInfo.Tags.Contains(tag)) && Array.TrueForAll(IllegalTags, tag => !e.Parameter.PluginInfo.Tags.Contains(tag)))
            {
                if (IgnoreLibraryControlPredicate == null || !IgnoreLibraryControlPredicate(e.Parameter))
                {
                    SelectingComboBox.Items.Remove(e.Parameter.InstanceName);

                    if (SelectingComboBox.Items.Count == 0)
                    {
                        // Example: removing the last listed control disables the combo,
                        // EnabledChanged runs the selection handler, Items.Count is 0 so the
                        // lookup returns null, Device becomes default and DeviceChanged fires.
                        SelectingComboBox.Enabled = false;
                    }
                }
            }
        }

        private void objectInstanceCollection_ItemInstanceNameChanged(object sender, StringChangedEventArgs e)
        {
            // Here the sender is the renamed control itself; only names already in the list are
            // handled.
            if (Array.TrueForAll(RequaredTags, tag => (sender as ILibraryControl).PluginInfo.Tags.Contains(tag)) && Array.TrueForAll(IllegalTags, tag => !(sender as ILibraryControl).PluginInfo.Tags.Contains(tag)) && SelectingComboBox.Items.Contains(e.OldValue))
            {
                int index = SelectingComboBox.Items.IndexOf(e.OldValue);
                // Whether the item was selected is recorded before its text is replaced.
                bool wasSelected = index == SelectingComboBox.SelectedIndex;
                // The new name takes the old position in the list.
                SelectingComboBox.Items[index] = e.NewValue;
                if (wasSelected)
                {
                    SelectingComboBox.SelectedIndex = index;
                    // Calling the handler directly makes Device be looked up under the new name
                    // and DeviceChanged fire, whether or not the index assignment raises the event
                    // itself.
                    this.selectingComboBox_SelectedIndexChanged(SelectingComboBox, EventArgs.Empty);
                }
            }
        }

        public void Dispose()
        {
            // Detaches all five handlers attached in the constructor; until this runs, the combo
            // and the collection keep referencing this manager and keep updating it.
            SelectingComboBox.SelectedIndexChanged -= this.selectingComboBox_SelectedIndexChanged;
            SelectingComboBox.EnabledChanged -= this.selectingComboBox_SelectedIndexChanged;

            LibObject.ObjectInstanceCollection.ItemAdd -= this.objectInstanceCollection_ItemAdd;
            LibObject.ObjectInstanceCollection.ItemRemove -= this.objectInstanceCollection_ItemRemove;
            LibObject.ObjectInstanceCollection.ItemInstanceNameChanged -= this.objectInstanceCollection_ItemInstanceNameChanged;
        }
    }
}
