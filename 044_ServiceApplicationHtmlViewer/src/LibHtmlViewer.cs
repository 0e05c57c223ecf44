using System;
using System.Windows.Forms;
using ServiceApplication.Types;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.HtmlViewer
{
	/// <summary>
	/// Holds the last title, XML and stylesheet until the browser control is created, and then
	/// passes them on to it.
	/// </summary>
	public class LibHtmlViewer : LibraryControlBase, IHtmlViewer
	{
		#region Data
		private String mTitle;
		private String mXml;
		private String mXsl;
		#endregion Data

		#region .ctor

		public LibHtmlViewer(IHostWindow hostWindow) : base(hostWindow)
		{
			mPluginInfo = new PluginInfo();
		}

		#endregion .ctor

		protected override Control MainControlCreate()
		{
			MainLibInterface main = new MainLibInterface(mHostWindow);
			IHtmlViewer viewer = main as IHtmlViewer;
			if (viewer != null)
			{
				// Values set before the control exists are replayed here. Later ShowXmlXsl calls
				// go straight to this control.
				viewer.ShowXmlXsl(mTitle, mXml, mXsl);
			}
			return main;
		}

		#region IHtmlViewer Members

		/// <summary>
		/// Запоминает XML и XSL для отображения
		/// </summary>
		public void ShowXmlXsl(string title, string xml, string xsl)
		{
			mTitle = title;
			mXml = xml;
			mXsl = xsl;			
			IHtmlViewer view = mLibControl as IHtmlViewer;
			if (view != null)
				view.ShowXmlXsl(title, xml, xsl);
		}

		#endregion IHtmlViewer Members
	}
}
