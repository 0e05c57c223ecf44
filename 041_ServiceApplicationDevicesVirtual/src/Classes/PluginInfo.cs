/*
 * Describes the virtual measuring-device plugin to the host. It supplies fixed metadata, reads its
 * version and file path from the running assembly, and builds a VirtualMeter tied to the host
 * window on request.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.VirtualMeter.Classes
{
	public class PluginInfo : IPluginInfo
	{
		public string Description { get { return "Виртуальный измерительный прибор для тестов"; } }
		/// <summary>
		/// A new Guid is parsed on every read, but it always has the same value.
		/// </summary>
		public Guid Guid { get { return new Guid("{163AB8CC-2E39-48d0-8A78-2838AF8578D9}"); } }
		public string Name { get { return "Виртуальный P/I/U-метр"; } }
		public Image Icon { get { return Properties.Resources.icon_default; } }
		/// <summary>
		/// Read from the assembly that contains this code, so it follows its build version.
		/// </summary>
		public Version Version { get { return Assembly.GetExecutingAssembly().GetName().Version; } }
		public string FileName { get { return Assembly.GetExecutingAssembly().Location; } }
		/// <summary>
		/// Each call creates a separate VirtualMeter instance.
		/// </summary>
		public object GetPluginInstance(IHostWindow hostWindow) { return new VirtualMeter(hostWindow); }
		/// <summary>
		/// Each read builds a new list, so edits by a caller do not affect later reads.
		/// </summary>
		public List<string> Tags { get { return new List<string>(new string[]{ "device", "measuring device", "use always" }); } }
		public string Group { get { return "Приборы"; } }
		public SortingGroup Sorting { get { return SortingGroup.Device; } }
	}
}
