using System.Windows.Forms;


using ServiceApplication.Types;
using ServiceApplication.Devices.m530.Classes;
using ServiceApplication.Devices.m530.Classes.Options;
using ServiceApplication.Devices.m530.Driver;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m530.ExternalControls.Calibration;

namespace ServiceApplication.Devices.m530
{
	partial class Selroren530
	{
		private bool mReadyEnabled = true;

		/// <summary>
		/// Разрешение готовности проверкой: при запрете Ready и GetReady дают false.
		/// </summary>
		public void SetReady(bool isReadyEnabled)
		{
			SetReady(isReadyEnabled, true);
		}

		/// <summary>
		/// При isReadyKept = false прежняя готовность забывается до следующего GetReady.
		/// </summary>
		public void SetReady(bool isReadyEnabled, bool isReadyKept)
		{
			mReadyEnabled = isReadyEnabled;
			if(!isReadyKept)
			{
				mReady = false;
			}
		}
	}
}
