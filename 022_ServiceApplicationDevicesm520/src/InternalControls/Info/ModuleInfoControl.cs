/*
 * Shows one pressure module's details as a text block beside an icon, and lets the user copy that
 * text to the clipboard. The constructor stores the device object and module index, then
 * UpdateText reads the module entry from BlockInfo.Modules and fills the label and the picture.
 * The long text and the short text used by the static GetDescriptor are built the same way up to
 * the error line; the long one adds overload, firmware and checksum lines. The range line comes
 * from a matching code table when Ranges518 finds one, and otherwise from the module's own stored
 * limits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.Info
{
    [ToolboxItem(false)]
    public class ModuleInfoControl : UserControl
    {
        /// <summary>
        /// UpdateText and the copy handler re-read the module through this object and the index
        /// each time, so both must be set before either runs.
        /// </summary>
        Selroren520 mLibObject;
        int mModuleIndex;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelBlockDescription;
        private System.Windows.Forms.ContextMenuStrip cmsCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopy;
        private System.Windows.Forms.PictureBox pictureBoxModule;

        public ModuleInfoControl(Selroren520 libObject, int moduleIndex)
        {
            // Must come first, because cmsCopy, the label and the picture are created here and the
            // lines below use them.
            InitializeComponent();
            mLibObject = libObject;
            mModuleIndex = moduleIndex;

            cmsCopy.Click += cmsCopy_Click;

            // The caption is the descriptor's Name, the fixed title passed in GetDescriptor.
            this.Text = GetDescriptor(libObject, moduleIndex).Name;

            UpdateText();
        }

        void cmsCopy_Click(object sender, EventArgs e)
        {
            // Copies a freshly built text rather than the label's text, so it reflects the module
            // data at the moment of the click.
            Clipboard.SetText(GetLongDescription(mLibObject, mModuleIndex));
        }

        /// <summary>
        /// Rebuilds both the label text and the icon from the current module entry; call it again
        /// after the module data changes to refresh the view.
        /// </summary>
        public void UpdateText()
        {
            labelBlockDescription.Text = GetLongDescription(mLibObject, mModuleIndex);
            pictureBoxModule.Image = GetModuleBitmap(mLibObject, mModuleIndex);
        }
        string GetLongDescription(Selroren520 libObject, int moduleIndex)
        {
            StringBuilder info = new StringBuilder();
            CollectedModuleInfo mi = libObject.BlockInfo.Modules[moduleIndex];
            // A null result means no code table matches these limits and this module type, and the
            // range line below then uses the module's stored values.
            Code518 code = Ranges518.SelectCodeByRange((double)mi.BasicInfo.ModuleLRV, (double)mi.BasicInfo.ModuleURV, (RangeType)(int)mi.BasicInfo.ModuleType);
     
            info.AppendFormat("Метран-518 [{0}]\n", mi.BasicInfo.ShortAddr);
            info.AppendFormat("Серийный номер: {0}\n", mi.BasicInfo.SerialNumber);
            info.AppendFormat("Тип: {0}, {1}, {2}\n", mi.BasicInfo.Name,
                                                     GlobalEnumConverter.Conv(typeof(RangeType)).ConvertToString((RangeType)(byte)mi.BasicInfo.ModuleType),
                                                     GlobalEnumConverter.Conv(typeof(ModuleDeviceType)).ConvertToString((ModuleDeviceType)(byte)mi.BasicInfo.DeviceType));

            info.Append("Диапазон: ");
            // Every limit is rounded to 5 decimals, so 0.1234567 prints as 0.12346.
            int roundness = 5;
            if (code == null)
            {
                info.AppendFormat("{0}...{1}", Math.Round(mi.BasicInfo.ModuleLRV, roundness),
                                               Math.Round(mi.BasicInfo.ModuleURV, roundness));
                info.AppendFormat(" ({0}...{1}", Math.Round(mi.Ranges[0].LRV, roundness),
                                                 Math.Round(mi.Ranges[0].URV, roundness));

                // Range 0 is printed with the opening bracket, so this loop starts at 1 and puts
                // "; " before each further range, giving "(a...b; c...d; e...f)" for three ranges.
                for (int i = 1; i < mi.BasicInfo.RangesCount; i++)
                    info.AppendFormat("; {0}...{1}", Math.Round(mi.Ranges[i].LRV, roundness),
                                                     Math.Round(mi.Ranges[i].URV, roundness));

                info.Append(")");
            }
            else
            {
                info.AppendFormat("{0}...{1}", Math.Round(code.PressureLow, roundness),
                                               Math.Round(code.PressureHigh, roundness));

                info.Append(" (");
                foreach (Range518 r in code.Ranges)
                    foreach (Subrange518 sr in r.Subranges)
                        info.AppendFormat("{0}...{1}; ", Math.Round(sr.PressureLow, roundness),
                                                         Math.Round(sr.PressureHigh, roundness));

                // Each subrange adds a trailing "; ", which is cut before closing, so "0...1;
                // 0...2.5; " becomes "0...1; 0...2.5". With no subranges the text ends in " (" and
                // is left as is, giving " ()".
                if (info.ToString().EndsWith("; "))
                    info = info.Remove(info.Length - 2, 2);
                
                info.Append(")");
            }
            
            info.Append("\n");
            info.AppendFormat("Калибровка: {0:d MMMM yyyy г. в HH:mm:ss}\n", mi.BasicInfo.CalibrationDateTime);
            info.AppendFormat("Погрешность: {0:F3}\n", mi.BasicInfo.Error);

            // A zero count prints a fixed sentence instead of a number, and the date line below is
            // added only for a count above zero.
            if (mi.BasicInfo.OverloadCount == 0)
                info.Append("Перегрузки не зафиксированы\n");
            else
                info.AppendFormat("Количество перегрузок: {0}\n", mi.BasicInfo.OverloadCount);

            if (mi.BasicInfo.OverloadCount > 0)
                info.AppendFormat("Последняя перегрузка: {0:d MMMM yyyy г. в HH:mm:ss}\n", mi.BasicInfo.OverloadDateTime);

            // The firmware line is left out while FirmwareDate equals DateTime.MinValue.
            if (mi.CustomInfo.FirmwareDate != DateTime.MinValue)
                info.AppendFormat("Версия ПО: v.{0}, {1:dd MMMM yyyy, HH:mm}\n", mi.CustomInfo.FirmwareVersion, mi.CustomInfo.FirmwareDate);

            // A zero checksum is left out; any other value prints as eight lowercase hex digits,
            // so 0x1A2B gives 00001a2b.
            if (mi.Crc != 0)
                info.AppendFormat("Контрольная сумма: {0:x8}\n", mi.Crc);

            return info.ToString();
        }

        /// <summary>
        /// Static, so a descriptor can be built from the device object and index without creating
        /// the control; it pairs the fixed title with the short text and the module icon.
        /// </summary>
        public static ModeDescriptor GetDescriptor(Selroren520 libObject, int moduleIndex)
        {
            ModeDescriptor md = new ModeDescriptor("Информация о модуле давления",
                                                   GetShortDescription(libObject, moduleIndex),
                                                   GetModuleBitmap(libObject, moduleIndex),
                                                   typeof(ModuleInfoControl));
            return md;
        }

        /// <summary>
        /// Same text as GetLongDescription up to the error line, without the overload, firmware and
        /// checksum lines.
        /// </summary>
        private static string GetShortDescription(Selroren520 libObject, int moduleIndex)
        {
            StringBuilder info = new StringBuilder();
            CollectedModuleInfo mi = libObject.BlockInfo.Modules[moduleIndex];
            Code518 code = Ranges518.SelectCodeByRange((double)mi.BasicInfo.ModuleLRV, (double)mi.BasicInfo.ModuleURV, (RangeType)(int)mi.BasicInfo.ModuleType);

            info.AppendFormat("Метран-518 [{0}]\n", mi.BasicInfo.ShortAddr);
            info.AppendFormat("Серийный номер: {0}\n", mi.BasicInfo.SerialNumber);
            info.AppendFormat("Тип: {0}, {1}, {2}\n", mi.BasicInfo.Name,
                                                     GlobalEnumConverter.Conv(typeof(RangeType)).ConvertToString((RangeType)(byte)mi.BasicInfo.ModuleType),
                                                     GlobalEnumConverter.Conv(typeof(ModuleDeviceType)).ConvertToString((ModuleDeviceType)(byte)mi.BasicInfo.DeviceType));

            info.Append("Диапазон: ");
            int roundness = 5;
            if (code == null)
            {
                info.AppendFormat("{0}...{1}", Math.Round(mi.BasicInfo.ModuleLRV, roundness),
                                               Math.Round(mi.BasicInfo.ModuleURV, roundness));
                info.AppendFormat(" ({0}...{1}", Math.Round(mi.Ranges[0].LRV, roundness),
                                                 Math.Round(mi.Ranges[0].URV, roundness));

                for (int i = 1; i < mi.BasicInfo.RangesCount; i++)
                    info.AppendFormat("; {0}...{1}", Math.Round(mi.Ranges[i].LRV, roundness),
                                                     Math.Round(mi.Ranges[i].URV, roundness));

                info.Append(")");
            }
            else
            {
                info.AppendFormat("{0}...{1}", Math.Round(code.PressureLow, roundness),
                                               Math.Round(code.PressureHigh, roundness));

                info.Append(" (");
                foreach (Range518 r in code.Ranges)
                    foreach (Subrange518 sr in r.Subranges)
                        info.AppendFormat("{0}...{1}; ", Math.Round(sr.PressureLow, roundness),
                                                         Math.Round(sr.PressureHigh, roundness));

                if (info.ToString().EndsWith("; "))
                    info = info.Remove(info.Length - 2, 2);

                info.Append(")");
            }

            info.Append("\n");
            info.AppendFormat("Калибровка: {0:d MMMM yyyy г. в HH:mm:ss}\n", mi.BasicInfo.CalibrationDateTime);
            info.AppendFormat("Погрешность: {0:F3}\n", mi.BasicInfo.Error);

            return info.ToString();
        }

        public static Bitmap GetModuleBitmap(Selroren520 libObject, int moduleIndex)
        {
            Bitmap bitmap = null;
            CollectedModuleInfo mi = libObject.BlockInfo.Modules[moduleIndex];

            // DeviceType values 3 and 4 select icon_module_cap; every other value selects
            // icon_module_tens.
            if ((byte)mi.BasicInfo.DeviceType == 3 ||
                (byte)mi.BasicInfo.DeviceType == 4)
            {
                bitmap = Resources.icon_module_cap;
            }
            else
            {
                bitmap = Resources.icon_module_tens;
            }
            return bitmap;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The picture docks left at its image's size and the label fills the rest, growing with
        /// its text. The control, the label and the picture all open cmsCopy on right-click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBoxModule = new System.Windows.Forms.PictureBox();
            this.cmsCopy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.labelBlockDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxModule)).BeginInit();
            this.cmsCopy.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxModule
            // 
            this.pictureBoxModule.ContextMenuStrip = this.cmsCopy;
            this.pictureBoxModule.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxModule.Image = Resources.pkd;
            this.pictureBoxModule.Location = new System.Drawing.Point(3, 16);
            this.pictureBoxModule.Name = "pictureBoxModule";
            this.pictureBoxModule.Size = new System.Drawing.Size(64, 64);
            this.pictureBoxModule.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxModule.TabIndex = 4;
            this.pictureBoxModule.TabStop = false;
            // 
            // cmsCopy
            // 
            this.cmsCopy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmiCopy });
            this.cmsCopy.Name = "cmsCopy";
            this.cmsCopy.Size = new System.Drawing.Size(147, 26);
            // 
            // tsmiCopy
            // 
            this.tsmiCopy.Name = "tsmiCopy";
            this.tsmiCopy.Size = new System.Drawing.Size(146, 22);
            this.tsmiCopy.Text = "Копировать";
            // 
            // labelBlockDescription
            // 
            this.labelBlockDescription.AutoSize = true;
            this.labelBlockDescription.ContextMenuStrip = this.cmsCopy;
            this.labelBlockDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelBlockDescription.Location = new System.Drawing.Point(67, 16);
            this.labelBlockDescription.Name = "labelBlockDescription";
            this.labelBlockDescription.Size = new System.Drawing.Size(66, 13);
            this.labelBlockDescription.TabIndex = 5;
            this.labelBlockDescription.Text = "Метран-520";
            // 
            // ModuleInfoControl
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ContextMenuStrip = this.cmsCopy;
            this.Controls.Add(this.labelBlockDescription);
            this.Controls.Add(this.pictureBoxModule);
            this.Size = new System.Drawing.Size(142, 70);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxModule)).EndInit();
            this.cmsCopy.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
