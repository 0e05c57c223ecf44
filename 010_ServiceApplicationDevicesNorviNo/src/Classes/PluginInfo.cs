/*
 * Describes the plugin to the host through IPluginInfo: a fixed name, description, identifier,
 * tags, group and sort category, with the version and file path read from the executing assembly.
 * GetPluginInstance creates a new Ppc3 bound to the given host window on each call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.NorviNo.Properties;

namespace ServiceApplication.Devices.NorviNo.Classes {
	
	public class PluginInfo : IPluginInfo {
		#region PluginInfo Members
		public string Description {
			get { return "Работа с контроллером давления LANNOLOR PPC 3/4"; }
		}
		/// <summary>
		/// Each get builds a new Guid from the same literal, so the identifier stays constant
		/// across calls.
		/// </summary>
		public Guid Guid {
			get { return new Guid("{5642BDC9-0A86-4ea4-9F6C-4BDC53F2EFD1}"); }
		}
		public string Name {
			get { return "LANNOLOR PPC 3/4"; }
		}
		public Image Icon {
			get { return Resources.LANNOLOR64; }
		}
		public Version Version {
			get { return Assembly.GetExecutingAssembly().GetName().Version; }
		}
		public string FileName {
			get { return Assembly.GetExecutingAssembly().Location; }
		}
		public object GetPluginInstance(IHostWindow hostWindow) {
			return new Ppc3(hostWindow);
		}
		
		/// <summary>
		/// Each get returns a fresh list, so changes a caller makes do not affect later reads.
		/// </summary>
		public List<string> Tags {
			get { return new List<string>(new[] { "device", "signal controller", "measuring device", "calibration device" }); }
		}
		public string Group {
			get { return "Приборы"; }
		}
		public SortingGroup Sorting {
			get { return SortingGroup.Device; }
		}
		#endregion
	}	
}
