/*
 * Shows a summary of the device's electronic block as a picture beside a multi-line label, built
 * from the block info of the Selroren520 object passed to the constructor. The label gets the long
 * text once, at construction, while the context menu rebuilds and copies it on each click. A
 * shorter text from a parallel builder goes into the descriptor that GetDescriptor returns, and
 * the control takes its Text from that descriptor's Name.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;
using System.ComponentModel;

namespace ServiceApplication.Devices.m520.InternalControls.Info
{
    [ToolboxItem(false)]
    public partial class ElectronicBlockInfoControl : UserControl
    {
        public ElectronicBlockInfoControl(Selroren520 libObject)
        {
            InitializeComponent();

            // Must be stored before UpdateText runs and before any menu click, since both build
            // their text from this field.
            mLibObject = libObject;

            this.Text = GetDescriptor(libObject).Name;

            // The handler is attached to the context menu strip itself, which the picture, the
            // label and the control all share, so copying works from any of them.
            cmsCopy.Click += new EventHandler(cmsCopy_Click);

            UpdateText();
        }

        void cmsCopy_Click(object sender, EventArgs e)
        {
            // The text is rebuilt from the current block info on every click, so it can differ
            // from what the label shows.
            Clipboard.SetText(GetLongDescription(mLibObject));
        }

        private Selroren520 mLibObject;

        private void UpdateText()
        {
            labelBlockDescription.Text = GetLongDescription(mLibObject);            	
        }

        private static string GetLongDescription(Selroren520 libObject)
        {
            StringBuilder sb = new StringBuilder();

            // Any access level other than these three adds nothing, so the text then starts with
            // an empty line.
            switch (libObject.BlockInfo.Access)
            {
                case AccessLevel.Guest:
                    sb.Append("Работа в режиме \"Гость\"");
                    break;
                case AccessLevel.User:
                    sb.Append("Работа в режиме \"Пользователь\"");
                    break;
                case AccessLevel.Admin:
                    sb.Append("Работа в режиме \"Специалист\"");
                    break;
            }
            sb.Append("\n");

            sb.Append("Уникальный ID прибора: 0x");
            // Bytes are written from the last to the first, as two lowercase hex digits each, so a
            // ChipId of {0x01, 0xAB} prints as 0xab01.
            for (int i = libObject.BlockInfo.ChipId.Length - 1; i >= 0; --i)
            {
                sb.AppendFormat("{0:x2}", libObject.BlockInfo.ChipId[i]);
            }
            sb.Append("\n");

            sb.AppendFormat("Заводской номер: {0}\n", libObject.BlockInfo.SerialNumber);
            sb.AppendFormat("Дата калибровки: {0:yyyy-MM-dd HH:mm:ss}\n", libObject.BlockInfo.CalibrationDate);
            sb.AppendFormat("Версия микропрограммного обеспечения: {0}\n", libObject.BlockInfo.SoftwareVersion);
            sb.AppendFormat("Код погрешности: {0}\n", libObject.BlockInfo.AccuracyCode);
            sb.AppendFormat("Модификация: {0}\n", libObject.BlockInfo.Modifications);

            // Both checksums print as eight zero-padded lowercase hex digits, so 0x1F prints as
            // 0x0000001f, which keeps the stored and computed values aligned for comparison.
            sb.AppendFormat("Контрольная сумма оригинальная 0x{0:x8}, полученная 0x{1:x8}\n", 
                libObject.BlockInfo.ChecksumWritten, 
                libObject.BlockInfo.ChecksumCalculated);

            // The access-code line is dropped only when the password is the empty string.
            if (libObject.BlockInfo.Password != string.Empty)
            {
                sb.AppendFormat("Код доступа: {0}\n", libObject.BlockInfo.Password);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Uses the same header as the long text, followed only by the serial number, the computed
        /// checksum and, when present, the access code.
        /// </summary>
        private static string GetShortDescription(Selroren520 libObject)
        {
            StringBuilder sb = new StringBuilder();

            switch (libObject.BlockInfo.Access)
            {
                case AccessLevel.Guest:
                    sb.Append("Работа в режиме \"Гость\"");
                    break;
                case AccessLevel.User:
                    sb.Append("Работа в режиме \"Пользователь\"");
                    break;
                case AccessLevel.Admin:
                    sb.Append("Работа в режиме \"Специалист\"");
                    break;
            }
            sb.Append("\n");

            sb.Append("Уникальный ID прибора: 0x");
            for (int i = libObject.BlockInfo.ChipId.Length - 1; i >= 0; --i)
            {
                sb.AppendFormat("{0:x2}", libObject.BlockInfo.ChipId[i]);
            }
            sb.Append("\n");

            sb.AppendFormat("Заводской номер: {0}\n", libObject.BlockInfo.SerialNumber);
            sb.AppendFormat("Контрольная сумма 0x{0:x8}\n", libObject.BlockInfo.ChecksumCalculated);

            if (libObject.BlockInfo.Password != string.Empty)
            {
                sb.AppendFormat("Код доступа: {0}\n", libObject.BlockInfo.Password);
            }

            return sb.ToString();
        }

        /// <summary>
        /// The descriptor holds the title, the short text, the picture resource that the designer
        /// also gives the picture box, and this control's type.
        /// </summary>
        public static ModeDescriptor GetDescriptor(Selroren520 libObject)
        {
            ModeDescriptor result = new ModeDescriptor(
                "Информация об электронном блоке",
                GetShortDescription(libObject),
                Resources.pkd,
                typeof(ElectronicBlockInfoControl));

            return result;
        }
    }
}
