namespace ServiceApplication.Devices.Transducer
{
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class ControlTransducerInfo : UserControl
    {
        private IContainer components;
        private Label label1;
        private NumericUpDown numSignalMinimum;
        private Label label2;
        private NumericUpDown numSignalMaximum;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label7;
        private ComboBox cbSignalType;
        private Label label4;
        private Label label5;
        private NumericUpDown numResistance;
        private NumericUpDown numPowerSupplyVoltage;
        private DataTable mSignalType;
        private ITransducerInfo mInfo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.numSignalMinimum = new NumericUpDown();
            this.label2 = new Label();
            this.numSignalMaximum = new NumericUpDown();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.cbSignalType = new ComboBox();
            this.label7 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.numResistance = new NumericUpDown();
            this.numPowerSupplyVoltage = new NumericUpDown();
            ((ISupportInitialize)(this.numSignalMinimum)).BeginInit();
            ((ISupportInitialize)(this.numSignalMaximum)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.numResistance)).BeginInit();
            ((ISupportInitialize)(this.numPowerSupplyVoltage)).BeginInit();
            base.SuspendLayout();
            this.label1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Location = new Point(3, 0x21);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xbd, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Нижний предел выходного сигнала";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            this.numSignalMinimum.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.numSignalMinimum.DecimalPlaces = 1;
            this.numSignalMinimum.Location = new Point(0xc6, 30);
            this.numSignalMinimum.Name = "numSignalMinimum";
            this.numSignalMinimum.Size = new Size(0x90, 20);
            this.numSignalMinimum.TabIndex = 3;
            this.numSignalMinimum.ValueChanged += OnValueChanged;
            this.label2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Location = new Point(3, 0x3b);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0xbd, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Верхний предел выходного сигнала";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            this.numSignalMaximum.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.numSignalMaximum.DecimalPlaces = 1;
            this.numSignalMaximum.Location = new Point(0xc6, 0x38);
            this.numSignalMaximum.Name = "numSignalMaximum";
            this.numSignalMaximum.Size = new Size(0x90, 20);
            this.numSignalMaximum.TabIndex = 5;
            this.numSignalMaximum.ValueChanged += OnValueChanged;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.BackColor = Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150f));
            this.tableLayoutPanel1.Controls.Add(this.cbSignalType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.numSignalMaximum, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.numSignalMinimum, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.numResistance, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.numPowerSupplyVoltage, 1, 4);
            this.tableLayoutPanel1.Location = new Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(0x159, 0x83);
            this.tableLayoutPanel1.TabIndex = 0;
            this.cbSignalType.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.cbSignalType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSignalType.FormattingEnabled = true;
            this.cbSignalType.Location = new Point(0xc6, 3);
            this.cbSignalType.Name = "cbSignalType";
            this.cbSignalType.Size = new Size(0x90, 0x15);
            this.cbSignalType.TabIndex = 1;
            this.cbSignalType.SelectedIndexChanged += OnValueChanged;
            this.label7.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.label7.AutoSize = true;
            this.label7.BackColor = Color.Transparent;
            this.label7.Location = new Point(3, 7);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0xbd, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Тип выходного сигнала:";
            this.label7.TextAlign = ContentAlignment.MiddleLeft;
            this.label4.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.Location = new Point(3, 0x55);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0xbd, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Сопротивление нагрузки:";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            this.label5.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.Location = new Point(3, 0x6f);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0xbd, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Напряжение питания:";
            this.label5.TextAlign = ContentAlignment.MiddleLeft;
            this.numResistance.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.numResistance.Location = new Point(0xc6, 0x52);
            this.numResistance.Maximum = new decimal(new int[] { 0x989680, 0, 0, 0 });
            this.numResistance.Name = "numResistance";
            this.numResistance.Size = new Size(0x90, 20);
            this.numResistance.TabIndex = 13;
            this.numResistance.ValueChanged += OnValueChanged;
            this.numPowerSupplyVoltage.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.numPowerSupplyVoltage.Location = new Point(0xc6, 0x6c);
            this.numPowerSupplyVoltage.Name = "numPowerSupplyVoltage";
            this.numPowerSupplyVoltage.Size = new Size(0x90, 20);
            this.numPowerSupplyVoltage.TabIndex = 13;
            this.numPowerSupplyVoltage.ValueChanged += OnValueChanged;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ControlTransducerInfo";
            this.Size = new Size(0x15f, 0x89);
            ((ISupportInitialize)(this.numSignalMinimum)).EndInit();
            ((ISupportInitialize)(this.numSignalMaximum)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)(this.numResistance)).EndInit();
            ((ISupportInitialize)(this.numPowerSupplyVoltage)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
