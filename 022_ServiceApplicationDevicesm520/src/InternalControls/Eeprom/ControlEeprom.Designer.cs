using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace ServiceApplication.Devices.m520.InternalControls.Eeprom
{
    [System.ComponentModel.ToolboxItem(false)]
    public class ControlEeprom : UserControl, Core.Plugins.ILibraryInterfacePart
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button bApply;
        private System.Windows.Forms.Button bGoto;
        private System.Windows.Forms.NumericUpDown numPage;
        private Be.Windows.Forms.HexBox hexBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lDataConvert;

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bApply = new System.Windows.Forms.Button();
            this.bGoto = new System.Windows.Forms.Button();
            this.numPage = new System.Windows.Forms.NumericUpDown();
            this.hexBox1 = new Be.Windows.Forms.HexBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lDataConvert = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numPage)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(100, 13);
            label1.TabIndex = 0;
            label1.Text = "Страницы памяти:";
            // 
            // bApply
            // 
            this.bApply.AutoSize = true;
            this.bApply.Enabled = false;
            this.bApply.Location = new System.Drawing.Point(316, 4);
            this.bApply.Name = "bApply";
            this.bApply.Size = new System.Drawing.Size(129, 23);
            this.bApply.TabIndex = 1;
            this.bApply.Text = "Сохранить изменения";
            this.bApply.UseVisualStyleBackColor = true;
            this.bApply.Click += new System.EventHandler(this.OnApplyClick);
            // 
            // bGoto
            // 
            this.bGoto.Location = new System.Drawing.Point(235, 4);
            this.bGoto.Name = "bGoto";
            this.bGoto.Size = new System.Drawing.Size(75, 23);
            this.bGoto.TabIndex = 0;
            this.bGoto.Text = "Перейти";
            this.bGoto.UseVisualStyleBackColor = true;
            this.bGoto.Click += new System.EventHandler(this.OnGotoClick);
            // 
            // numPage
            // 
            this.numPage.Location = new System.Drawing.Point(109, 5);
            this.numPage.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numPage.Name = "numPage";
            this.numPage.Size = new System.Drawing.Size(120, 20);
            this.numPage.TabIndex = 2;
            this.numPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // hexBox1
            // 
            this.hexBox1.BytesPerLine = 32;
            this.hexBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hexBox1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hexBox1.LineInfoForeColor = System.Drawing.Color.Empty;
            this.hexBox1.LineInfoVisible = true;
            this.hexBox1.Location = new System.Drawing.Point(0, 30);
            this.hexBox1.Name = "hexBox1";
            this.hexBox1.ShadowSelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(60)))), ((int)(((byte)(188)))), ((int)(((byte)(255)))));
            this.hexBox1.Size = new System.Drawing.Size(691, 437);
            this.hexBox1.StringViewVisible = true;
            this.hexBox1.TabIndex = 4;
            this.hexBox1.UseFixedBytesPerLine = true;
            this.hexBox1.VScrollBarVisible = true;
            this.hexBox1.SelectionStartChanged += new System.EventHandler(this.OnSelectionChanged);
            this.hexBox1.SelectionLengthChanged += new System.EventHandler(this.OnSelectionChanged);
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(label1);
            this.panel1.Controls.Add(this.bGoto);
            this.panel1.Controls.Add(this.numPage);
            this.panel1.Controls.Add(this.bApply);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(691, 30);
            this.panel1.TabIndex = 5;
            // 
            // lDataConvert
            // 
            this.lDataConvert.AutoSize = true;
            this.lDataConvert.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lDataConvert.Location = new System.Drawing.Point(0, 467);
            this.lDataConvert.Name = "lDataConvert";
            this.lDataConvert.Size = new System.Drawing.Size(0, 13);
            this.lDataConvert.TabIndex = 6;
            // 
            // ControlEeprom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.hexBox1);
            this.Controls.Add(this.lDataConvert);
            this.Controls.Add(this.panel1);
            this.Name = "ControlEeprom";
            this.Size = new System.Drawing.Size(691, 480);
            ((System.ComponentModel.ISupportInitialize)(this.numPage)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Данные для чтения страницы
        /// </summary>
        private struct ReadParameters
        {
            public int index; //индекс первой страницы
            public int count; //количество страниц
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public ControlEeprom(Selroren520 libObject)
        {
            InitializeComponent();
            this.Text = "Энергонезависимая память";
            mLibObject = libObject;
            mWorker = new Classes.ThreadWorker();
            mByteProvider = new EepromByteProvider();
            mByteProvider.ReadPage += mByteProvider_ReadPage;
            mByteProvider.ReadingCompleted += mByteProvider_ReadingCompleted;
            mByteProvider.Changed += mByteProvider_Changed;
            hexBox1.ByteProvider = mByteProvider;
            mSelectedIndex = 0;
        }

        Selroren520 mLibObject;
        Classes.ThreadWorker mWorker;
        int mSelectedIndex;
        EepromByteProvider mByteProvider;

        void BeforeDisposing()
        {
            mWorker.Dispose();
        }

        void mByteProvider_ReadPage(object sender, ReadPageEventArgs e)
        {
            System.Threading.Thread t = new System.Threading.Thread(ReadPageAsync);
            ReadParameters p = new ReadParameters() { count = e.Count, index = e.Index };
            t.Start(p);
        }
        
        /// <summary>
        /// Чтение страницы (асинхронный метод)
        /// </summary>
        /// <param name="parameter"></param>
        void ReadPageAsync(Object parameter)
        {
            ReadParameters param = (ReadParameters)parameter;
            int index = param.index;
            Core.Statuses.Instance.SetMessage(String.Format("Чтение страницы № {0}, осталось страниц: {1}", param.index, param.count), mLibObject.PluginInfo.Guid);
            Driver.Driver520ServiceAnswerGetEepromPage ans = mLibObject.Driver.Exchange(new Driver.Driver520ServiceRequestGetEepromPage(index)) as Driver.Driver520ServiceAnswerGetEepromPage;
            if (ans) {
                mByteProvider.PageReaded(index, ans.Bytes);
            } else {
                mByteProvider.PageReaded(index, new byte[256]);
            }
        }

        void mByteProvider_ReadingCompleted(object sender, EventArgs e)
        {
            Core.Statuses.Instance.Remove(mLibObject.PluginInfo.Guid);
        }

        void mByteProvider_Changed(object sender, EventArgs e)
        {
            bApply.Enabled = mByteProvider.HasChanges();
        }

        /// <summary>
        /// Запись изменений
        /// </summary>
        void WriteChanges()
        {
            List<int> pages = mByteProvider.ChangedPages();
            for (int i = 0; i < pages.Count; i++) {
                if (mWorker.NeedStop) {
                    break;
                }
                int page = pages[i];
                byte[] bytes = mByteProvider.PageData(page);
                Core.Statuses.Instance.Show(i, pages.Count, mLibObject.PluginInfo, String.Format("Запись страницы № {0}, {1} из {2}", page, i + 1, pages.Count));
                Driver.Driver520ServiceAnswerSetEepromPage ans = mLibObject.Driver.Exchange(new Driver.Driver520ServiceRequestSetEepromPage(page, bytes)) as Driver.Driver520ServiceAnswerSetEepromPage;
                if (ans) {
                    Driver.Driver520ServiceAnswerGetEepromPage ans1 = mLibObject.Driver.Exchange(new Driver.Driver520ServiceRequestGetEepromPage(page)) as Driver.Driver520ServiceAnswerGetEepromPage;
                    if (ans1) {
                        mByteProvider.PageReaded(page, ans1.Bytes);
                    } else {
                        mByteProvider.PageReaded(page, new byte[256]);
                    }
                }
            }
            Classes.ThreadedMethod threadEnd = new Classes.ThreadedMethod(() =>
            {
                hexBox1.Enabled = true;
            });
            mWorker.EnqueueSyncMethod(threadEnd);
        }

        void OnGotoClick(object sender, EventArgs e)
        {
            int pageIndex = Convert.ToInt32(numPage.Value);
            hexBox1.SelectionStart = (pageIndex * 256);
            hexBox1.SelectionLength = 256;
        }

        void OnApplyClick(object sender, EventArgs e)
        {
            List<int> pages = mByteProvider.ChangedPages();
            String message = String.Format("Изменено страниц: {0}. Сохранить изменения?", pages.Count);
            if (MessageBox.Show(mLibObject.HostWindow.Win, message, "Внимание", MessageBoxButtons.OKCancel) == DialogResult.OK) {
                hexBox1.Enabled = false;
                mByteProvider.ApplyChanges();
                bApply.Enabled = false;
                mWorker.EnqueueAsyncMethod(WriteChanges);
            }
        }

        void OnSelectionChanged(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            int start = Convert.ToInt32(hexBox1.SelectionStart);
            int length = Convert.ToInt32(hexBox1.SelectionLength);
            byte[] bytes = mByteProvider.RawData(start, length);
            if (start < 0 || length < 0) {
                sb.Append("-");
            } else {
                if (length >= 2) {
                    UInt16 uint16 = BitConverter.ToUInt16(bytes, 0);
                    Int16 int16 = BitConverter.ToInt16(bytes, 0);
                    sb.AppendFormat("UInt16 = {0}, Int16 = {1}", uint16, int16);
                }
                if (sb.Length > 0) sb.Append(", ");
                if (length >= 4) {
                    UInt32 uint32 = BitConverter.ToUInt32(bytes, 0);
                    Int32 int32 = BitConverter.ToInt32(bytes, 0);
                    sb.AppendFormat("UInt32 = {0}, Int32 = {1}", uint32, int32);
                }
                if (sb.Length > 0) sb.Append(", ");
                if (length >= 4) {
                    Single sgl = BitConverter.ToSingle(bytes, 0);
                    sb.AppendFormat("Float = {0:F6}", sgl);
                }
                if (sb.Length > 0) sb.Append(", ");
                if (length > 1) {
                    String sASCII = Encoding.ASCII.GetString(bytes).Trim('\0');
                    String sUTF8 = Encoding.UTF8.GetString(bytes).Trim('\0');
                    sb.AppendFormat("\nASCII = \"{0}\",\nUTF-8 = \"{1}\"", sASCII, sUTF8);
                }
            }
            lDataConvert.Text = sb.ToString();
        }

        #region ILibraryInterface methods
        /// <summary>
        /// Обработка кнопки "Назад"
        /// 
        /// Обработка требуемого сценария
        /// </summary>
        public void PrepareControlBackFromStack()
        {
        }

        /// <summary>
        /// Действия перед удалением
        /// </summary>
        public void RevokeControlFromInterface()
        {
        }

        /// <summary>
        /// Передача данных (инициализация)
        /// </summary>
        public void InitializeData()
        {
        }
        #endregion

        #region Descriptor methods
        /// <summary>
        /// Дескриптор контрола, связанный с библиотекой
        /// </summary>
        /// <returns></returns>
        public static Menu.ModeDescriptor GetDescriptor()
        {
            Menu.ModeDescriptor descriptor = new Menu.ModeDescriptor("EEPROM", "Просмотр/изменение энергонезависимой памяти", Properties.Resources.icon_eeprom, typeof(ControlEeprom));
            return descriptor;
        }
        #endregion
    }
}
