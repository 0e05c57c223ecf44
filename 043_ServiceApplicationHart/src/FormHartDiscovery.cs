/*
 * Lets the user pick a HART device through one of the loaded communicator plugins and exposes its
 * long ID in mSelectedId. The constructor lists the plugins tagged "use hart". Choosing one in the
 * combo box connects it and swaps in the discovery control that plugin supplies, placed in the
 * stretching middle row of the table. That control's SelectedDeviceChanged event feeds
 * ControlDeviceChanged, which stores the ID and enables the Select button, and closing the form
 * disconnects the current communicator. After an OK result, HARTParametersEditor reads mSelectedId
 * and keeps it only when it is non-empty.
 */
namespace ServiceApplication.Hart
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using ServiceApplication.Core;
    using ServiceApplication.Core.Plugins;
    
    /// <summary>
    /// Форма для поиска устройств через HART модем
    /// </summary>
    public class FormHartDiscovery : CustomForm
    {
        private IContainer components;
        private Label lHelp;
        private System.Windows.Forms.Button SelectButton;
        private System.Windows.Forms.Button CancelButton;
        private Label lPort;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel StatusLabel;
        private Label lCurrentId;
        private System.Windows.Forms.ComboBox cbCommunicatorList;
        private TableLayoutPanel tableLayoutPanel;
        private Panel pLower;
        private Panel pUpper;

        /// <summary>
        /// Текущий выбранный коммуникатор
        /// </summary>
        private IHartCommunicator devCommunicator;
        /// <summary>
        /// Контрол для поиска устройств на выбранном HART-коммуникаторе
        /// </summary>
        private Control discoveryControl; 
        
        /// <summary>
        /// Освобождение ресурсов, используемых формой.
        /// </summary>
        /// <param name="disposing">Истина, если управляемый ресурс должен быть удален; иначе ложь.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Метод необходим для поддержки конструктора — не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHartDiscovery));
            this.lHelp = new System.Windows.Forms.Label();
            this.SelectButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.lPort = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.lCurrentId = new System.Windows.Forms.Label();
            this.cbCommunicatorList = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.pLower = new System.Windows.Forms.Panel();
            this.pUpper = new System.Windows.Forms.Panel();
            this.statusStrip.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.pLower.SuspendLayout();
            this.pUpper.SuspendLayout();
            this.SuspendLayout();
            // 
            // lHelp
            // 
            this.lHelp.AutoSize = true;
            this.lHelp.Location = new System.Drawing.Point(6, 4);
            this.lHelp.Name = "lHelp";
            this.lHelp.Size = new System.Drawing.Size(379, 78);
            this.lHelp.TabIndex = 2;
            this.lHelp.Text = resources.GetString("lHelp.Text");
            // 
            // SelectButton
            // 
            this.SelectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.SelectButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.SelectButton.Location = new System.Drawing.Point(268, 3);
            this.SelectButton.Name = "SelectButton";
            this.SelectButton.Size = new System.Drawing.Size(83, 23);
            this.SelectButton.TabIndex = 3;
            this.SelectButton.Text = "Выбрать";
            this.SelectButton.UseVisualStyleBackColor = true;
            // 
            // CancelButton
            // 
            this.CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(357, 3);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(83, 23);
            this.CancelButton.TabIndex = 4;
            this.CancelButton.Text = "Отмена";
            this.CancelButton.UseVisualStyleBackColor = true;
            // 
            // lPort
            // 
            this.lPort.AutoSize = true;
            this.lPort.Location = new System.Drawing.Point(3, 111);
            this.lPort.Name = "lPort";
            this.lPort.Size = new System.Drawing.Size(117, 13);
            this.lPort.TabIndex = 7;
            this.lPort.Text = "HART-коммуникатор:";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 376);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(449, 22);
            this.statusStrip.TabIndex = 8;
            this.statusStrip.Text = "statusStrip1";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(114, 17);
            this.StatusLabel.Text = "Поиск устройств...";
            this.StatusLabel.Visible = false;
            // 
            // lCurrentId
            // 
            this.lCurrentId.AutoSize = true;
            this.lCurrentId.Location = new System.Drawing.Point(3, 91);
            this.lCurrentId.Name = "lCurrentId";
            this.lCurrentId.Size = new System.Drawing.Size(144, 13);
            this.lCurrentId.TabIndex = 10;
            this.lCurrentId.Text = "Ранее присвоенный Id: нет";
            // 
            // cbCommunicatorList
            // 
            this.cbCommunicatorList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbCommunicatorList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCommunicatorList.FormattingEnabled = true;
            this.cbCommunicatorList.Location = new System.Drawing.Point(227, 108);
            this.cbCommunicatorList.Name = "cbCommunicatorList";
            this.cbCommunicatorList.Size = new System.Drawing.Size(210, 21);
            this.cbCommunicatorList.TabIndex = 11;
            this.cbCommunicatorList.SelectedIndexChanged += new System.EventHandler(this.SelectedCommunicatorChanged);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.pLower, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.pUpper, 0, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 141F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(449, 376);
            this.tableLayoutPanel.TabIndex = 12;
            // 
            // pLower
            // 
            this.pLower.Controls.Add(this.SelectButton);
            this.pLower.Controls.Add(this.CancelButton);
            this.pLower.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pLower.Location = new System.Drawing.Point(3, 344);
            this.pLower.Name = "pLower";
            this.pLower.Size = new System.Drawing.Size(443, 29);
            this.pLower.TabIndex = 13;
            // 
            // pUpper
            // 
            this.pUpper.Controls.Add(this.lHelp);
            this.pUpper.Controls.Add(this.lPort);
            this.pUpper.Controls.Add(this.cbCommunicatorList);
            this.pUpper.Controls.Add(this.lCurrentId);
            this.pUpper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pUpper.Location = new System.Drawing.Point(3, 3);
            this.pUpper.Name = "pUpper";
            this.pUpper.Size = new System.Drawing.Size(443, 135);
            this.pUpper.TabIndex = 13;
            // 
            // FormHartDiscovery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(449, 398);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.statusStrip);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(457, 300);
            this.Name = "FormHartDiscovery";
            this.ShowInTaskbar = false;
            this.Text = "Настройка HART";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.pLower.ResumeLayout(false);
            this.pUpper.ResumeLayout(false);
            this.pUpper.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Поля

        /// <summary>
        /// ID выбранного устройства
        /// </summary>
        public string mSelectedId { get; private set; }

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public FormHartDiscovery(string var)
        {
            InitializeComponent();

            // Stays null until a combo entry is chosen; OnFormClosing relies on the
            // null-conditional call for that case.
            this.devCommunicator = null;
            this.mSelectedId = string.Empty;

            // Заполнения списка доступных модемов
            cbCommunicatorList.Items.AddRange(GetHartCommunicatorsList());
            // The caller's value is shown as it is; a null argument adds nothing after the prefix.
            lCurrentId.Text = "Ранее присвоенный ID устройства: " + var;

            // Запретить выбор устройства
            SelectButton.Enabled = false;

            // The label is created hidden with its searching text; it is shown here, and
            // SelectedCommunicatorChanged later overwrites that text.
            StatusLabel.Visible = true;
        }

        /// <summary>
        /// Возвращает список работающих со средой модемов, поддерживающих HART
        /// </summary>
        /// <returns></returns>
        private string[] GetHartCommunicatorsList()
        {
            List<string> ret = new List<string>();

            // Keeps only objects that implement ILibraryControl and carry the "use hart" tag; the
            // combo stores their instance names, which SelectedCommunicatorChanged resolves back
            // through GetByName.
            foreach (object obj in ObjectsContainer.Instance.Objects)
            {
                ILibraryControl ctrl = obj as ILibraryControl;
                if (ctrl != null)
                    if (ctrl.PluginInfo.Tags.Contains("use hart"))
                        ret.Add(ctrl.InstanceName);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Обработка события - изменен выбранный коммуникатор
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectedCommunicatorChanged(object sender, EventArgs e)
        {
            StatusLabel.Text = "";

            // A negative index means no selection; the communicator reference is dropped, but the
            // discovery control already shown stays in place.
            if (this.cbCommunicatorList.SelectedIndex < 0)
            {
                StatusLabel.Text = "Выберите из списка порт, который соответствует подключенному HART-коммуникатору\r\n";

                this.devCommunicator = null;
                return;
            }

            // The cast assumes that every listed plugin also implements IHartCommunicator.
            this.devCommunicator = (IHartCommunicator)ObjectsContainer.Instance.GetByName(
                this.cbCommunicatorList.Items[this.cbCommunicatorList.SelectedIndex].ToString());

            // Подключить коммуникатор
            if (this.devCommunicator.Connect().Code != ExchangeResult.Codes.Success)
            {
                // On a failed connect the earlier discovery control and mSelectedId are left as
                // they were.
                StatusLabel.Text = "Ошибка при подключении устройства";
                return;
            }

            // если есть контрол - удалить
            if (discoveryControl != null)
            {
                // The previous communicator's control is removed and disposed before the new one
                // is requested.
                Controls.Remove(discoveryControl);
                discoveryControl.Dispose();
                discoveryControl = null;
            }

            // Инициализация контрола поиска устройств
            this.mSelectedId = string.Empty;
            // A new communicator invalidates any ID chosen earlier, so the ID is cleared and
            // Select stays disabled until the new control reports a device.
            this.SelectButton.Enabled = false;
            discoveryControl = this.devCommunicator.GetHartDiscoveryControl();
            // Row 1 is the 100% row between the fixed 141-pixel header row and the 35-pixel button
            // row, so the control takes all the remaining height.
            this.tableLayoutPanel.Controls.Add(discoveryControl, 0, 1);
            discoveryControl.Dock = DockStyle.Fill;

            IHartDiscoveryControl ctrl = (discoveryControl as IHartDiscoveryControl);
            ctrl.SelectedDeviceChanged += this.ControlDeviceChanged;

            ctrl.SetExchanger(null);
        }

        /// <summary>
        /// Обработка событий
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Null when no communicator was ever chosen, so the form can close without any
            // connection.
            this.devCommunicator?.Disconnect();
        }

        /// <summary>
        /// Обработка события - изменилось выбранное на контроле устройство
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ControlDeviceChanged(object sender, EventArgs e)
        {
            if (sender is IHartDiscoveryControl ctrl) 
                this.mSelectedId = ctrl.GetSelectedLongId();
            // An ID is accepted only at exactly 10 characters, so an empty or 9-character result
            // keeps Select disabled. A sender that is not an IHartDiscoveryControl keeps the
            // previous ID, but the button state is still recomputed.
            this.SelectButton.Enabled = !string.IsNullOrEmpty(this.mSelectedId) && this.mSelectedId.Length == 10;
        }
    }
}
