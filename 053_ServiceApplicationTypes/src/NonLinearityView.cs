/*
 * Renders an XML nonlinearity description as a column of charts in a scrolling flow panel. The
 * root's range element gives the overall lrv and urv and optional units, and each of its children
 * becomes one 600×300 chart. Within a sub-range, each child node carries a temperature, each of
 * its serie children becomes one chart series, and each point node adds one point from its pointP
 * and nonlin attributes. ApplyData can run again on the same view, replacing the earlier charts.
 */
namespace ServiceApplication.Types
{
    using MChart2;
    using ServiceApplication.Core;
    using ServiceApplication.Core.Plugins;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Xml;

    [ToolboxItem(false)]
    public class NonlinearityView : UserControl, ILibraryInterfacePart
    {
        private IContainer components;
        private FlowLayoutPanel flpMain;

        public NonlinearityView()
        {
            this.components = null;
            this.InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() builds flpMain before ApplyData adds charts to it.
        /// </summary>
        public NonlinearityView(XmlDocument nonlinearity) : this()
        {
            this.ApplyData(nonlinearity);
        }

        public void ApplyData(XmlDocument nonlinearity)
        {
            // Without a root range element the method returns before clearing, so any charts
            // already shown stay unchanged.
            if (((nonlinearity != null) && (nonlinearity.DocumentElement != null)) && (nonlinearity.DocumentElement["range"] != null))
            {
                this.flpMain.Controls.Clear();
                // The range element must have urv and lrv attributes, parsed with the invariant
                // culture so a dot is the decimal separator whatever the UI locale.
                double urv = Convert.ToDouble(nonlinearity.DocumentElement["range"].Attributes["urv"].Value, CultureInfo.InvariantCulture);
                double lrv = Convert.ToDouble(nonlinearity.DocumentElement["range"].Attributes["lrv"].Value, CultureInfo.InvariantCulture);
                string units = string.Empty;
                if (nonlinearity.DocumentElement["range"].Attributes["units"] != null)
                {
                    // The units text is parsed as a HartUnits name with the invariant culture and
                    // then converted back to its display string.
                    units = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString((HartUnits) GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromInvariantString(nonlinearity.DocumentElement["range"].Attributes["units"].Value));
                }
                int count = nonlinearity.DocumentElement["range"].ChildNodes.Count;
                // Arguments are ordered lrv, urv, count, units, while the format uses {3} before
                // {2}. For lrv 0, urv 10, three sub-ranges and no units, the text shows 0...10
                // followed by 3.
                base.Text = string.Format("Просмотр - {0}...{1}{3}, {2} поддиапазон(ов)", new object[] { lrv, urv, count, string.IsNullOrEmpty(units) ? "" : (" " + units) });
                foreach (XmlNode subRange in nonlinearity.DocumentElement["range"].ChildNodes)
                {
                    double subUrv = Convert.ToDouble(subRange.Attributes["urv"].Value, CultureInfo.InvariantCulture);
                    double subLrv = Convert.ToDouble(subRange.Attributes["lrv"].Value, CultureInfo.InvariantCulture);
                    string message = string.Empty;
                    if (subRange.Attributes["comment"] != null)
                    {
                        message = subRange.Attributes["comment"].Value;
                    }
                    // Units are reset for each sub-range, so a sub-range without a units attribute
                    // never shows units from the range or an earlier sub-range.
                    units = string.Empty;
                    if (subRange.Attributes["units"] != null)
                    {
                        units = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString((HartUnits) GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromInvariantString(subRange.Attributes["units"].Value));
                    }
                    MChartControl2 control = new MChartControl2();
                    control.Title.TitleText = string.Format("{0}...{1} {2} {3}", new object[] { subLrv, subUrv, units, message });
                    control.Width = 600;
                    control.Height = 300;
                    control.ShowLegend = true;
                    control.BackColor = Color.Transparent;
                    this.flpMain.Controls.Add(control);
                    // Every child of a sub-range is read as a temperature node and must have a
                    // value attribute.
                    foreach (XmlNode temperatureNode in subRange.ChildNodes)
                    {
                        double temperature = Convert.ToDouble(temperatureNode.Attributes["value"].Value, CultureInfo.InvariantCulture);
                        foreach (XmlNode serieNode in temperatureNode.SelectNodes("serie"))
                        {
                            Color color;
                            if (serieNode.Attributes["color"] != null)
                            {
                                color = Color.FromName(serieNode.Attributes["color"].Value);
                            }
                            else
                            {
                                // Without an explicit colour, the series colour comes from the
                                // node's temperature via TemperatureColor.Get.
                                color = TemperatureColor.Get(0.0, 50.0, temperature);
                            }
                            ChartSerie serie = new ChartSerie(color, 1f);
                            if (serieNode.Attributes["name"] == null)
                            {
                                // The default legend formats the temperature with the current
                                // culture, not the invariant one used for parsing.
                                serie.Legend = temperature.ToString();
                            }
                            else
                            {
                                serie.Legend = serieNode.Attributes["name"].Value;
                            }
                            foreach (XmlNode pointNode in serieNode.ChildNodes)
                            {
                                double nonlin = Convert.ToDouble(pointNode.Attributes["nonlin"].Value, CultureInfo.InvariantCulture);
                                double requestValue = Convert.ToDouble(pointNode.Attributes["pointP"].Value, CultureInfo.InvariantCulture);
                                // pointP is passed first and nonlin second, and points are added
                                // in document order.
                                serie.Add(requestValue, nonlin);
                            }
                            control.AddSerie(serie);
                        }
                    }
                }
            }
        }

        public void InitializeData()
        {
        }

        /// <summary>
        /// flpMain fills the control and scrolls, so the fixed-size charts wrap across rows and can
        /// be scrolled into view.
        /// </summary>
        private void InitializeComponent()
        {
            this.flpMain = new FlowLayoutPanel();
            base.SuspendLayout();
            this.flpMain.AutoScroll = true;
            this.flpMain.Dock = DockStyle.Fill;
            this.flpMain.Location = new Point(0, 0);
            this.flpMain.Name = "flpMain";
            this.flpMain.Size = new Size(0x25e, 0x1a8);
            this.flpMain.TabIndex = 2;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.flpMain);
            base.Name = "NonlinearityView";
            base.Size = new Size(0x25e, 0x1a8);
            base.ResumeLayout(false);
        }

        public void PrepareControlBackFromStack()
        {
        }

        public void RevokeControlFromInterface()
        {
            // Disposing here also disposes the child charts, so the view cannot be shown again
            // afterwards.
            this.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
