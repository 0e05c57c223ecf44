/*
 * Shows the state of the connected pressure standard: how long the driver has been ready or
 * waiting, the range text, the last pressure, and a tree of load points built from the standard's
 * XML load series. A 500 ms timer polls the library object and refreshes the labels. ShowPoint
 * only stores a selection, and the next tick applies it to the tree. Clicks in the tree and on the
 * stroke radio buttons move the library's enumerator and notify it that a point was selected.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.PACE5000.ExternalControls
{
	[ToolboxItem(false)]
	public class DataDisplayControl : UserControl {
		Pace5k mLibObject;
		/// <summary>
		/// Written by ShowPoint and pushed to the tree on the next tick while mSelChanged is set.
		/// </summary>
		LoadPoint mSelUrv, mSelLrv, mSelValue;
		bool mSelChanged;

		bool mManualControlHidden;
		bool mReverseStroke;
		/// <summary>
		/// Cleared while the tick sets the radio buttons, so that handlers do not treat the timer's
		/// own changes as user actions.
		/// </summary>
		bool mChangeStrokeEnabled;

		private IContainer components;
		private Timer timerGraphicUpdate;
		private Label lStatus;
		private LoadsTreeView ltv1;
		private TableLayoutPanel tableLayoutPanel1;
		private RadioButton rbForw;
		private RadioButton rbRev;
		private Label lRPT;
		private Label lARange;
		private Label lPressureLast;


		public DataDisplayControl(Pace5k libObject) {
			InitializeComponent();

			mLibObject = libObject;

			// Загрузить данные о ротах в контрол
			if(mLibObject.Vars.Pstandard.XmlLoadSeries!=null) {
				// With no load series the tree is left empty.
				XmlNode xmlLoadSeries = mLibObject.Vars.Pstandard.XmlLoadSeries.DocumentElement;
				XmlNode range = xmlLoadSeries["range"];
				ltv1.ApplyData(range);
				ltv1.ExpandAll();
			}

			timerGraphicUpdate.Start();
			// All three fields start as the same zero-kilopascal point until ShowPoint supplies
			// real ones.
			mSelLrv = mSelUrv = mSelValue = new LoadPoint(0, HartUnits.kilopascals);
			mSelChanged = false;
			mChangeStrokeEnabled = true;
			try 
			{
				var rangeNode = mLibObject.Vars.Pstandard.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
				// The "back" attribute of the range node decides whether stroke choice is offered;
				// a missing node, missing attribute or absent load series lands in the catch and
				// disables it.
				rbForw.Enabled = Convert.ToBoolean(rangeNode.Attributes["back"].Value); //не отображается обратный ход, если его нет
			}
			catch
			{
				rbForw.Enabled = false;
			}
			rbRev.Enabled = rbForw.Enabled;
		}

		void BeforeDisposing() {
			this.timerGraphicUpdate.Enabled = false;
		}

		public void ShowPoint(LoadPoint urv, LoadPoint lrv, LoadPoint value) {
			mSelLrv = lrv;
			mSelUrv = urv;
			mSelValue = value;
			mSelChanged = true;
		}

		/// <summary>
		/// A LastNotReadyTime of DateTime.MaxValue is shown as grey "Not Ready". Any other value
		/// shows the time elapsed since it as hours, minutes and seconds; dt.Hours leaves out whole
		/// days, so 26 hours shows as 02.
		/// </summary>
		void timerGraphicUpdate_Tick(object sender, EventArgs e) {
			bool ready = mLibObject.Driver.Ready;
			DateTime lnrt = mLibObject.Driver.LastNotReadyTime;

			if(lnrt!=DateTime.MaxValue)
			{
				TimeSpan dt = DateTime.Now.Subtract(lnrt);
				if(!ready)
				{
					lStatus.Text = string.Format("Wait Ready {0:D2}:{1:D2}:{2:D2}", dt.Hours, dt.Minutes, dt.Seconds);
					lStatus.BackColor = Color.LightGreen;
				}
				else {
					lStatus.Text = string.Format("Ready {0:D2}:{1:D2}:{2:D2}", dt.Hours, dt.Minutes, dt.Seconds);
					lStatus.BackColor = Color.LightGreen;
				}
			}
			else {
				lStatus.Text = "Not Ready";
				lStatus.BackColor =  Color.LightGray;
			}

			if(mSelChanged) {
				mSelChanged = false;
				ltv1.SelectPoint(mSelValue, mSelLrv, mSelUrv);
			}

			lARange.Text = mLibObject.RangeString;
			lRPT.Text = "";
			// Last reading of the standard's "Value" sub-value, shown with five decimals.
			lPressureLast.Text = String.Format("{0:F5}", mLibObject.Vars.Pstandard.SubValues["Value"].Value);

			// Radio buttons follow mReverseStroke, which SetStroke or a user click sets; the flag
			// suppresses the CheckedChanged logic during this update.
			mChangeStrokeEnabled = false;
			rbForw.Checked = !mReverseStroke;
			rbRev.Checked = mReverseStroke;
			mChangeStrokeEnabled = true;
		}

		public bool ManualControlHidden {
			get { return mManualControlHidden; }
			set { mManualControlHidden = value;}
		}

		private void ltv1_PointClick(object sender, PointClickEventArgs e)
		{
			if(mLibObject.Enum != null)
			{
				// One index moves to that index with 0 as the second; two indexes are passed as
				// they are; other lengths leave the enumerator where it was.
				if(e.Indexes.Length == 1) mLibObject.Enum.MoveTo(mReverseStroke, e.Indexes[0], 0);
				else if(e.Indexes.Length == 2) mLibObject.Enum.MoveTo(mReverseStroke, e.Indexes[0], e.Indexes[1]);

				// Current is null here if it is not a Variable. Selection is announced only when
				// SetupNextPoint succeeds and no tick update is in progress.
				mLibObject.SetupPointValue = mLibObject.Enum.Current as Variable;
				if(mLibObject.SetupNextPoint() && mChangeStrokeEnabled) {
					mLibObject.CallPointSelected(PointSelectedSource.User, mReverseStroke);
				}
			}
		}

		public void SetStroke(bool rev)
		{
			mReverseStroke = rev;
		}

		private void rbForw_CheckedChanged(object sender, EventArgs e)
		{
			if(mChangeStrokeEnabled) {
				// Only rbForw is wired, but both buttons share a parent and toggle together, so
				// this fires on either click and rbRev decides the direction.
				mReverseStroke = rbRev.Checked;

				if(ltv1.SelectedNode != null && mLibObject.Enum != null)
				{
					// A root node is addressed by its own index; a child by its parent's index and
					// then its own.
					if(ltv1.SelectedNode.Parent == null) 
						mLibObject.Enum.MoveTo(mReverseStroke, ltv1.SelectedNode.Index);
					else 
						mLibObject.Enum.MoveTo(mReverseStroke, ltv1.SelectedNode.Parent.Index, ltv1.SelectedNode.Index);

					mLibObject.CallPointSelected(PointSelectedSource.User, mReverseStroke);
				}
			}
		}

		protected override void Dispose(bool disposing) {
			// The timer stops before anything is disposed, so no tick runs against controls being
			// torn down.
			BeforeDisposing();
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Five-row table: stroke buttons at the top, the tree filling the middle, then range and
		/// pressure, the RPT row and the status row; the timer interval is 500 ms.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.lStatus = new System.Windows.Forms.Label();
			this.timerGraphicUpdate = new System.Windows.Forms.Timer(this.components);
			this.ltv1 = new ServiceApplication.Types.LoadsTreeView();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.rbForw = new System.Windows.Forms.RadioButton();
			this.rbRev = new System.Windows.Forms.RadioButton();
			this.lRPT = new System.Windows.Forms.Label();
			this.lARange = new System.Windows.Forms.Label();
			this.lPressureLast = new System.Windows.Forms.Label();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lStatus
			// 
			this.lStatus.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lStatus, 2);
			this.lStatus.Location = new System.Drawing.Point(3, 346);
			this.lStatus.Name = "lStatus";
			this.lStatus.Size = new System.Drawing.Size(13, 13);
			this.lStatus.TabIndex = 1;
			this.lStatus.Text = "?";
			// 
			// timerGraphicUpdate
			// 
			this.timerGraphicUpdate.Interval = 500;
			this.timerGraphicUpdate.Tick += new System.EventHandler(this.timerGraphicUpdate_Tick);
			// 
			// ltv1
			// 
			this.ltv1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.SetColumnSpan(this.ltv1, 2);
			this.ltv1.Location = new System.Drawing.Point(3, 26);
			this.ltv1.Name = "ltv1";
			this.ltv1.Size = new System.Drawing.Size(597, 277);
			this.ltv1.TabIndex = 2;
			this.ltv1.PointClick += new System.EventHandler<ServiceApplication.Types.PointClickEventArgs>(this.ltv1_PointClick);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.ltv1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.lStatus, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.rbForw, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.rbRev, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.lRPT, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.lARange, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.lPressureLast, 1, 2);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(603, 366);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// rbForw
			// 
			this.rbForw.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.rbForw.AutoSize = true;
			this.rbForw.Checked = true;
			this.rbForw.Location = new System.Drawing.Point(108, 3);
			this.rbForw.Name = "rbForw";
			this.rbForw.Size = new System.Drawing.Size(85, 17);
			this.rbForw.TabIndex = 3;
			this.rbForw.TabStop = true;
			this.rbForw.Text = "Прямой ход";
			this.rbForw.UseVisualStyleBackColor = true;
			this.rbForw.CheckedChanged += new System.EventHandler(this.rbForw_CheckedChanged);
			// 
			// rbRev
			// 
			this.rbRev.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.rbRev.AutoSize = true;
			this.rbRev.Location = new System.Drawing.Point(404, 3);
			this.rbRev.Name = "rbRev";
			this.rbRev.Size = new System.Drawing.Size(96, 17);
			this.rbRev.TabIndex = 4;
			this.rbRev.Text = "Обратный ход";
			this.rbRev.UseVisualStyleBackColor = true;
			// 
			// lRPT
			// 
			this.lRPT.AutoSize = true;
			this.lRPT.Location = new System.Drawing.Point(3, 326);
			this.lRPT.Name = "lRPT";
			this.lRPT.Size = new System.Drawing.Size(13, 13);
			this.lRPT.TabIndex = 1;
			this.lRPT.Text = "?";
			// 
			// lARange
			// 
			this.lARange.AutoSize = true;
			this.lARange.Location = new System.Drawing.Point(3, 306);
			this.lARange.Name = "lARange";
			this.lARange.Size = new System.Drawing.Size(13, 13);
			this.lARange.TabIndex = 1;
			this.lARange.Text = "?";
			// 
			// lPressureLast
			// 
			this.lPressureLast.AutoSize = true;
			this.lPressureLast.Location = new System.Drawing.Point(304, 306);
			this.lPressureLast.Name = "lPressureLast";
			this.lPressureLast.Size = new System.Drawing.Size(13, 13);
			this.lPressureLast.TabIndex = 1;
			this.lPressureLast.Text = "?";
			// 
			// DataDisplayControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "DataDisplayControl";
			this.Size = new System.Drawing.Size(603, 366);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
