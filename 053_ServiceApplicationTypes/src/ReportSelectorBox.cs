/*
 * Shows a drop-down of the output formats offered by the first plugin found as a report broker,
 * and keeps that library's current format in step with the user's choice. The constructor loads
 * the library through the host window and fills the list and a name-to-Guid map. It then
 * preselects the library's current format. Each later selection change looks up the Guid and
 * passes it to the library. When no broker is found, or its format lists are empty or of unequal
 * length, the box is disabled and shows one placeholder. The box disposes the loaded library when
 * it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Types
{
    public class ReportSelectorBox : ComboBox
    {
        IHostWindow mHostWindow;
        /// <summary>
        /// Maps each displayed format name to its Guid; a name repeated in the library's list would
        /// make Add throw.
        /// </summary>
        Dictionary<string, Guid> mFormats;
        ILibraryControl mLibReport;
        public ReportSelectorBox(IHostWindow hostWindow)
        {
            mLibReport = null;
            mHostWindow = hostWindow;
            DropDownStyle = ComboBoxStyle.DropDownList;
            mFormats = new Dictionary<string, Guid>();
            IPluginInfo[] infos = Plugins.Instance.GetByCustomInfo("report broker");
            if ((infos != null) && (infos.Length > 0))
            {
                IPluginInfo info = infos[0];
                mLibReport = mHostWindow.GetLibrary(info);
                IReportBuilder builder = mLibReport as IReportBuilder;
                Guid[] guids;
                string[] names;
                builder.SupportedFormats(out guids, out names);
                if ((guids.Length > 0) && (names.Length > 0) && (guids.Length == names.Length))
                {
                    Guid sguid;
                    string sformat;
                    builder.GetCurrentFormat(out sguid, out sformat);
                    for (int j = 0; j < guids.Length; j++)
                    {
                        mFormats.Add(names[j], guids[j]);
                        Items.Add(names[j]);
                    }
                    // Assigning SelectedItem can raise OnSelectedIndexChanged, which sends this
                    // same format back to the library.
                    this.SelectedItem = sformat;
                }
                else
                {
                    Enabled = false;
                    Items.Add("---");
                    SelectedIndex = 0;
                }
            }
            else
            {
                Enabled = false;
                Items.Add("---");
                SelectedIndex = 0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (mLibReport != null)
            {
                ((IDisposable)mLibReport).Dispose();
                mLibReport = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // SelectedIndex is -1 when nothing is chosen. The placeholder "---" is not a key of
            // mFormats, so the ContainsKey check keeps it from reaching the library.
            if ((mLibReport != null) && (this.SelectedIndex >= 0))
            {
                string sformat = Convert.ToString(SelectedItem);
                if (mFormats.ContainsKey(sformat))
                {
                    Guid sguid = mFormats[sformat];
                    (mLibReport as IReportBuilder).SelectFormatById(sguid);
                }
            }
            base.OnSelectedIndexChanged(e);
        }

        public IReportBuilder Report
        {
            get { return mLibReport as IReportBuilder; }
        }
    }
}
