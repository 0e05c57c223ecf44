/*
 * Provides default behaviour for a device plugin control: connection calls that report success, a
 * serial number that raises SerialNumberChanged only when its value changes, a lazily created data
 * operation control, and a ConnectionLost event whose handlers pick an action. Derived devices
 * override the virtual members. DataOperationControlCreate supplies the control that
 * GetDataOperationControl caches until ReturnDataOperationControl or Dispose releases it.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Types
{
    public class DeviceBase : ServiceApplication.Core.Plugins.LibraryControlBase, Types.IPropertySetupExtender, IDeviceCommon
    {
        #region Members
        protected bool mExtendedProperties;
        protected DeviceAbilities mDeviceAbilities;
        protected string mSerialNumber;
        protected Control mDataDisplayControl;

        #endregion

        #region Constructor
        public DeviceBase(ServiceApplication.Core.Plugins.IHostWindow hostWindow)
            : base(hostWindow)
        {
            // Defaults are extended properties off and no abilities; derived classes may assign
            // the protected mDeviceAbilities that Abilities returns.
            mExtendedProperties = false;
            mDeviceAbilities    = Types.DeviceAbilities.None;
        }
        #endregion

        #region ILibrary Members
        public bool ExtendedProperties
        {
            get
            {
                return mExtendedProperties;
            }
            set
            {
                mExtendedProperties = value;
            }
        }

        #endregion

        #region IDispose Members
        public override void Dispose()
        {
            // Releases the cached data operation control before the base disposal, so a control
            // that was created is disposed together with the device.
            ReturnDataOperationControl();
            base.Dispose();
        }
        #endregion

        #region IDevice Members
        /// <summary>
        /// The base Connect and Disconnect report success and IsConnected returns true, so a device
        /// that needs no connection can leave them as they are.
        /// </summary>
        public virtual ExchangeResult Connect()
        {
            return ExchangeResult.With(ExchangeResult.Codes.Success);
        }

        public virtual ExchangeResult Disconnect()
        {
            return ExchangeResult.With(ExchangeResult.Codes.Success);
        }

        public virtual bool IsConnected
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region IDeviceCommon Members

        [LocalDisplayName(typeof(ServiceApplication.Types.Properties.Resources), "SerialNumber")]
        [LocalDescription(typeof(ServiceApplication.Types.Properties.Resources), "DescSerialNumber")]
        [LocalCategory(typeof(Types.Properties.Resources), "CommonCategory")]
        public virtual string SerialNumber
        {
            get
            {
                return mSerialNumber;
            }
            set
            {
                // The old value is kept so the event fires only on a real change: setting "123"
                // twice raises SerialNumberChanged once, because strings compare by value, and
                // null to null raises nothing.
                string temp = mSerialNumber;
                mSerialNumber = value;
                if (mSerialNumber != temp)
                {
                    CallSerialNumberChanged();
                }
            }
        }

        #region SerialNumberChanged event
        public event EventHandler SerialNumberChanged;

        protected void CallSerialNumberChanged()
        {
            if (SerialNumberChanged != null)
            {
                SerialNumberChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Creates the control on the first call through the virtual DataOperationControlCreate and
        /// returns that same instance afterwards, until ReturnDataOperationControl clears it.
        /// </summary>
        public Control GetDataOperationControl()
        {
            if (mDataDisplayControl == null)
            {
                mDataDisplayControl = DataOperationControlCreate();
            }
            return mDataDisplayControl;
        }
        /// <summary>
        /// Disposes the cached control and nulls the field, so the next GetDataOperationControl
        /// builds a new one; with no control cached it does nothing.
        /// </summary>
        public void ReturnDataOperationControl()
        {
            if (mDataDisplayControl != null)
            {
                mDataDisplayControl.Dispose();
                mDataDisplayControl = null;
            }
        }
        #endregion

        #region ConnectionLost event
        public event EventHandler<ConnectionLostEventArgs> ConnectionLost;

        /// <summary>
        /// Every handler receives the same args, which start at ConnectionLostAction.None, so the
        /// value last assigned to Action is the one returned; with no subscribers None is returned.
        /// </summary>
        protected ConnectionLostAction CallConnectionLost(object data)
        {
            if (ConnectionLost != null)
            {
                ConnectionLostEventArgs args = new ConnectionLostEventArgs(data);
                ConnectionLost(this, args);
                return args.Action;
            }
            return ConnectionLostAction.None;
        }
        #endregion

        #region Methods
        public virtual bool InitializeInformation()
        {
            return true; 
        }
        #endregion

        #region Properties
        public virtual DeviceAbilities Abilities
        {
            get
            {
                return mDeviceAbilities;
            }
        }
        #endregion

        /// <summary>
        /// The default is an empty Control; overrides supply the device's own display.
        /// </summary>
        protected virtual Control DataOperationControlCreate()
        {
            return new Control();
        }
    }
}
