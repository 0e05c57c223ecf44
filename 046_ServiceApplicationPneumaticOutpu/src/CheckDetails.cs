using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Check.Common;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Результаты поверки одного прибора: его собственный вид результатов (LibControl плагина
    /// прибора) и панель вывода протокола и свидетельства (ReportSelector2).
    /// </summary>
    [ToolboxItem(false)]
    public class CheckDetails : UserControl
    {
        private ICheckingDevice mCheckingDevice;
        private Control mDeviceDetails;
        private ReportSelector2 mReportSelector;

        public CheckDetails(LibCheck libObject, ICheckingDevice checkingDevice)
        {
            mCheckingDevice = checkingDevice;
            Text = "Данные поверки";

            SuspendLayout();
            mDeviceDetails = (checkingDevice as ILibraryControl).LibControl;
            mDeviceDetails.Dock = DockStyle.Fill;
            mReportSelector = new ReportSelector2(libObject, checkingDevice);
            mReportSelector.Dock = DockStyle.Bottom;
            Controls.Add(mDeviceDetails);
            Controls.Add(mReportSelector);
            ResumeLayout(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Вид результатов принадлежит прибору: он убирается отсюда и возвращается прибору.
                Controls.Remove(mDeviceDetails);
                (mCheckingDevice as ILibraryControl).MainControlReturn();
            }
            base.Dispose(disposing);
        }
    }
}
