using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.SerialNumbers.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.SerialNumbers
{
	/// <summary>
	/// Получение интерфейса секции "Коды доступа".
	/// Section connection. File .\SerialNumbers\SerialNumbers.cs.
	/// </summary>
	public class PluginInfo : IPluginInfo
	{
    #region IPluginInfo Members
    /// <summary>
		/// Описание
		/// </summary>
		public string Description
		{
			get
			{
				return "Настройка списка кодов доступа к приборам";
			}
		}

		/// <summary>
		/// Guid plugin. Private name for searching.
		/// </summary>
		public Guid Guid
		{
			get
			{
				// The plugin host looks the section up by this value, so changing it makes the
				// section a different plugin.
				return new Guid("{0C4B815C-0CCA-47f7-A853-EF99CF86AE46}");
			}
		}

		/// <summary>
		/// Имя в списке библиотек
		/// </summary>
		public string Name
		{
			get
			{
				return "Коды доступа";
			}
		}

		/// <summary>
		/// Иконка
		/// </summary>
		public Image Icon
		{
			get
			{
				return Resources.icon2;
			}
		}

		/// <summary>
		/// Версия библиотеки
		/// </summary>
		public Version Version
		{
			get
			{
				// Version of this assembly, read at run time rather than kept as a constant.
				return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			}
		}

		/// <summary>
		/// Имя файла
		/// </summary>
		public string FileName
		{
			get
			{
				return System.Reflection.Assembly.GetExecutingAssembly().Location;
			}
		}

		// Вернуть экземпляр плагина.
		public object GetPluginInstance(IHostWindow hostWindow)
		{
			// Each call builds a new LibSerialNumbers bound to the given host window.
			return new LibSerialNumbers(hostWindow);
		}

		/// <summary>
		/// Признаки библиотеки
		/// </summary>
		public List<string> Tags
		{
			get
			{
				// A new list is built on every read, so callers cannot change the tags the host
				// sees.
				return new List<string>(new string[]
					{ "startpage item", "serial keys", "singletone", "use always" });
			}
		}

		/// <summary>
		/// Группа библиотек
		/// </summary>
		public string Group
		{
			get
			{
				return "Настройки";
			}
		}

		/// <summary>
		/// Сортировка библиотек по группам
		/// </summary>
		public SortingGroup Sorting
		{
			get
			{
				return SortingGroup.Settings;
			}
		}
		#endregion
	} // class PluginInfo.

	/// <summary>
	/// Подключение плагина. Load section.
	/// </summary>
	public class LibSerialNumbers : LibraryControlBase
	{
		#region Constructor
		/// <summary>
		/// Конструктор плагина. File .\SerialNumbers\SerialNumbers.cs.
		/// </summary>
		/// <param name="hostWindow">окно MainForm</param>
		public LibSerialNumbers(IHostWindow hostWindow) : base(hostWindow)
		{
			mPluginInfo = new PluginInfo();
		}
		#endregion

		// Вернуть основной интерфейс секции. File .\SerialNumbers\SerialNumbers.cs.
		protected override Control MainControlCreate()
		{
			// The page control is built on request and receives the same host window as the
			// plugin.
			return new MainLibInterface(mHostWindow);
		}
	} // class LibSerialNumbers.
} // namespace ServiceApplication.SerialNumbers.
