using System;
using System.Collections.Generic;
using System.Reflection;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;
using System.Drawing;

namespace ServiceApplication.HtmlViewer
{
	public class PluginInfo : IPluginInfo
	{

	   #region IPluginInfo Members


		///<summary>
		///Описание компонента
		/// </summary>
		public string Description
		{
			get
			{
				return "Просмотр файлов XML/HTML";
			}
		}

		///<summary>
		///Идентификатор компонента
		///</summary>
		public Guid Guid
		{
			get
			{
				// The identifier must stay the same across builds, because a new Guid would look
				// like a different component.
				return new Guid("{2A30BD32-5137-45ee-8308-78B4646EE6D3}");
			}
		}

		///<summary>
		///Название компонента
		///</summary>
		public string Name
		{
			get
			{
				return "Просмотр XML/HTML";
			}
		}

		/// <summary>
		/// Возвращает иконку для библиотеки или NULL
		/// </summary>
		public Image Icon
		{
			get
			{
				return Properties.Resources.icon_64;
			}
		}

		/// <summary>
		/// Версия
		/// </summary>
		public Version Version
		{
			get
			{
				// The version and path come from the assembly itself, so they follow whatever
				// build is loaded.
				return Assembly.GetExecutingAssembly().GetName().Version;
			}
		}

		/// <summary>
		/// Путь к файлу библиотеки
		/// </summary>
		public string FileName
		{
			get
			{
				return Assembly.GetExecutingAssembly().Location;
			}
		}

		/// <summary>
		/// Возвращает инстанцию библиотеки
		/// </summary>
		public object GetPluginInstance(IHostWindow hostWindow)
		{
			// Each call creates a separate viewer with its own host window and its own stored
			// data.
			return new LibHtmlViewer(hostWindow);
		}

		/// <summary>
		/// Возвращает список ключей
		/// </summary>
		public List<string> Tags
		{
			// A new list is returned on every call, so callers can change it without touching the
			// plug-in.
			get { return new List<string>(new String[] { "htmlviewer", "use always" }); }
		}

		/// <summary>
		/// Возвращает группу библиотек
		/// </summary>
		public string Group
		{
			get { return "Others"; }
		}

		/// <summary>
		/// The "Others" group has no sorting group of its own, so it sorts after all of them.
		/// </summary>
		public SortingGroup Sorting
		{
			get { return SortingGroup.None; }
		}

		#endregion

	}
}
