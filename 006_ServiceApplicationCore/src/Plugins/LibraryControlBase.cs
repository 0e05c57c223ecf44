/*
 * Base for plugin objects that create their Windows Forms control lazily and raise events asking
 * the host to navigate between controls. The LibControl getter builds the control through the
 * overridable MainControlCreate on first read and caches it. MainControlReturn disposes the cached
 * control and clears it, so the next read of LibControl builds a fresh one. Dispose does exactly
 * that. The instance name defaults to the runtime class name and raises InstanceNameChanged only
 * on a real change.
 */
using System;
using System.Windows.Forms;

namespace ServiceApplication.Core.Plugins {
    public abstract class LibraryControlBase : ILibraryControl, IDisposable {
        protected string mInstanceName;
        protected Control mLibControl;
        protected IHostWindow mHostWindow;
        protected IPluginInfo mPluginInfo;

        public LibraryControlBase(IHostWindow hostWindow) {
            mHostWindow = hostWindow;
            // GetType returns the derived class, so each subclass gets its own class name by
            // default.
            mInstanceName = this.GetType().Name;
        }

        public virtual void Dispose() {
            MainControlReturn();
        }

        [LocalCategory(typeof(Properties.Resources), "CommonCategory")]
        [LocalDisplayName(typeof(Properties.Resources), "InstanceName")]
        [LocalDescription(typeof(Properties.Resources), "DescInstanceName")]
        public virtual string InstanceName {
            get { return mInstanceName; }
            set {
                string oldValue = mInstanceName;
                if (oldValue != value) {
                    mInstanceName = value;
                    // Both the old and the new name go into the event args; assigning the current
                    // value raises nothing.
                    if (InstanceNameChanged != null) InstanceNameChanged(this, new StringChangedEventArgs(oldValue, value));
                }
            }
        }

        public event EventHandler<StringChangedEventArgs> InstanceNameChanged;
        public event EventHandler<ShowNextControlEventArgs> OnShowNextControl;
        public event EventHandler OnShowPrevControl;

        public IHostWindow HostWindow {
            get { return mHostWindow; }
        }

        public void MainControlReturn() {
            if (mLibControl != null) {
                mLibControl.Dispose();
                mLibControl = null;
            }
        }

        public Control LibControl {
            get {
                if (mLibControl == null)
                    mLibControl = MainControlCreate();
                return mLibControl;
            }
        }

        public virtual IPluginInfo PluginInfo {
            get { return mPluginInfo; }
        }

        /// <summary>
        /// The default is an empty Control; subclasses override this to supply their own UI.
        /// </summary>
        protected virtual Control MainControlCreate() {
            return new Control();
        }

        public void ShowNextControl(Control ctrl) {
            if (OnShowNextControl != null) OnShowNextControl(this, new ShowNextControlEventArgs(ctrl));
        }
        public void ShowPrevControl() {
            if (OnShowPrevControl != null) OnShowPrevControl(this, EventArgs.Empty);
        }
    }
}
