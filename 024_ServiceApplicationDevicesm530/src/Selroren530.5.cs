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
	}
}
