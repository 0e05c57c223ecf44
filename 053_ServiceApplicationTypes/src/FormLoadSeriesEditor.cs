/*
 * Edits the point series stored for one Variable, which come from the tables def_series,
 * def_subranges and def_points. The constructor loads the rows for the variable's id into one
 * DataSet and links them with two relations. It also adds a local "autotable" that holds generated
 * values. After Load binds the grids, each selection change rebinds the subrange and point grids
 * to views of the current parent row. CheckData enables or disables OK after every edit, tab
 * change or selection change. When the form closes with OK, rows generated on the automated tab
 * are added, the three tables are written back through their adapters, and the current series is
 * serialized into mLoadValues, which callers read through LoadValues.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;

using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Types.Properties;

namespace ServiceApplication.Types
{
    /// <summary>
    /// The form keeps its state in the fields below: the DataSet with its three adapters, the XML
    /// result, an editing flag and two sort-glyph orders.
    /// </summary>
    public class FormLoadSeriesEditor : ServiceApplication.Core.CustomForm
    {
        /// <summary>
        /// BeforeDisposing runs before the disposing check, so options are saved both on explicit
        /// disposal and on a finalizer call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Any exception from the save is swallowed inside BeforeDisposing, so disposal of
            // components and of the base form still goes ahead.
            BeforeDisposing();
            
            if (disposing && components != null) 
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvSeries = new ServiceApplication.Types.MultiSortDataGridView();
            this.dgvSubranges = new ServiceApplication.Types.MultiSortDataGridView();
            this.cmsSubranges = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dgvPoints = new ServiceApplication.Types.MultiSortDataGridView();
            this.cbBackLoads = new System.Windows.Forms.CheckBox();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpNewLoad = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tpOldLoad = new System.Windows.Forms.TabPage();
            this.rtbLoadsView = new System.Windows.Forms.RichTextBox();
            this.tpAutomated = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.numRoundTo = new System.Windows.Forms.NumericUpDown();
            this.tbComment = new System.Windows.Forms.TextBox();
            this.cbRoundTo = new System.Windows.Forms.CheckBox();
            this.numPoints = new System.Windows.Forms.NumericUpDown();
            this.numUrv = new System.Windows.Forms.NumericUpDown();
            this.numLrv = new System.Windows.Forms.NumericUpDown();
            this.dgvAuto = new ServiceApplication.Types.MultiSortDataGridView();
            this.cbUnits = new System.Windows.Forms.ComboBox();
            this.lUnits = new System.Windows.Forms.Label();
            this.bOk = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSeries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubranges)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).BeginInit();
            this.tcMain.SuspendLayout();
            this.tpNewLoad.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tpOldLoad.SuspendLayout();
            this.tpAutomated.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRoundTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUrv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLrv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAuto)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(80, 13);
            label1.TabIndex = 1;
            label1.Text = "Комментарий:";
            // 
            // label2
            // 
            label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 32);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(33, 13);
            label2.TabIndex = 1;
            label2.Text = "ВПИ:";
            // 
            // label3
            // 
            label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 58);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(34, 13);
            label3.TabIndex = 1;
            label3.Text = "НПИ:";
            // 
            // label5
            // 
            label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(3, 84);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(100, 13);
            label5.TabIndex = 1;
            label5.Text = "Количество точек:";
            // 
            // dgvSeries
            // 
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
            this.dgvSeries.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSeries.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvSeries.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvSeries.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSeries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSeries.Location = new System.Drawing.Point(3, 3);
            this.dgvSeries.Name = "dgvSeries";
            this.tableLayoutPanel1.SetRowSpan(this.dgvSeries, 2);
            this.dgvSeries.Size = new System.Drawing.Size(519, 386);
            this.dgvSeries.StandardTab = true;
            this.dgvSeries.TabIndex = 1;
            this.dgvSeries.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.OnCellBeginEdit);
            this.dgvSeries.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.CellFormatting);
            this.dgvSeries.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
            this.dgvSeries.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellEndEdit);
            this.dgvSeries.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvSeries_CellValuePushed);
            this.dgvSeries.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataError);
            this.dgvSeries.SelectionChanged += new System.EventHandler(this.OnRowSelectionChanged);
            // 
            // dgvSubranges
            // 
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Beige;
            this.dgvSubranges.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSubranges.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvSubranges.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvSubranges.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSubranges.ContextMenuStrip = this.cmsSubranges;
            this.dgvSubranges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSubranges.Location = new System.Drawing.Point(528, 3);
            this.dgvSubranges.Name = "dgvSubranges";
            this.dgvSubranges.Size = new System.Drawing.Size(194, 194);
            this.dgvSubranges.StandardTab = true;
            this.dgvSubranges.TabIndex = 2;
            this.dgvSubranges.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.OnCellBeginEdit);
            this.dgvSubranges.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnColumnHeaderClick);
            this.dgvSubranges.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.CellFormatting);
            this.dgvSubranges.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
            this.dgvSubranges.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellEndEdit);
            this.dgvSubranges.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataError);
            // 
            // cmsSubranges
            // 
            this.cmsSubranges.Name = "cmsSubranges";
            this.cmsSubranges.Size = new System.Drawing.Size(61, 4);
            this.dgvSubranges.SelectionChanged += new System.EventHandler(this.OnRowSelectionChanged);
            // 
            // dgvPoints
            // 
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Beige;
            this.dgvPoints.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvPoints.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPoints.Location = new System.Drawing.Point(528, 203);
            this.dgvPoints.Name = "dgvPoints";
            this.dgvPoints.Size = new System.Drawing.Size(194, 186);
            this.dgvPoints.StandardTab = true;
            this.dgvPoints.TabIndex = 3;
            this.dgvPoints.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.OnCellBeginEdit);
            this.dgvPoints.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.CellFormatting);
            this.dgvPoints.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
            this.dgvPoints.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellEndEdit);
            this.dgvPoints.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataError);
            this.dgvPoints.SelectionChanged += new System.EventHandler(this.OnRowSelectionChanged);
            // 
            // cbBackLoads
            // 
            this.cbBackLoads.AutoSize = true;
            this.cbBackLoads.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbBackLoads.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.cbBackLoads.Location = new System.Drawing.Point(256, 9);
            this.cbBackLoads.Name = "cbBackLoads";
            this.cbBackLoads.Size = new System.Drawing.Size(147, 17);
            this.cbBackLoads.TabIndex = 1;
            this.cbBackLoads.Text = "Включать обратный ход";
            this.cbBackLoads.UseVisualStyleBackColor = true;
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpNewLoad);
            this.tcMain.Controls.Add(this.tpOldLoad);
            this.tcMain.Controls.Add(this.tpAutomated);
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.Location = new System.Drawing.Point(5, 5);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(739, 424);
            this.tcMain.TabIndex = 7;
            this.tcMain.SelectedIndexChanged += new System.EventHandler(this.OnTabChanged);
            // 
            // tpNewLoad
            // 
            this.tpNewLoad.Controls.Add(this.tableLayoutPanel1);
            this.tpNewLoad.Location = new System.Drawing.Point(4, 22);
            this.tpNewLoad.Name = "tpNewLoad";
            this.tpNewLoad.Padding = new System.Windows.Forms.Padding(3);
            this.tpNewLoad.Size = new System.Drawing.Size(731, 398);
            this.tpNewLoad.TabIndex = 0;
            this.tpNewLoad.Text = "Выбор нового ряда поверочных точек";
            this.tpNewLoad.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.Controls.Add(this.dgvPoints, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.dgvSeries, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgvSubranges, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(725, 392);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // tpOldLoad
            // 
            this.tpOldLoad.Controls.Add(this.rtbLoadsView);
            this.tpOldLoad.Location = new System.Drawing.Point(4, 22);
            this.tpOldLoad.Name = "tpOldLoad";
            this.tpOldLoad.Padding = new System.Windows.Forms.Padding(3);
            this.tpOldLoad.Size = new System.Drawing.Size(731, 398);
            this.tpOldLoad.TabIndex = 1;
            this.tpOldLoad.Text = "Просмотр текущего ряда";
            this.tpOldLoad.UseVisualStyleBackColor = true;
            // 
            // rtbLoadsView
            // 
            this.rtbLoadsView.BackColor = System.Drawing.SystemColors.Window;
            this.rtbLoadsView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbLoadsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbLoadsView.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.rtbLoadsView.Location = new System.Drawing.Point(3, 3);
            this.rtbLoadsView.Name = "rtbLoadsView";
            this.rtbLoadsView.ReadOnly = true;
            this.rtbLoadsView.Size = new System.Drawing.Size(725, 392);
            this.rtbLoadsView.TabIndex = 0;
            this.rtbLoadsView.Text = "-";
            // 
            // tpAutomated
            // 
            this.tpAutomated.Controls.Add(this.tableLayoutPanel2);
            this.tpAutomated.Location = new System.Drawing.Point(4, 22);
            this.tpAutomated.Name = "tpAutomated";
            this.tpAutomated.Padding = new System.Windows.Forms.Padding(3);
            this.tpAutomated.Size = new System.Drawing.Size(731, 398);
            this.tpAutomated.TabIndex = 2;
            this.tpAutomated.Text = "Авторазбиение";
            this.tpAutomated.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.49153F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70.50848F));
            this.tableLayoutPanel2.Controls.Add(label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.numRoundTo, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.tbComment, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.cbRoundTo, 0, 4);
            this.tableLayoutPanel2.Controls.Add(label2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.numPoints, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.numUrv, 1, 1);
            this.tableLayoutPanel2.Controls.Add(label5, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.numLrv, 1, 2);
            this.tableLayoutPanel2.Controls.Add(label3, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.dgvAuto, 2, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 6;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(725, 392);
            this.tableLayoutPanel2.TabIndex = 7;
            // 
            // numRoundTo
            // 
            this.numRoundTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numRoundTo.Location = new System.Drawing.Point(109, 107);
            this.numRoundTo.Name = "numRoundTo";
            this.numRoundTo.Size = new System.Drawing.Size(176, 20);
            this.numRoundTo.TabIndex = 6;
            this.numRoundTo.ValueChanged += new System.EventHandler(this.OnAutoSetupChange);
            // 
            // tbComment
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.tbComment, 2);
            this.tbComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbComment.Location = new System.Drawing.Point(109, 3);
            this.tbComment.MaxLength = 255;
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new System.Drawing.Size(613, 20);
            this.tbComment.TabIndex = 0;
            this.tbComment.Text = "<комментарий>";
            // 
            // cbRoundTo
            // 
            this.cbRoundTo.AutoSize = true;
            this.cbRoundTo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbRoundTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.cbRoundTo.Location = new System.Drawing.Point(3, 108);
            this.cbRoundTo.Name = "cbRoundTo";
            this.cbRoundTo.Size = new System.Drawing.Size(97, 17);
            this.cbRoundTo.TabIndex = 5;
            this.cbRoundTo.Text = "Округлять до:";
            this.cbRoundTo.UseVisualStyleBackColor = true;
            this.cbRoundTo.CheckedChanged += new System.EventHandler(this.OnAutoSetupChange);
            // 
            // numPoints
            // 
            this.numPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numPoints.Location = new System.Drawing.Point(109, 81);
            this.numPoints.Name = "numPoints";
            this.numPoints.Size = new System.Drawing.Size(176, 20);
            this.numPoints.TabIndex = 4;
            this.numPoints.ValueChanged += new System.EventHandler(this.OnAutoSetupChange);
            // 
            // numUrv
            // 
            this.numUrv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numUrv.Location = new System.Drawing.Point(109, 29);
            this.numUrv.Name = "numUrv";
            this.numUrv.Size = new System.Drawing.Size(176, 20);
            this.numUrv.TabIndex = 2;
            this.numUrv.ValueChanged += new System.EventHandler(this.OnAutoSetupChange);
            // 
            // numLrv
            // 
            this.numLrv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numLrv.Location = new System.Drawing.Point(109, 55);
            this.numLrv.Name = "numLrv";
            this.numLrv.Size = new System.Drawing.Size(176, 20);
            this.numLrv.TabIndex = 2;
            this.numLrv.ValueChanged += new System.EventHandler(this.OnAutoSetupChange);
            // 
            // dgvAuto
            // 
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.Beige;
            this.dgvAuto.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvAuto.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvAuto.BackgroundColor = System.Drawing.Color.White;
            this.dgvAuto.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvAuto.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAuto.Location = new System.Drawing.Point(291, 29);
            this.dgvAuto.Name = "dgvAuto";
            this.tableLayoutPanel2.SetRowSpan(this.dgvAuto, 5);
            this.dgvAuto.Size = new System.Drawing.Size(431, 360);
            this.dgvAuto.TabIndex = 7;
            this.dgvAuto.SelectionChanged += new System.EventHandler(this.OnRowSelectionChanged);
            // 
            // cbUnits
            // 
            this.cbUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.cbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnits.FormattingEnabled = true;
            this.cbUnits.Location = new System.Drawing.Point(55, 7);
            this.cbUnits.Name = "cbUnits";
            this.cbUnits.Size = new System.Drawing.Size(195, 21);
            this.cbUnits.TabIndex = 0;
            // 
            // lUnits
            // 
            this.lUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.lUnits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lUnits.AutoSize = true;
            this.lUnits.Location = new System.Drawing.Point(3, 11);
            this.lUnits.Name = "lUnits";
            this.lUnits.Size = new System.Drawing.Size(46, 13);
            this.lUnits.TabIndex = 9;
            this.lUnits.Text = "Ед.изм.";
            // 
            // bOk
            // 
            this.bOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.bOk.BackColor = System.Drawing.Color.Transparent;
            this.bOk.Cursor = System.Windows.Forms.Cursors.Default;
            this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.bOk.Location = new System.Drawing.Point(580, 6);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 23);
            this.bOk.TabIndex = 2;
            this.bOk.Text = "Ok";
            this.bOk.UseVisualStyleBackColor = true;
            // 
            // bCancel
            // 
            this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.bCancel.BackColor = System.Drawing.Color.Transparent;
            this.bCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.bCancel.Location = new System.Drawing.Point(661, 6);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 10;
            this.bCancel.Text = "Отмена";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 6;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.lUnits, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.cbUnits, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.bOk, 4, 0);
            this.tableLayoutPanel3.Controls.Add(this.bCancel, 5, 0);
            this.tableLayoutPanel3.Controls.Add(this.cbBackLoads, 2, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(5, 429);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(739, 36);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // FormLoadSeriesEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(749, 470);
            this.Controls.Add(this.tcMain);
            this.Controls.Add(this.tableLayoutPanel3);
            this.MinimizeBox = false;
            this.Name = "FormLoadSeriesEditor";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ряд поверочных точек";
            this.Load += new System.EventHandler(this.FormLoadSeriesEditor_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLoadSeriesEditor_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSeries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubranges)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).EndInit();
            this.tcMain.ResumeLayout(false);
            this.tpNewLoad.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tpOldLoad.ResumeLayout(false);
            this.tpAutomated.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRoundTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUrv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLrv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAuto)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Owns cmsSubranges, which the designer creates with this container; it is disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Bound to the def_series table of mLoads; its current row selects which subranges and
        /// points the two child grids show.
        /// </summary>
        private ServiceApplication.Types.MultiSortDataGridView dgvSeries;
        /// <summary>
        /// Shows a filtered DataView of def_subranges, which ShowChildren replaces on every series
        /// selection change.
        /// </summary>
        private ServiceApplication.Types.MultiSortDataGridView dgvSubranges;
        /// <summary>
        /// Shows a filtered DataView of def_points for the current subrange; its SortFilter also
        /// orders the points in the saved XML.
        /// </summary>
        private ServiceApplication.Types.MultiSortDataGridView dgvPoints;
        /// <summary>
        /// Its state is written as the "back" attribute of the range node; ShowUnits(false) forces
        /// it to checked.
        /// </summary>
        private System.Windows.Forms.CheckBox cbBackLoads;
        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpNewLoad;
        private System.Windows.Forms.TabPage tpOldLoad;
        /// <summary>
        /// Filled from var.AvailableUnits in the constructor; SelectedUnits casts the selected item
        /// back to HartUnits.
        /// </summary>
        private System.Windows.Forms.ComboBox cbUnits;
        private System.Windows.Forms.Label lUnits;
        /// <summary>
        /// Its DialogResult is OK, so a click closes the form through
        /// FormLoadSeriesEditor_FormClosing; only CheckData enables it.
        /// </summary>
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.ContextMenuStrip cmsSubranges;
        private System.Windows.Forms.TabPage tpAutomated;
        private System.Windows.Forms.NumericUpDown numPoints;
        private System.Windows.Forms.NumericUpDown numLrv;
        private System.Windows.Forms.NumericUpDown numUrv;
        private System.Windows.Forms.TextBox tbComment;
        private System.Windows.Forms.NumericUpDown numRoundTo;
        private System.Windows.Forms.CheckBox cbRoundTo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Bound to "autotable" in Load; it lists the values produced by OnAutoSetupChange.
        /// </summary>
        private ServiceApplication.Types.MultiSortDataGridView dgvAuto;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.RichTextBox rtbLoadsView;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Holds the three database tables, the local "autotable" and relation1/relation2; every
        /// grid binds to data in this set.
        /// </summary>
        private DataSet mLoads;
        /// <summary>
        /// Starts as var.XmlLoadSeries or as an empty data element, and is rebuilt only on a
        /// successful OK close.
        /// </summary>
        private XmlDocument mLoadValues;
        /// <summary>
        /// The three adapters come out of GetTable in the constructor and are passed back to
        /// UpdateTable in the closing handler; they stay null if loading failed.
        /// </summary>
        private System.Data.Common.DataAdapter mdaGroups;
        private System.Data.Common.DataAdapter mdaSubranges;
        private System.Data.Common.DataAdapter mdaPoints;
        /// <summary>
        /// Set to true by CellBeginEdit and to false at the end of CellEndEdit; while it is true,
        /// CheckData keeps OK disabled.
        /// </summary>
        private bool mEditingMode;
        /// <summary>
        /// Cycled by clicks on the subrange grid headers, and used only to set the sort glyph on
        /// those headers.
        /// </summary>
        private SortOrder mSubrangeUrvOrder;
        private SortOrder mSubrangeLrvOrder;

        /// <summary>
        /// Builds the DataSet and loads it from the database, then fills the units list, sets up
        /// the XML result and the numeric limits for the automated tab. Database errors are logged
        /// and not rethrown, so the form can still open with empty tables.
        /// </summary>
        public FormLoadSeriesEditor(Variable var)
        {
            InitializeComponent();

            try
            {
                // The tables are created from templates first, so the DataSet has all three tables
                // even when the database cannot be opened.
                mLoads = new DataSet("loads");
                mLoads.Tables.Add(Database.Instance.GetTableTemplate("def_series"));
                mLoads.Tables.Add(Database.Instance.GetTableTemplate("def_subranges"));
                mLoads.Tables.Add(Database.Instance.GetTableTemplate("def_points"));

                // Open is paired with the Close in the finally block below; both take this form as
                // argument. A failed Open throws, and the outer catch logs it.
                DatabaseResult result = Database.Instance.Open(this);
                if (result)
                {
                    try
                    {
                        if (Database.Instance.IsConnectionValid)
                        {
                            // The variable id is converted to text and any single quote in it is
                            // doubled before it goes inside the quoted SQL literal. GetTable fills
                            // the named table in mLoads and returns the adapter used later for
                            // saving.
                            result = Database.Instance.GetTable(string.Format("select * from def_series where varId = '{0}';", Convert.ToString(var.VarId).Replace("'", "''")), mLoads, "def_series", out mdaGroups);
                            // Defaults together with AllowDBNull = false mean a row added in the
                            // grid gets 0, an empty comment and HartUnits.None instead of nulls.
                            mLoads.Tables["def_series"].Columns["units"].DefaultValue = (int)HartUnits.None;
                            mLoads.Tables["def_series"].Columns["comment"].DefaultValue = string.Empty;
                            mLoads.Tables["def_series"].Columns["urv"].DefaultValue = 0.0;
                            mLoads.Tables["def_series"].Columns["lrv"].DefaultValue = 0.0;
                            mLoads.Tables["def_series"].Columns["units"].AllowDBNull = false;
                            mLoads.Tables["def_series"].Columns["comment"].AllowDBNull = false;
                            mLoads.Tables["def_series"].Columns["urv"].AllowDBNull = false;
                            mLoads.Tables["def_series"].Columns["lrv"].AllowDBNull = false;

                            // The loaded series keys form the IN list for the subrange query; the
                            // same list is cleared and reused for the subrange keys at the next
                            // step.
                            List<string> seriesIds = new List<string>();
                            foreach (DataRow row in mLoads.Tables["def_series"].Rows)
                            {
                                seriesIds.Add(string.Format("'{0}'", row["seriesId"]));
                            }
                            {
                                // A fixed placeholder key keeps the IN list from being empty when
                                // no series were loaded, so the statement has at least one
                                // element.
                                string condition = "'{00000000-0000-0000-0000-000000000000}'";
                                if (seriesIds.Count > 0)
                                {
                                    condition = string.Join(",", seriesIds.ToArray());
                                }
                                result = Database.Instance.GetTable(string.Format("select * from def_subranges where seriesId in ({0});", condition), mLoads, "def_subranges", out mdaSubranges);
                                mLoads.Tables["def_subranges"].Columns["urv"].DefaultValue = 0.0;
                                mLoads.Tables["def_subranges"].Columns["lrv"].DefaultValue = 0.0;
                                mLoads.Tables["def_subranges"].Columns["urv"].AllowDBNull = false;
                                mLoads.Tables["def_subranges"].Columns["lrv"].AllowDBNull = false;

                                seriesIds.Clear();
                                foreach (DataRow row in mLoads.Tables["def_subranges"].Rows)
                                {
                                    seriesIds.Add(string.Format("'{0}'", row["subrangeId"]));
                                }
                                if (seriesIds.Count > 0)
                                {
                                    condition = string.Join(",", seriesIds.ToArray());
                                }
                                else
                                {
                                    condition = "'{00000000-0000-0000-0000-000000000000}'";
                                }
                                // Points are loaded only for the subranges just loaded, just as
                                // subranges were loaded only for the loaded series.
                                result = Database.Instance.GetTable(string.Format("select * from def_points where subrangeId in ({0});", condition), mLoads, "def_points", out mdaPoints);
                                mLoads.Tables["def_points"].Columns["value"].DefaultValue = 0.0;
                                mLoads.Tables["def_points"].Columns["value"].AllowDBNull = false;

                                // The same handler gives every new row in each of the three tables
                                // a fresh Guid key, whether the row is added from a grid or
                                // through NewRow in code.
                                mLoads.Tables["def_series"].TableNewRow += FormLoadSeriesEditor_TableNewRow;
                                mLoads.Tables["def_subranges"].TableNewRow += new DataTableNewRowEventHandler(FormLoadSeriesEditor_TableNewRow);
                                mLoads.Tables["def_points"].TableNewRow += new DataTableNewRowEventHandler(FormLoadSeriesEditor_TableNewRow);
                                // These relations keep subranges and points tied to their parents.
                                // Adding them requires every loaded child row to have its parent
                                // loaded too.
                                mLoads.Relations.Add("relation1", mLoads.Tables["def_series"].Columns["seriesId"], mLoads.Tables["def_subranges"].Columns["seriesId"]);
                                mLoads.Relations.Add("relation2", mLoads.Tables["def_subranges"].Columns["subrangeId"], mLoads.Tables["def_points"].Columns["subrangeId"]);
                            }
                        }
                    }
                    catch (Exception E)
                    {
                        // Load errors are logged here; the finally block still closes the
                        // connection opened above.
                        Core.Logger.EventLogger.Instance.Log(E);
                    }
                    finally
                    {
                        result = Database.Instance.Close(this);
                    }
                }
                else
                {
                    throw new Exception("База данных не настроена");
                }
            }
            catch (Exception E)
            {
                Core.Logger.EventLogger.Instance.Log(E);
            }

            // Every available unit is listed and the first one is preselected.
            cbUnits.Items.Clear();
            foreach (HartUnits item in var.AvailableUnits)
            {
                cbUnits.Items.Add(item);
            }
            cbUnits.SelectedIndex = 0;

            // When only one unit is available there is nothing to choose, so the combo box and its
            // label are disabled.
            if (cbUnits.Items.Count == 1)
            {
                cbUnits.Enabled = false;
                lUnits.Enabled = false;
            }

            // Existing XML is kept as the starting result, and its XSLT rendering is put into the
            // read-only text box.
            if (var.XmlLoadSeries != null)
            {
                mLoadValues = var.XmlLoadSeries;
                rtbLoadsView.Text = Transform(mLoadValues.InnerXml, Resources.LoadSeriesTransform);
                tcMain.SelectedTab = tpOldLoad;
            }
            else
            {
                mLoadValues = new XmlDocument();
                mLoadValues.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><data/>");
            }
            // New series rows take the variable's id through this default, which ties them to this
            // variable when saved.
            mLoads.Tables["def_series"].Columns["varId"].DefaultValue = var.VarId;

            mSubrangeLrvOrder = SortOrder.None;
            mSubrangeUrvOrder = SortOrder.None;

            // After this removal the tab control holds only the new-series and automated tabs,
            // even when the XML view was selected above.
            tcMain.TabPages.Remove(tpOldLoad);

            // This first check runs before any grid is bound, so on the new-series tab it leaves
            // OK disabled.
            CheckData();

            // "autotable" has no adapter and is never written to the database; its values are
            // copied into def_points only when the form closes with OK.
            mLoads.Tables.Add("autotable");

            mLoads.Tables["autotable"].Columns.Add("value", typeof(System.Double));

            // Upper and lower limits accept any decimal value, shown with three decimals.
            numLrv.DecimalPlaces = 3;
            numLrv.Minimum = decimal.MinValue;
            numLrv.Maximum = decimal.MaxValue;

            numUrv.DecimalPlaces = 3;
            numUrv.Minimum = decimal.MinValue;
            numUrv.Maximum = decimal.MaxValue;

            // At least 2 points keeps the divisor in OnAutoSetupChange (points − 1) at 1 or more.
            numPoints.Minimum = 2;
            numPoints.Maximum = 1000;
            numPoints.DecimalPlaces = 0;

            // The rounding control gives 0 to 3 decimal places for Math.Round in
            // OnAutoSetupChange.
            numRoundTo.Minimum = 0;
            numRoundTo.Maximum = 3;
            numRoundTo.DecimalPlaces = 0;
        }

        /// <summary>
        /// Saves the shared Options container; any failure is ignored so that closing the form
        /// cannot fail here.
        /// </summary>
        private void BeforeDisposing()
        {
            try
            {
                Core.SavedContainer<Options>.Save();
            }
            catch { }
        }

        /// <summary>
        /// A single handler serves all three tables, and the table of the new row decides which key
        /// column gets a new Guid. Code that needs a known key, like the closing handler,
        /// overwrites it after NewRow.
        /// </summary>
        private void FormLoadSeriesEditor_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            if (e.Row.Table == mLoads.Tables["def_series"])
            {
                e.Row["seriesId"] = Guid.NewGuid();
            }
            if (e.Row.Table == mLoads.Tables["def_subranges"])
            {
                e.Row["subrangeId"] = Guid.NewGuid();
            }
            if (e.Row.Table == mLoads.Tables["def_points"])
            {
                e.Row["pointId"] = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Does nothing unless the dialog result is OK. On OK it adds the generated rows when the
        /// automated tab is active, then saves the three tables, then rebuilds the XML from the
        /// current series. Exceptions outside the database block are swallowed, so closing always
        /// proceeds.
        /// </summary>
        private void FormLoadSeriesEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Starts as Failed, so result stays false if an exception is thrown before the first
            // Open.
            DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                if (DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The automated tab gives one new series and one subrange, both with the same
                    // lrv/urv, and one point for each row of "autotable".
                    if (tcMain.SelectedTab == tpAutomated)
                    {
                        Guid seriesId = Guid.NewGuid();
                        Guid subrangeId = Guid.NewGuid();
                        double lrv = Convert.ToDouble(numLrv.Value);
                        double urv = Convert.ToDouble(numUrv.Value);
                        // NewRow has already assigned a random seriesId through TableNewRow; it is
                        // replaced with the local seriesId so that the subrange below can refer to
                        // it.
                        DataRow newSeries = mLoads.Tables["def_series"].NewRow();
                        newSeries["seriesId"] = seriesId;
                        newSeries["units"] = SelectedUnits;
                        newSeries["lrv"] = lrv;
                        newSeries["urv"] = urv;
                        newSeries["comment"] = tbComment.Text;
                        mLoads.Tables["def_series"].Rows.Add(newSeries);
                        DataRow newSubrange = mLoads.Tables["def_subranges"].NewRow();
                        newSubrange["subrangeId"] = subrangeId;
                        newSubrange["seriesId"] = seriesId;
                        newSubrange["lrv"] = lrv;
                        newSubrange["urv"] = urv;
                        mLoads.Tables["def_subranges"].Rows.Add(newSubrange);
                        foreach (DataRow row in mLoads.Tables["autotable"].Rows)
                        {
                            DataRow newPoint = mLoads.Tables["def_points"].NewRow();
                            newPoint["pointId"] = Guid.NewGuid();
                            newPoint["subrangeId"] = subrangeId;
                            newPoint["value"] = row["value"];
                            mLoads.Tables["def_points"].Rows.Add(newPoint);
                        }
                        // The points grid takes the sort of the automated grid, so the XML built
                        // below lists points in the order the automated grid showed them.
                        dgvPoints.SortFilter = dgvAuto.SortFilter;

                        // Making the new series current is what makes the XML block below
                        // serialize it; if no row matches, the previous current row is used.
                        foreach (DataGridViewRow row in dgvSeries.Rows)
                        {
                            DataRowView view = row.DataBoundItem as DataRowView;
                            Guid guid = new Guid(Convert.ToString(view["seriesId"]));
                            if (guid == seriesId)
                            {
                                dgvSeries.CurrentCell = row.Cells["lrv"];
                                break;
                            }
                        }
                    }
                    // Each UpdateTable runs only when the previous step succeeded, and series are
                    // written before subranges, which are written before points.
                    try
                    {
                        result = Database.Instance.Open(this);
                        if (result)
                        {
                            result = Database.Instance.UpdateTable(mLoads, "def_series", mdaGroups);
                        }
                        if (result)
                        {
                            result = Database.Instance.UpdateTable(mLoads, "def_subranges", mdaSubranges);
                        }
                        if (result)
                        {
                            result = Database.Instance.UpdateTable(mLoads, "def_points", mdaPoints);
                        }
                    }
                    catch (Exception E)
                    {
                        Core.Logger.EventLogger.Instance.Log(E);
                        result = DatabaseResult.With(DatabaseResult.Codes.Failed);
                    }
                    finally
                    {
                        // Close always runs. Its result replaces result only when everything
                        // before it succeeded, so an earlier failure is what gets reported.
                        DatabaseResult closeResult = Database.Instance.Close(this);
                        if (result)
                        {
                            result = closeResult;
                        }
                    }

                    // On failure the user sees an error and DialogResult turns into Cancel; the
                    // close itself is not cancelled, and the XML is left as it was.
                    if (!result)
                    {
                        MessageBox.Show("Не удалось сохранить изменения в базе данных.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }

                    // At this point result holds the outcome of the updates and of Close. The XML
                    // is rebuilt only when the grid has a current series.
                    if (dgvSeries.CurrentRow != null && result)
                    {
                        // The output shape is data → range (urv, lrv, comment, back, units) →
                        // subrange (urv, lrv, units) → point (text value, units). Every number is
                        // rounded to 3 decimals in invariant culture, so 12.34567 is written as
                        // "12.346".
                        DataRow row = (dgvSeries.CurrentRow.DataBoundItem as DataRowView).Row;
                        mLoadValues.DocumentElement.RemoveAll();
                        XmlNode rangeNode = mLoadValues.CreateElement("range");
                        mLoadValues.DocumentElement.AppendChild(rangeNode);
                        AddAttribute(mLoadValues, rangeNode, "urv", Convert.ToString(Math.Round(Convert.ToDouble(row["urv"]), 3), System.Globalization.CultureInfo.InvariantCulture));
                        AddAttribute(mLoadValues, rangeNode, "lrv", Convert.ToString(Math.Round(Convert.ToDouble(row["lrv"]), 3), System.Globalization.CultureInfo.InvariantCulture));
                        AddAttribute(mLoadValues, rangeNode, "comment", Convert.ToString(row["comment"]));
                        AddAttribute(mLoadValues, rangeNode, "back", cbBackLoads.Checked.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        // When the units selector is hidden, the attribute gets HartUnits.None in
                        // place of the selected unit.
                        AddAttribute(mLoadValues, rangeNode, "units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(cbUnits.Visible ? SelectedUnits : HartUnits.None));
                        // Only subranges of this series that are not deleted are used, in the
                        // subrange grid's current sort order.
                        DataView subranges = new DataView(mLoads.Tables["def_subranges"], string.Format("seriesId = '{0}'", row["seriesId"]), dgvSubranges.SortFilter, DataViewRowState.CurrentRows);
                        foreach (DataRowView subrange in subranges)
                        {
                            XmlNode subrangeNode = mLoadValues.CreateElement("subrange");
                            rangeNode.AppendChild(subrangeNode);
                            AddAttribute(mLoadValues, subrangeNode, "urv", Convert.ToString(Math.Round(Convert.ToDouble(subrange["urv"]), 3), System.Globalization.CultureInfo.InvariantCulture));
                            AddAttribute(mLoadValues, subrangeNode, "lrv", Convert.ToString(Math.Round(Convert.ToDouble(subrange["lrv"]), 3), System.Globalization.CultureInfo.InvariantCulture));
                            AddAttribute(mLoadValues, subrangeNode, "units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(cbUnits.Visible ? SelectedUnits : HartUnits.None));
                            // Points are filtered by subrange key and ordered by the point grid's
                            // sort, which the automated path set from dgvAuto above.
                            DataView values = new DataView(mLoads.Tables["def_points"], string.Format("subrangeId = '{0}'", subrange["subrangeId"]), dgvPoints.SortFilter, DataViewRowState.CurrentRows);
                            foreach (DataRowView point in values)
                            {
                                XmlNode pointNode = mLoadValues.CreateElement("point");
                                subrangeNode.AppendChild(pointNode);
                                pointNode.InnerText = Convert.ToString(Math.Round(Convert.ToDouble(point["value"]), 3), System.Globalization.CultureInfo.InvariantCulture);
                                AddAttribute(mLoadValues, pointNode, "units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(cbUnits.Visible ? SelectedUnits : HartUnits.None));
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Creates the attribute in xmlDoc and appends it to the node; if the node already has an
        /// attribute with that name, the new one replaces it.
        /// </summary>
        private void AddAttribute(XmlDocument xmlDoc, XmlNode xmlNode, string attributeName, string attributeValue)
        {
            XmlAttribute attribute = xmlDoc.CreateAttribute(attributeName);
            attribute.Value = attributeValue;
            xmlNode.Attributes.Append(attribute);
        }

        /// <summary>
        /// Read by the caller after the dialog closes. It holds rebuilt XML only after a successful
        /// OK close with a current series; otherwise it is the variable's XML or the empty
        /// document.
        /// </summary>
        public XmlDocument LoadValues { get { return mLoadValues; } }

        /// <summary>
        /// Gives HartUnits.None when nothing is selected in the units box.
        /// </summary>
        public HartUnits SelectedUnits { get { if (cbUnits.SelectedItem != null) return (HartUnits)cbUnits.SelectedItem; else return HartUnits.None; } }

        /// <summary>
        /// Builds the columns by hand with AutoGenerateColumns false, so each grid shows only the
        /// listed fields. The series grid binds through the DataSet and "def_series"; the child
        /// grids get plain views, which ShowChildren then replaces. The final call filters them for
        /// the first current series.
        /// </summary>
        private void FormLoadSeriesEditor_Load(object sender, EventArgs e)
        {
            dgvSeries.AutoGenerateColumns = false;

            DataGridViewTextBoxColumn column1 = new DataGridViewTextBoxColumn();
            column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            column1.DataPropertyName = "lrv";
            column1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column1.HeaderText = "НПИ";
            column1.Name = column1.DataPropertyName;
            // With Programmatic sort mode, clicking a header does not make the grid sort itself.
            column1.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvSeries.Columns.Add(column1);

            DataGridViewTextBoxColumn column2 = new DataGridViewTextBoxColumn();
            column2.DataPropertyName = "urv";
            column2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column2.HeaderText = "ВПИ";
            column2.Name = column2.DataPropertyName;
            column2.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvSeries.Columns.Add(column2);
            // Set after Add: Mono sizes an AllCells column on Add before the new-row line has its cell.
            column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
            column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column3.DataPropertyName = "comment";
            column3.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            column3.HeaderText = "Комментарий";
            column3.Name = column3.DataPropertyName;
            column3.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvSeries.Columns.Add(column3);

            dgvSeries.DataSource = mLoads;
            dgvSeries.DataMember = "def_series";

            DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
            column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // Equal fill weights split the subrange grid's width evenly between its two columns.
            column4.FillWeight = 50;
            column4.DataPropertyName = "lrv";
            column4.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column4.HeaderText = "НПИ";
            column4.Name = column4.DataPropertyName;
            column4.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvSubranges.Columns.Add(column4);

            DataGridViewTextBoxColumn column5 = new DataGridViewTextBoxColumn();
            column5.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column5.FillWeight = 50;
            column5.DataPropertyName = "urv";
            column5.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column5.HeaderText = "ВПИ";
            column5.Name = column5.DataPropertyName;
            column5.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvSubranges.Columns.Add(column5);
            dgvSubranges.AutoGenerateColumns = false;
            // Mono cannot bind the relation paths (def_series.relation1...) while a parent list is
            // empty, so the child grids show views that follow the selected parent (ShowChildren).
            dgvSubranges.DataSource = new DataView(mLoads.Tables["def_subranges"]);

            DataGridViewTextBoxColumn column6 = new DataGridViewTextBoxColumn();
            column6.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column6.DataPropertyName = "value";
            column6.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column6.HeaderText = "Точка";
            column6.Name = column6.DataPropertyName;
            column6.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvPoints.Columns.Add(column6);
            dgvPoints.AutoGenerateColumns = false;
            dgvPoints.DataSource = new DataView(mLoads.Tables["def_points"]);

            dgvAuto.AutoGenerateColumns = false;
            DataGridViewTextBoxColumn column7 = new DataGridViewTextBoxColumn();
            column7.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column7.DataPropertyName = "value";
            column7.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column7.HeaderText = "Поверочные точки";
            column7.Name = column7.DataPropertyName;
            column7.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvAuto.Columns.Add(column7);
            dgvAuto.DataSource = mLoads;
            dgvAuto.DataMember = "autotable";
            // This call runs only after both child grids have a DataSource, so ShowChildren
            // filters them instead of returning early.
            OnRowSelectionChanged(dgvSeries, EventArgs.Empty);
        }

        /// <summary>
        /// A series change refreshes subranges first and points second, so the points follow the
        /// subrange that has just become current. A subrange change refreshes only points; a change
        /// in the points or automated grid only rechecks OK.
        /// </summary>
        private void OnRowSelectionChanged(object sender, EventArgs e)
        {
            if (sender == dgvSeries)
            {
                ShowChildren(dgvSeries, "seriesId", dgvSubranges, "def_subranges");
            }
            if (sender == dgvSeries || sender == dgvSubranges)
            {
                ShowChildren(dgvSubranges, "subrangeId", dgvPoints, "def_points");
            }
            CheckData();
        }

        /// <summary>
        /// The child grid shows the rows of the parent grid's current row, in its own sort order;
        /// rows added in the child grid take that parent's key. A new view is bound each time,
        /// because Mono's grid neither redraws on a changed filter nor drops its pending new row.
        /// </summary>
        private void ShowChildren(DataGridView parent, string key, MultiSortDataGridView child, string childTable)
        {
            // The series grid raises SelectionChanged while it is bound, before the child grids are.
            if (child.DataSource == null)
            {
                return;
            }
            // When the current row is the new-row line or there is none, id is null.
            DataRowView row = (parent.CurrentRow == null || parent.CurrentRow.IsNewRow) ? null : parent.CurrentRow.DataBoundItem as DataRowView;
            object id = row == null ? null : row[key];
            // New child rows take this parent key as their default; with no parent the default is
            // DBNull.
            mLoads.Tables[childTable].Columns[key].DefaultValue = id ?? DBNull.Value;
            // The child's own SortFilter is passed as the view's sort, so its order survives the
            // rebind.
            child.DataSource = new DataView(mLoads.Tables[childTable], string.Format("{0} = '{1}'", key, id ?? Guid.Empty), child.SortFilter, DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// Disables OK as soon as editing starts; CellEndEdit clears the flag.
        /// </summary>
        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            mEditingMode = true;
            CheckData();
        }

        /// <summary>
        /// Clamps the edited value into its parent's range. A subrange value is clamped into the
        /// selected series, and a point value into the selected subrange. If the parent has lrv 10
        /// and urv 0, the two are swapped to 0..10, then 12 becomes 10 and −3 becomes 0. The same
        /// clamp applies whichever column was edited.
        /// </summary>
        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (sender == dgvSubranges)
            {
                int count = dgvSeries.SelectedCells.Count;
                if (count > 0)
                {
                    if (dgvSeries.SelectedCells[0].OwningRow.DataBoundItem == null)
                    {
                        return;
                    }
                    // The series bounds come from the bound DataRowView, while the point case
                    // below reads the subrange bounds from the grid cells.
                    double urv = (double)(dgvSeries.SelectedCells[0].OwningRow.DataBoundItem as DataRowView)["urv"];
                    double lrv = (double)(dgvSeries.SelectedCells[0].OwningRow.DataBoundItem as DataRowView)["lrv"];
                    if (lrv > urv)
                    {
                        double temp = lrv;
                        lrv = urv;
                        urv = temp;
                    }
                    if ((double)dgvSubranges[e.ColumnIndex, e.RowIndex].Value > urv)
                    {
                        dgvSubranges[e.ColumnIndex, e.RowIndex].Value = urv;
                    }
                    if ((double)dgvSubranges[e.ColumnIndex, e.RowIndex].Value < lrv)
                    {
                        dgvSubranges[e.ColumnIndex, e.RowIndex].Value = lrv;
                    }
                }
            }
            else if (sender == dgvPoints)
            {
                int count = dgvSubranges.SelectedCells.Count;
                if (count > 0)
                {
                    if (dgvSubranges.SelectedCells[0].OwningRow.Cells["urv"].Value == null || dgvSubranges.SelectedCells[0].OwningRow.Cells["lrv"].Value == null) {
                        return;
                    }
                    double urv = (double)dgvSubranges.SelectedCells[0].OwningRow.Cells["urv"].Value;
                    double lrv = (double)dgvSubranges.SelectedCells[0].OwningRow.Cells["lrv"].Value;
                    if (lrv > urv)
                    {
                        double temp = lrv;
                        lrv = urv;
                        urv = temp;
                    }
                    if ((double)dgvPoints[e.ColumnIndex, e.RowIndex].Value > urv)
                    {
                        dgvPoints[e.ColumnIndex, e.RowIndex].Value = urv;
                    }
                    if ((double)dgvPoints[e.ColumnIndex, e.RowIndex].Value < lrv)
                    {
                        dgvPoints[e.ColumnIndex, e.RowIndex].Value = lrv;
                    }
                }
            }
            mEditingMode = false;
            CheckData();
        }

        /// <summary>
        /// OK is enabled only when no cell is being edited and the active tab has something
        /// complete. On the new-series tab that means a real current series, subrange and point
        /// row; on the automated tab, at least three grid rows.
        /// </summary>
        private void CheckData()
        {
            bool autoCheck = true;

            if (mEditingMode)
            {
                autoCheck = false;
            }
            else if (tcMain.SelectedTab == tpOldLoad)
            {
                autoCheck = false;
            }
            else if (tcMain.SelectedTab == tpNewLoad)
            {
                if (dgvSeries.CurrentRow == null || dgvSeries.CurrentRow.IsNewRow)
                {
                    autoCheck = false;
                }
                else if (dgvSubranges.CurrentRow == null || dgvSubranges.CurrentRow.IsNewRow)
                {
                    autoCheck = false;
                }
                else if (dgvPoints.CurrentRow == null || dgvPoints.CurrentRow.IsNewRow)
                {
                    autoCheck = false;
                }
            }
            else if (tcMain.SelectedTab == tpAutomated)
            {
                // "autotable" stays empty until a setting on the automated tab changes, so OK is
                // off there at first.
                if (dgvAuto.RowCount < 3)
                {
                    autoCheck = false;
                }
            }

            bOk.Enabled = autoCheck;
        }

        /// <summary>
        /// OK depends on the active tab, so every tab switch reruns the check.
        /// </summary>
        private void OnTabChanged(object sender, EventArgs e)
        {
            CheckData();
        }

        /// <summary>
        /// Hiding units also hides the reverse option and forces it on, so the XML gets
        /// back="True". AllowReverse sets only the checkbox visibility, so whichever setter runs
        /// last decides whether the checkbox is shown.
        /// </summary>
        public bool ShowUnits
        {
            set
            {
                lUnits.Visible = value;
                cbUnits.Visible = value;
                cbBackLoads.Visible = value;
                if (!value)
                {
                    cbBackLoads.Checked = true;
                }
            }
        }

        public bool AllowReverse
        {
            set
            {
                cbBackLoads.Visible = value;
            }
        }

        /// <summary>
        /// Reads and writes the reverse checkbox directly, whether or not it is visible.
        /// </summary>
        public bool ReverseChecked
        {
            get
            {
                return cbBackLoads.Checked;
            }

            set
            {
                cbBackLoads.Checked = value;
            }
        }

        /// <summary>
        /// Only the displayed text changes: double cells show at most 3 decimals in the current
        /// culture, e.g. 0.3333333 shows as "0.333". The stored value keeps full precision. Null
        /// and DBNull cells keep the grid's default formatting.
        /// </summary>
        private void CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            string columnName = (sender as DataGridView).Columns[e.ColumnIndex].Name;
            DataGridViewColumn column = (sender as DataGridView).Columns[e.ColumnIndex];
            if (column.ValueType == typeof(double))
            {
                object value = (sender as DataGridView)[e.ColumnIndex, e.RowIndex].Value;
                if (value != null && !(value is DBNull))
                {
                    e.Value = Math.Round(Convert.ToDouble(value), 3).ToString();
                    e.FormattingApplied = true;
                }
            }
        }

        /// <summary>
        /// Only the subrange grid uses this handler. It advances the lrv or urv order and shows it
        /// as the header's sort glyph; no sorting happens here.
        /// </summary>
        private void OnColumnHeaderClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex >= 0)
            {
                DataGridViewTextBoxColumn column = dgvSubranges.Columns[e.ColumnIndex] as DataGridViewTextBoxColumn;
                if (column != null)
                {
                    if (column.Name == "lrv")
                    {
                        SetNextSortOrder(ref mSubrangeLrvOrder);
                        column.HeaderCell.SortGlyphDirection = mSubrangeLrvOrder;
                    }
                    if (column.Name == "urv")
                    {
                        SetNextSortOrder(ref mSubrangeUrvOrder);
                        column.HeaderCell.SortGlyphDirection = mSubrangeUrvOrder;
                    }
                }
            }
        }

        /// <summary>
        /// The order cycles None → Ascending → Descending → None; any other value resets to None.
        /// </summary>
        private void SetNextSortOrder(ref SortOrder order)
        {
            switch (order)
            {
                case SortOrder.Ascending: order = SortOrder.Descending; break;
                case SortOrder.Descending: order = SortOrder.None; break;
                case SortOrder.None: order = SortOrder.Ascending; break;
                default: order = SortOrder.None; break;
            }
        }

        /// <summary>
        /// Rebuilds "autotable" from scratch on every change to the limits, the point count or the
        /// rounding. With lrv 0, urv 10 and 5 points, the step is 10/4 = 2.5 and the values are 0,
        /// 2.5, 5, 7.5, 10. Rounded to 0 digits they become 0, 2, 5, 8, 10, because Math.Round
        /// rounds halves to even. If lrv is above urv the step is negative and the values descend.
        /// </summary>
        private void OnAutoSetupChange(object sender, EventArgs e)
        {
            bool autoRound = cbRoundTo.Checked;
            int round = Convert.ToInt32(numRoundTo.Value);
            int pointsCount = Convert.ToInt32(numPoints.Value) - 1;
            double lrv = Convert.ToDouble(numLrv.Value);
            double urv = Convert.ToDouble(numUrv.Value);
            
            mLoads.Tables["autotable"].Rows.Clear();

            double range = (urv - lrv) / pointsCount;
            for (int i = 0; i <= pointsCount; i++)
            {
                double value = lrv + range * i;
                if (autoRound)
                {
                    value = Math.Round(value, round);
                }
                else
                {
                    // Rounding to 7 digits removes binary residue such as 0.1 * 3 =
                    // 0.30000000000000004.
                    value = Math.Round(value, 7);
                }
                mLoads.Tables["autotable"].Rows.Add(new object[] { value });
            }

            CheckData();
        }

        /// <summary>
        /// Applies the XSLT text to the XML text and returns the result as a string. On any failure
        /// it returns the current time and the exception message instead.
        /// </summary>
        private string Transform(string xml, string xslt)
        {
            string output = xml;
            XslCompiledTransform transform = new XslCompiledTransform();
            XmlDocument xd = new XmlDocument();
            // With no resolver, LoadXml resolves no external DTDs or entities.
            xd.XmlResolver = null;

            try
            {
                #region Трансформация
                using (StringReader stylesheet = new StringReader(xslt))
                {
                    using (XmlReader xsltr = XmlReader.Create(stylesheet))
                    {
                        transform.Load(xsltr);
                        xsltr.Close();
                    }
                }

                StringBuilder sb = new StringBuilder();
                using (StringWriter sw = new StringWriter(sb))
                {
                    using (XmlWriter writer = new XmlTextWriter(sw))
                    {
                        xd.LoadXml(xml);
                        transform.Transform(xd, writer);
                        writer.Flush();
                        // The builder is read after Flush, so text still buffered in the writer is
                        // included.
                        output = sb.ToString();
                    }
                }
                #endregion
            }
            catch (Exception E)
            {
                output = string.Format("{0}\n{1}", DateTime.Now, E.Message);
            }

            return output;
        }

        /// <summary>
        /// Recovers from input the grid could not parse into a double cell. It first parses in the
        /// current culture, then again after turning every ',' and '.' into the UI culture's
        /// decimal separator. With a ',' separator, "1.5" becomes "1,5" and parses as 1.5, but
        /// "1,234.5" becomes "1,234,5" and fails. Only cells whose current value is a double are
        /// retried; anything else shows the format message.
        /// </summary>
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            bool handled = false;
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                DataGridView dataGridView = sender as DataGridView;
                DataGridViewCell cell = dataGridView[e.ColumnIndex, e.RowIndex];
                double value = 0.0;
                if (cell.Value is double)
                {
                    string s = Convert.ToString(cell.EditedFormattedValue);
                    if (double.TryParse(s, out value))
                    {
                        cell.Value = value;
                        handled = true;
                    }
                    else
                    {
                        s = s.Replace(",", CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator);
                        s = s.Replace(".", CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator);
                        if (double.TryParse(s, out value))
                        {
                            cell.Value = value;
                            handled = true;
                        }
                    }
                }
                if (handled)
                {
                    // CancelEdit puts back the old cell value, so the parsed value is assigned
                    // again after it.
                    dataGridView.CancelEdit();
                    cell.Value = value;
                }
            }
            if (!handled)
            {
                MessageBox.Show("Значение указано в неподходящем формате.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Information);                
            }
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
        }

        private void dgvSeries_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
        }

        private void tbCommentFilter_TextChanged(object sender, EventArgs e)
        {
        }
    }
}
