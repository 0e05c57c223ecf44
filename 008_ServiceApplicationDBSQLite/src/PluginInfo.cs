/*
 * Describes the SQLite database plugin to the host: fixed name, GUID, description, icon, tags and
 * settings group, plus the version and file location read from the executing assembly.
 * GetPluginInstance builds the LibSQLite object bound to the given host window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using ServiceApplication.Core.Plugins;

namespace ServiceApplication.DB.SQLite
{
	public class PluginInfo : IPluginInfo
	{	public string Description { get { return "Библиотека взаимодействия с базой данных SQLite"; } }
		/// <summary>
		/// The Guid is parsed from the same literal on each read, so every call yields an equal
		/// identity.
		/// </summary>
		public Guid Guid { get { return new Guid("{7C78B0BB-6195-4e56-9DE2-23415F72DBA2}"); } }
		public string Name { get { return "SQLite"; } }
		public Image Icon { get { return Properties.Resources.SQLite_Logo_feather64; } }
		public Version Version { get { return Assembly.GetExecutingAssembly().GetName().Version; } }
		public string FileName { get { return Assembly.GetExecutingAssembly().Location; } }
		
		public object GetPluginInstance(IHostWindow hostWindow)
		{
			return new LibSQLite(hostWindow);
		}

		public List<string> Tags { 
			get {
				// Each read builds a new list, so changes made by a caller never reach later
				// reads.
				return new List<string>( new string[] { "database layer", "use always" });
			} 
		}
		
		public string Group { get { return "Настройки"; } }
		public SortingGroup Sorting { get { return SortingGroup.Settings; } }
	}
}
