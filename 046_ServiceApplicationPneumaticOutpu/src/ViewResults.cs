/*
 * Shows check results for one device at a time: a device selector sits in the top row of a two-row
 * table, and each time its selection changes, the control in the bottom row is removed, disposed
 * and replaced by a new CheckDetails for the selected device. The selector and every details
 * control get the same LibCheck object passed to the constructor. InitializeComponent has to run
 * before InitDeviceSelector, because the selector is added to the table it creates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Win32;
using System.Windows.Forms;

using ServiceApplication.Core.Plugins;
using ServiceApplication.Core;
using ServiceApplication.Check.Common;
using ServiceApplication.PneumaticOutputCheck.MetrologyPart;
using ServiceApplication.Hart;

using ServiceApplication.Security;

namespace ServiceApplication.PneumaticOutputCheck
{
    [ToolboxItem(false)]
    public class ViewResults : UserControl, ILibraryInterfacePart
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shared LibCheck object, handed to the selector and to each details control.
        /// </summary>
        private LibCheck                mLibObject;
        private CheckDeviceSelector     mDeviceSelector;
        private System.Windows.Forms.TableLayoutPanel tlpCheckingDevices;
        /// <summary>
        /// Details control now in row 1; it is null before the first selection and after disposal.
        /// </summary>
        private Control                 mCurrentDeviceCheckDetailsControl;

        #endregion

        #region Constructor & Dispose

        public ViewResults(LibCheck libObject)
        {
            InitializeComponent();
            
            mLibObject = libObject;
            Text   = "Просмотр результатов поверки";

            InitDeviceSelector();
        }

        protected override void Dispose(bool disposing)
        {
            // Runs whatever the value of disposing, so the details control is always released
            // before base disposal.
            BeforeDisposing();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Инициализация DevicesSelector
        /// </summary>
        private void InitDeviceSelector()
        {
            mDeviceSelector = new CheckDeviceSelector(mLibObject);
            // The handler is attached before the SelectDevice call below, so a change event raised
            // by that call already reaches it.
            mDeviceSelector.SelectedDeviceChanged += mDeviceSelector_SelectedDeviceChanged;
            mDeviceSelector.Anchor   = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mDeviceSelector.AutoSize = true;
            mDeviceSelector.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tlpCheckingDevices.Controls.Add(mDeviceSelector, 0, 0);
            mDeviceSelector.SelectDevice(mDeviceSelector.SelectedCheckingDevice);            
        }

        private void DisposeCurrentDeviceCheckDetailsControl()
        {
            // A control that is no longer in the table is not disposed here.
            if(mCurrentDeviceCheckDetailsControl != null && tlpCheckingDevices.Controls.Contains(mCurrentDeviceCheckDetailsControl))
            {
                tlpCheckingDevices.Controls.Remove(mCurrentDeviceCheckDetailsControl);
                mCurrentDeviceCheckDetailsControl.Dispose();
                mCurrentDeviceCheckDetailsControl = null;
            }
        
        }
        
        /// <summary>
        /// Перед уничтожением формы
        /// </summary>
        private void BeforeDisposing()
        {
            DisposeCurrentDeviceCheckDetailsControl();
        }

        #endregion

        #region EventHandlers

        private void mDeviceSelector_SelectedDeviceChanged(object sender, EventArgs e)
        {
            // The old control is cleared first, so row 1 holds only one details control at a time.
            DisposeCurrentDeviceCheckDetailsControl();

            mCurrentDeviceCheckDetailsControl = new CheckDetails(mLibObject, mDeviceSelector.SelectedCheckingDevice);
            tlpCheckingDevices.Controls.Add(mCurrentDeviceCheckDetailsControl, 0, 1);

            mCurrentDeviceCheckDetailsControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }        
        #endregion

        #region ILibraryInterfacePart Members

        [Obsolete("Не реализован")]
        public void RevokeControlFromInterface()
        {
        }

        [Obsolete("Не реализован")]
        public void PrepareControlBackFromStack()
        {

        }

        [Obsolete("Не реализован")]
        public void InitializeData()
        {
        }

        #endregion

        private void InitializeComponent()
        {
            this.tlpCheckingDevices = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tlpCheckingDevices
            // 
            this.tlpCheckingDevices.ColumnCount = 1;
            this.tlpCheckingDevices.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCheckingDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpCheckingDevices.Location = new System.Drawing.Point(0, 0);
            this.tlpCheckingDevices.Name = "tlpCheckingDevices";
            this.tlpCheckingDevices.RowCount = 2;
            this.tlpCheckingDevices.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpCheckingDevices.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCheckingDevices.Size = new System.Drawing.Size(788, 463);
            this.tlpCheckingDevices.TabIndex = 0;
            // 
            // ViewResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tlpCheckingDevices);
            this.Name = "ViewResults";
            this.Size = new System.Drawing.Size(788, 463);
            this.ResumeLayout(false);

        }
    }
}
