/*
 * Shows a board picture beside a text summary of the device, built from the BlockInfo of the
 * TestSignalsBoard passed to the constructor. The summary covers the access mode, chip ID, serial
 * number, programming date, firmware version and checksums, an access code when one is set, and,
 * at Admin level, the commit hash and dates. UpdateText writes that summary into the label, and
 * the copy context menu puts a freshly built copy on the clipboard. Nothing refreshes the label
 * automatically, so callers must call UpdateText after BlockInfo changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ServiceApplication.Devices.SignalsBoard.Properties;

namespace ServiceApplication.Devices.SignalsBoard.InternalControls.Info
{
    /// <summary>
    /// The only constructor needs a TestSignalsBoard, so the control is hidden from the designer
    /// toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class ElectronicBlockInfoControl : GroupBox
    {
        private System.ComponentModel.IContainer components;
        private Label labelBlockDescription;
        private ContextMenuStrip cmsCopy;
        private ToolStripMenuItem tsmiCopy;
        private PictureBox pictureBoxBlock;
        /// <summary>
        /// The device object whose BlockInfo supplies every value in the description; it is set
        /// once in the constructor.
        /// </summary>
        private TestSignalsBoard mLibObject;

        /// <summary>
        /// Disposes the container that owns the context menu; the base class handles the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The picture is docked left and the label fills the rest, and the box, picture and label
        /// all share the copy menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmsCopy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.labelBlockDescription = new System.Windows.Forms.Label();
            this.pictureBoxBlock = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBlock)).BeginInit();
            this.cmsCopy.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxBlock
            // 
            this.pictureBoxBlock.ContextMenuStrip = this.cmsCopy;
            this.pictureBoxBlock.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxBlock.Image = Resources.board;
            this.pictureBoxBlock.Location = new System.Drawing.Point(3, 16);
            this.pictureBoxBlock.Name = "pictureBoxBlock";
            this.pictureBoxBlock.Size = new System.Drawing.Size(64, 51);
            this.pictureBoxBlock.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxBlock.TabIndex = 4;
            this.pictureBoxBlock.TabStop = false;
            // 
            // cmsCopy
            // 
            this.cmsCopy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCopy});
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
            this.labelBlockDescription.Text = "Прибор-100";
            // 
            // ElectronicBlockInfoControl
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ContextMenuStrip = this.cmsCopy;
            this.Controls.Add(this.labelBlockDescription);
            this.Controls.Add(this.pictureBoxBlock);
            this.Size = new System.Drawing.Size(142, 70);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBlock)).EndInit();
            this.cmsCopy.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public ElectronicBlockInfoControl(TestSignalsBoard libObject)
            : base()
        {
            // This must run before the handler is attached, because cmsCopy exists only after it.
            InitializeComponent();

            mLibObject = libObject;
            // Copying is wired to the Click event of the whole menu strip.
            cmsCopy.Click += new EventHandler(cmsCopy_Click);
        }

        private void cmsCopy_Click(object sender, EventArgs e)
        {
            // The text is rebuilt at click time, so it can differ from the label if UpdateText has
            // not run since BlockInfo changed.
            Clipboard.SetText(GetBlockDescription());
        }

        public void UpdateText()
        {
            labelBlockDescription.Text = GetBlockDescription();
        }

        private string GetBlockDescription()
        {
            StringBuilder result = new StringBuilder();
            // An Access value outside these three cases adds no mode line, so the text then starts
            // with a newline.
            switch (mLibObject.BlockInfo.Access)
            {
                case AccessLevel.Guest:
                    result.Append("Работа в режиме \"Гость\"");
                    break;
                case AccessLevel.User:
                    result.Append("Работа в режиме \"Пользователь\"");
                    break;
                case AccessLevel.Admin:
                    result.Append("Работа в режиме \"Специалист\"");
                    break;
            }
            result.Append("\n");
            result.Append("Уникальный ID прибора: 0x");
            // The bytes are printed from last to first, so a ChipId of {0x01, 0x02} shows as
            // 0x0201.
            for (int i = mLibObject.BlockInfo.ChipId.Length - 1; i >= 0; i--)
            {
                result.AppendFormat("{0:x2}", mLibObject.BlockInfo.ChipId[i]);
            }
            result.Append("\n");
            result.AppendFormat("Заводской номер: {0}\n", mLibObject.BlockInfo.SerialNumber);
            // A DateTime.MinValue date, the fallback in the answer classes, prints as 0001-01-01
            // 00:00:00.
            result.AppendFormat("Дата прошивки: {0:yyyy-MM-dd HH:mm:ss}\n", mLibObject.BlockInfo.ProgrammingDate);
            result.AppendFormat("Версия микропрограммного обеспечения: {0}\n", mLibObject.BlockInfo.SoftwareVersion);
            // The written checksum comes from Firmware and the calculated one from BlockInfo
            // itself, and each prints as eight lowercase hex digits, for example 255 as 000000ff.
            result.AppendFormat("Контрольная сумма оригинальная 0x{0:x8}, полученная 0x{1:x8}\n", mLibObject.BlockInfo.Firmware.ChecksumWritten, mLibObject.BlockInfo.ChecksumCalculated);

            if (mLibObject.BlockInfo.Password != string.Empty)
            {
                result.AppendFormat("Код доступа: {0}\n", mLibObject.BlockInfo.Password);
            }

            // At Admin level only, a blank line and the build details follow the common fields.
            if (mLibObject.BlockInfo.Access == AccessLevel.Admin)
            {
                result.Append("\n");
                result.AppendFormat("SHA-1 коммита: {0}\n", mLibObject.BlockInfo.Firmware.SHA1);
                result.AppendFormat("Дата коммита: {0:yyyy-MM-dd HH:mm:ss}\n", mLibObject.BlockInfo.Firmware.CommitDate);
                result.AppendFormat("Дата сборки: {0:yyyy-MM-dd HH:mm:ss}\n", mLibObject.BlockInfo.Firmware.CompileDate);
            }

            return result.ToString();
        }
    }
}
