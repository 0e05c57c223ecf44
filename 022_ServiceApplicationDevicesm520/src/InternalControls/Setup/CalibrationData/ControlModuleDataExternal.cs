/*
 * Builds a settings-page control on top of ControlModuleData. It passes the same base argument as
 * the internal-module page and differs from it only in the module address it sets and the
 * descriptor that supplies its caption.
 */
using System.Windows.Forms;
using ServiceApplication.Types;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.CalibrationData 
{
    [System.ComponentModel.ToolboxItem(false)]
    public class ControlModuleDataExternal : ControlModuleData 
    {
        public ControlModuleDataExternal(Selroren520 libObject)
            : base(libObject, 5) {
            this.Text = GetDescriptor().Name;
            // The address is assigned after the base constructor has finished, so nothing the base
            // constructor does can see this value.
            mModuleAddress = 2;
        }


        /// <summary>
        /// Creates a new descriptor on every call; the constructor takes its Name as the control's
        /// Text.
        /// </summary>
        public static ModeDescriptor GetDescriptor() {
            var descriptor = new ModeDescriptor(
                "Память внешнего модуля",
                "",
                Resources.icon_default,
                typeof(ControlModuleDataExternal));
            return descriptor;
        }
    }
}
