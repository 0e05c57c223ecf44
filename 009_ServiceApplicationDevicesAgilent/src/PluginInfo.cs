/*
 * Describes the multimeter plugin to the host application. Name, description, group, tags, sorting
 * group and identifier are fixed, while version and file path are read from the loaded assembly.
 * GetPluginInstance builds the working object for a given host window.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Drawing;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.Agilent34401A.Properties;

namespace ServiceApplication.Devices.Agilent34401A
{
	#region Plugin Info class
	public class PluginInfo : IPluginInfo
	{
		#region IPluginInfo Members
		public string Description
		{
			get
			{
				return "Работа с цифровым мультиметром Agilent 34401A";
			}
		}
		public Guid Guid
		{
			get
			{
				// A new Guid is built from the same constant string on every read, so the
				// identifier stays the same across runs.
				return new Guid("{793D74DC-8BEB-4dfa-9C19-5C1F45ED4283}");
			}
		}
		public string Name
		{
			get
			{
				return "Agilent 34401A";
			}
		}
		public Image Icon
		{
			get
			{
				return Resources.agilent;
			}
		}
		public Version Version
		{
			get
			{
				// Version and FileName both come from the executing assembly, which is the
				// assembly holding this class.
				return Assembly.GetExecutingAssembly().GetName().Version;
			}
		}
		public string FileName
		{
			get
			{
				return Assembly.GetExecutingAssembly().Location;
			}
		}
		public object GetPluginInstance(IHostWindow hostWindow)
		{
			// Each call creates a fresh instance; nothing is cached here.
			return new Agilent34401A(hostWindow);
		}
		public List<string> Tags
		{
			get
			{
				// A new list is built on every read, so callers may change it without affecting
				// later reads.
				return new List<string>(new string[] { "startpage item", "device", "measuring device", "calibration device" });
			}
		}

		public string Group
		{
			get
			{
				return "Приборы";
			}
		}
		public SortingGroup Sorting
		{
			get
			{
				return SortingGroup.Device;
			}
		}
		#endregion
	}
	#endregion Plugin Info class
}
