/*
 * Releases the device on disposal: the base is disposed first, the serial port is closed through
 * Disconnect, and the pressure accuracy is written into the saved options, which are then stored.
 */
using System;
using System.Windows.Forms;


using ServiceApplication.Types;
using ServiceApplication.Devices.m530.Classes;
using ServiceApplication.Devices.m530.Classes.Options;
using Options = ServiceApplication.Devices.m530.Classes.Options.Options;
using ServiceApplication.Devices.m530.Driver;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.m530
{
	partial class Selroren530
	{

        #region IDisposable Members

        /// <summary>
        /// Процедура освобождения ресурсов
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Disconnect();

            // The AccuracyPressure setter changes only the field, so this is where its value
            // reaches the saved options.
            Core.SavedContainer<Options>.Instance.Device.AccuracyPressure = mAccuracyPressure;
            Core.SavedContainer<Options>.Save();
        }

        #endregion

	}
}
