/*
 * Shows XML text in an embedded web browser, first turning it into HTML with an XSLT stylesheet
 * when one is given. ShowXmlXsl builds the output text, writes it to a new temp file and points
 * the browser at that file. mTempFileName holds the one current file, which the next ShowXmlXsl
 * call or disposal deletes. Any navigation whose URL contains "nowhere" is cancelled.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using ServiceApplication.Types;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using System.IO;

namespace ServiceApplication.HtmlViewer
{
	[ToolboxItem(false)]
	public class MainLibInterface : UserControl, IHtmlViewer
	{
		private IContainer components;
		private WebBrowser webBrowser1;
		private string mTempFileName;
		private IHostWindow mHostWindow;

		protected override void Dispose(bool disposing)
		{
			// This runs on every Dispose call, whatever the value of disposing, so the temp file
			// is removed in both cases.
			BeforeDisposing();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// webBrowser1
			// 
			this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser1.Location = new System.Drawing.Point(0, 0);
			this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.Size = new System.Drawing.Size(647, 335);
			this.webBrowser1.TabIndex = 2;
			this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
			// 
			// MainLibInterface
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.webBrowser1);
			this.Name = "MainLibInterface";
			this.Size = new System.Drawing.Size(647, 335);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// CTOR
		/// </summary>
		public MainLibInterface(IHostWindow hostWindow)
		{
			InitializeComponent();

			this.Text = "О программе";
			mHostWindow = hostWindow;

			this.Text = "Просмотр в формате html";
			// With an empty name, File.Exists returns false, so disposing before any ShowXmlXsl
			// call deletes nothing.
			mTempFileName = String.Empty;
		}

		private void BeforeDisposing()
		{
			if (File.Exists(mTempFileName))
			{
				File.Delete(mTempFileName);
			}
		}

		#region IHtmlViewer Members

		/// <summary>
		/// Отображает XML по XSL
		/// </summary>
		public void ShowXmlXsl(string title, string xml, string xsl)
		{
			String html = String.Empty;
			this.Text = title;
			try
			{
				// Text with no XML declaration is wrapped in a <data> root, so a fragment with
				// several top-level elements, e.g. "<a/><b/>", still loads as one document. A null
				// xml throws here and is only logged.
				if (!xml.StartsWith("<?xml version"))
				{
					xml = String.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><data>{0}</data>", xml);
				}
				if (!String.IsNullOrEmpty(xsl))
				{
					System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
					xmldoc.XmlResolver = null;
					xmldoc.LoadXml(xml);

					System.Xml.Xsl.XslCompiledTransform xslt = new System.Xml.Xsl.XslCompiledTransform();

					using (StringReader streamXslt = new StringReader(xsl))
					{
						using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(streamXslt))
						{
							xslt.Load(reader);
							reader.Close();
						}
						streamXslt.Close();
					}

					using (MemoryStream htmlStream = new MemoryStream())
					{
						using (System.Xml.XmlWriter writer = new System.Xml.XmlTextWriter(htmlStream, Encoding.Default))
						{
							xslt.Transform(xmldoc, writer);

							htmlStream.Seek(0, SeekOrigin.Begin);
							using (StreamReader reader = new StreamReader(htmlStream, Encoding.Default))
							{
								html = reader.ReadToEnd();
							}
						}
					}
				}
				else
				{
					// Without a stylesheet the XML, wrapped if needed, is shown as it is and saved
					// with an .xml extension below.
					html = xml;
				}
				if (!String.IsNullOrEmpty(mTempFileName))
				{
					if (File.Exists(mTempFileName))
					{
						File.Delete(mTempFileName);
					}
				}
				// GetTempFileName creates an empty .tmp file, which is deleted at once so that
				// only its name is reused with the new extension, e.g. tmpA1.tmp becomes
				// tmpA1.html.
				mTempFileName = Path.GetTempFileName();
				File.Delete(mTempFileName);
				if (!String.IsNullOrEmpty(xsl))
				{
					mTempFileName = Path.ChangeExtension(mTempFileName, ".html");
				}
				else
				{
					mTempFileName = Path.ChangeExtension(mTempFileName, ".xml");
				} 
				
				File.WriteAllText(mTempFileName, html, Encoding.UTF8);
				webBrowser1.Navigate("file:///" + mTempFileName);
			}
			catch (Exception ex)
			{
			    // Any failure, such as malformed XML or XSL or a file error, is logged, and
			    // nothing new is navigated to.
			    EventLogger.Instance.Log(ex);
			}
		}

		#endregion IHtmlViewer Members

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.ToString().Contains("nowhere"))
            {
                e.Cancel = true;
            }
        }
	}
}
