/*
 * Builds a settings-page control on top of ControlModuleData. It passes the same base argument as
 * the external-module page and differs from it only in the module address it sets and the
 * descriptor that supplies its caption.
 */
using ServiceApplication.Types;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;


namespace ServiceApplication.Devices.m520.InternalControls.Setup.CalibrationData {
    [System.ComponentModel.ToolboxItem(false)]
    public class ControlModuleDataInternal : ControlModuleData 
    {
        public ControlModuleDataInternal(Selroren520 libObject)
            : base(libObject, 5) {
            this.Text = GetDescriptor().Name;
            // Address 0 here against 2 on the external page is the only behavioural difference
            // between the two pages.
            mModuleAddress = 0;

        }


        /// <summary>
        /// Creates a new descriptor on every call; the type argument ties it to this control class.
        /// </summary>
        public static ModeDescriptor GetDescriptor() {
            var descriptor = new ModeDescriptor(
                "Память внутреннего модуля",
                "",
                Resources.icon_default,
                typeof(ControlModuleDataInternal));
            return descriptor;
        }
    }
}
