/*
 * A Windows Forms base form that restores its saved position and size when it loads and writes
 * them back when it closes, using an XML file named after the form's Name under
 * AppOptions.DataDir. Load reads the file first and then starts the wait timer; FormClosing stops
 * the timer and then saves. Any exception while reading or writing is swallowed, so the form still
 * opens and closes. ModeWait is a plain flag that the shown code only stores.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace ServiceApplication.Core {
    public class CustomForm : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;
	    private System.Windows.Forms.Timer timerWait;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            this.timerWait = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.timerWait.Tick += new System.EventHandler(this.timerWait_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "CustomForm";
            this.Text = "CustomForm";
            this.Shown += new System.EventHandler(this.CustomForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CustomForm_FormClosing);
            this.ResumeLayout(false);
        }

        public CustomForm() : base() {
            InitializeComponent();
            this.Load += new EventHandler(CustomForm_Load);
        }
        private void CustomForm_Load(object sender, EventArgs e) {
            LoadData();
            timerWait.Start();
        }

        private string OptionsFileName {
            // ChangeExtension adds ".xml" to the form's Name, so the Name "CustomForm" gives
            // DataDir\CustomForm.xml.
            get { return Path.Combine(AppOptions.DataDir, Path.ChangeExtension(this.Name, ".xml")); }
        }
        private WindowData mWindowData;

        
        private void SaveData() {
            try {
                // Bounds are saved only in the Normal state, since minimized or maximized bounds
                // are not the size to restore; otherwise the file is not rewritten.
                if (this.WindowState == FormWindowState.Normal) {
                    mWindowData.Left = this.Left;
                    mWindowData.Top = this.Top;
                    mWindowData.Width = this.Width;
                    mWindowData.Height = this.Height;
                    SavedContainer<WindowData>.Save(mWindowData, OptionsFileName);
                }
            } catch { }
        }

        private void LoadData() {
            try {
                mWindowData = SavedContainer<WindowData>.Load(OptionsFileName);
                // Saved bounds are applied only when IsValid accepts them for this form; otherwise
                // the designer size stays.
                if (mWindowData.IsValid(this)) {
                    this.Left = mWindowData.Left;
                    this.Top = mWindowData.Top;
                    this.Width = mWindowData.Width;
                    this.Height = mWindowData.Height;
                }
            } catch { }
        }


        private void CustomForm_Shown(object sender, EventArgs e) {
        }

       

        private void CustomForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            timerWait.Stop();
            SaveData();
        }
        private bool mModeWait = false;
        public bool ModeWait { 
            get { return mModeWait; }
            set { mModeWait = value; }
        }

        private void timerWait_Tick(object sender, System.EventArgs e) {
        }
    }
}
