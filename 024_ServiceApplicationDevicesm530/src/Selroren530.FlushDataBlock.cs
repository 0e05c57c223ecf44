/*
 * Data-block flush entry point; FlushDataBlock performs no device or database exchange and returns
 * false to every caller.
 */
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Devices.m530.Classes;
using ServiceApplication.Devices.m530.Classes.Options;
using ServiceApplication.Devices.m530.Properties;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m518module.Classes;
using ServiceApplication.Devices.m530.Driver;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Devices.m530
{
	partial class Selroren530
	{
		/// <summary>
		/// Сброс блока данных
		/// </summary>
		/// <returns></returns>
		public bool FlushDataBlock()
		{
			bool result = false;

			return result;
		}
	}
}
