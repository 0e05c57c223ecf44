using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Управление пневмозвеном электроконтактного датчика давления
    /// </summary>
    public interface IElectricContactPart
    {
        /// <summary>
        /// Sets up the pneumatic part for a rising pressure run.
        /// </summary>
        void PressureStartUp();
        /// <summary>
        /// Sets up the pneumatic part for a falling pressure run.
        /// </summary>
        void PressureStartDown();
    }
}
