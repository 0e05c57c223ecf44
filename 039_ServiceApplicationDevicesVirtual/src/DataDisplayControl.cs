/*
 * Shows the load points from the distance variable's XML series as a tree and lets an operator
 * confirm that a requested distance has been set. QueryPressure and QueryPressureChange only store
 * values, raise a flag, reset the wait event and clear Ready. A 500 ms timer then picks up those
 * flags, updates the button text and tree selection, and blinks the button until confirmation.
 * Confirming, by hand or automatically when manual control is hidden, sets the event and Ready.
 * Clicking a tree point or switching stroke moves the library's enumerator and raises the
 * point-selected notification.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using ServiceApplication.Types;
#endregion

namespace ServiceApplication.Devices.VirtualDistanceController
{
  [ToolboxItem(false)]
  public class DataDisplayControl : UserControl
  {
    /// <summary>
    /// Reset by each query and set on confirmation, so a caller can block on WaitTempEvent until
    /// the operator acts.
    /// </summary>
    private System.Threading.AutoResetEvent mWaitTempEvent;
    private bool mReady;
    /// <summary>
    /// Set by QueryPressure and cleared by the next timer tick, which does the UI work for that
    /// query.
    /// </summary>
    private bool mUserQuery;
    private bool mUserChangeQuery;
    private LoadPoint mShowUrv;
    private LoadPoint mShowLrv;
    private LoadPoint mShowValue;
    private LoadPoint mPressureFrom;
    private LoadPoint mPressureTo;
    private bool mQuickly;
    /// <summary>
    /// Starts true so the first timer tick disables the confirm button.
    /// </summary>
    private bool mAbort;
    private bool mReverseStroke;
    private bool mManualControlHidden;
    private bool mChangeStrokeEnabled;
    private VirtualDistanceControllerLib mLibObject;

    public DataDisplayControl(VirtualDistanceControllerLib libObject)
    {
      InitializeComponent();

      mLibObject = libObject;
      // Without a load series the tree stays empty and point clicks are never wired.
      if (mLibObject.DistanceVariable.XmlLoadSeries != null)
      {
        XmlNode nodeUserInterface = mLibObject.DistanceVariable.XmlLoadSeries.DocumentElement;
        XmlNode nodeRange = nodeUserInterface["range"];
        ltv1.ApplyData(nodeRange);

        ltv1.ExpandAll();
        ltv1.PointClick += new EventHandler<PointClickEventArgs>(ltv1_PointClick);
      }

      mWaitTempEvent = new System.Threading.AutoResetEvent(false);
      mReady = true;
      mUserQuery = false;
      mUserChangeQuery = false;
      mQuickly = false;
      mAbort = true;
      mReverseStroke = false;
      mChangeStrokeEnabled = true;
      // Stroke switching is allowed only when the first range node's "back" attribute parses as
      // true. Any failure here disables it: a missing document, node or attribute, or an
      // unparsable value.
      try
      {
        XmlNode nodeRange = mLibObject.DistanceVariable.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
        rbForw.Enabled = Convert.ToBoolean(nodeRange.Attributes["back"].Value);
      }
      catch
      {
        rbForw.Enabled = false;
      }
      rbRev.Enabled = rbForw.Enabled;

      timerGraphicUpdate.Start();
    }

    void ltv1_PointClick(object sender, PointClickEventArgs e)
    {
      if (mLibObject.Enum != null)
      {
        // A click acts only when confirmation is automatic or a query is currently waiting on the
        // enabled button.
        if (mManualControlHidden || bSetPressure.Enabled)
        {
          // One index selects a top-level point, with the second index taken as 0. Two indexes
          // select a child under its parent. Any other length skips MoveTo and keeps the current
          // item.
          if (e.Indexes.Length == 1)
          {
            mLibObject.Enum.MoveTo(mReverseStroke, e.Indexes[0], 0);
          }
          else if (e.Indexes.Length == 2)
          {
            mLibObject.Enum.MoveTo(mReverseStroke, e.Indexes[0], e.Indexes[1]);
          }
          // The enumerator's current item becomes the setup point. Its URV, LRV and "Point"
          // subvalue, all in its units, start a new query, so Ready goes false.
          mLibObject.SetupPointValue = mLibObject.Enum.Current as Variable;
          QueryPressure(new LoadPoint(mLibObject.SetupPointValue.URV, mLibObject.SetupPointValue.UsedUnits),
            new LoadPoint(mLibObject.SetupPointValue.LRV, mLibObject.SetupPointValue.UsedUnits),
            new LoadPoint(mLibObject.SetupPointValue.SubValues["Point"].Value, mLibObject.SetupPointValue.UsedUnits)
            );
          // Same guard as StrokeChanged, so the notification is not raised while the timer is
          // syncing the radio buttons.
          if (mChangeStrokeEnabled)
          {
            mLibObject.OnPointSelectedInternal(new PointSelectedEventArgs(PointSelectedSource.User, mReverseStroke));
          }
        }
      }
    }

    /// <summary>
    /// Only stores the flag; the radio buttons follow on the next timer tick.
    /// </summary>
    public void SetStroke(bool rev)
    {
      mReverseStroke = rev;
    }

    /// <summary>
    /// Releases any waiter and marks Ready. The button stays disabled until the next query
    /// re-enables it.
    /// </summary>
    private void bSetPressure_Click(object sender, EventArgs e)
    {
      mWaitTempEvent.Set();
      mReady = true;
      bSetPressure.Enabled = false;
    }

    /// <summary>
    /// The event is reset before Ready is cleared, so a waiter cannot pass on a signal left from an
    /// earlier confirmation.
    /// </summary>
    public void QueryPressure(LoadPoint urv, LoadPoint lrv, LoadPoint pressure)
    {
      mUserQuery = true;
      mWaitTempEvent.Reset();
      mReady = false;

      mShowLrv = lrv;
      mShowUrv = urv;
      mShowValue = pressure;
    }

    /// <summary>
    /// Same pattern as QueryPressure, but for a move from one distance to another.
    /// </summary>
    public void QueryPressureChange(LoadPoint from, LoadPoint to, bool quickly)
    {
      mUserChangeQuery = true;
      mWaitTempEvent.Reset();
      mReady = false;
      mPressureFrom = from;
      mPressureTo = to;
      mQuickly = quickly;
    }

    public System.Threading.AutoResetEvent WaitTempEvent
    {
      get { return mWaitTempEvent; }
      set { mWaitTempEvent = value; }
    }

    /// <summary>
    /// False from a query until its confirmation.
    /// </summary>
    public bool Ready { get { return mReady; } }

    /// <summary>
    /// Runs every 500 ms on the UI thread. While not ready, the text alternates red and blue each
    /// tick, a full blink per second. Once ready, red text returns to the default color.
    /// </summary>
    private void timerGraphicUpdate_Tick(object sender, EventArgs e)
    {
      if (mReady == true)
      {
        if (bSetPressure.ForeColor == Color.Red)
        {
          bSetPressure.ForeColor = SystemColors.ControlText;
        }
      }
      else
      {
        if (bSetPressure.ForeColor == Color.Red)
        {
          bSetPressure.ForeColor = Color.Blue;
        }
        else
        {
          bSetPressure.ForeColor = Color.Red;
        }
      }

      if (mUserQuery == true)
      {
        mUserQuery = false;
        if (mManualControlHidden == false)
        {
          bSetPressure.Enabled = true;
          bSetPressure.Text = String.Format("Дистанция {0} {1} установлена",
            mShowValue.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mShowValue.Units));
        }
        if (mLibObject.DistanceVariable.XmlLoadSeries != null)
        {
          ltv1.SelectPoint(mShowValue, mShowLrv, mShowUrv);
        }
        // With manual control hidden, the query is confirmed on the same tick, releasing waiters
        // without operator input.
        if (mManualControlHidden == true)
        {
          bSetPressure_Click(bSetPressure, EventArgs.Empty);
        }
      }

      if (mUserChangeQuery == true)
      {
        mUserChangeQuery = false;
        bSetPressure.Enabled = true;
        bSetPressure.Text = String.Format("Дистанция изменена от {0} {1} до {2} {3}",
          mPressureFrom.Value,
          GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mPressureFrom.Units),
          mPressureTo.Value,
          GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mPressureTo.Units)
          );
        if (mManualControlHidden == true)
        {
          bSetPressure_Click(bSetPressure, EventArgs.Empty);
        }
      }

      // Abort only disables the button; it neither sets the event nor marks Ready.
      if (mAbort == true)
      {
        mAbort = false;
        bSetPressure.Enabled = false;
      }

      // Button visibility follows ManualControlHidden with up to one tick of delay.
      if (mManualControlHidden == true && bSetPressure.Visible == true)
      {
        bSetPressure.Hide();
      }
      if (mManualControlHidden == false && bSetPressure.Visible == false)
      {
        bSetPressure.Show();
      }


      // Guard off while setting the radio buttons in code, so StrokeChanged neither moves the
      // enumerator nor raises the notification.
      mChangeStrokeEnabled = false;
      rbForw.Checked = !mReverseStroke;
      rbRev.Checked = mReverseStroke;
      mChangeStrokeEnabled = true;
    }

    internal void Abort()
    {
      mAbort = true;
    }

    public bool ManualControlHidden
    {
      get { return mManualControlHidden; }
      set { mManualControlHidden = value; }
    }

    /// <summary>
    /// Wired only to rbForw.CheckedChanged, which also fires when rbRev is checked because the two
    /// share a container. A root node moves by its own index; a child node moves by parent index
    /// and child index.
    /// </summary>
    private void StrokeChanged(object sender, EventArgs e)
    {
      if (mChangeStrokeEnabled)
      {
        mReverseStroke = rbRev.Checked;
        if (ltv1.SelectedNode != null && mLibObject.Enum != null)
        {
          if (ltv1.SelectedNode.Parent == null)
          {
            mLibObject.Enum.MoveTo(mReverseStroke, ltv1.SelectedNode.Index);
          }
          else
          {
            mLibObject.Enum.MoveTo(mReverseStroke, ltv1.SelectedNode.Parent.Index, ltv1.SelectedNode.Index);
          }
          mLibObject.OnPointSelectedInternal(new PointSelectedEventArgs(PointSelectedSource.User, mReverseStroke));
        }
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.bSetPressure = new System.Windows.Forms.Button();
      this.timerGraphicUpdate = new System.Windows.Forms.Timer(this.components);
      this.ltv1 = new ServiceApplication.Types.LoadsTreeView();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.rbRev = new System.Windows.Forms.RadioButton();
      this.rbForw = new System.Windows.Forms.RadioButton();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // bSetPressure
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.bSetPressure, 2);
      this.bSetPressure.Dock = System.Windows.Forms.DockStyle.Fill;
      this.bSetPressure.Enabled = false;
      this.bSetPressure.Location = new System.Drawing.Point(3, 529);
      this.bSetPressure.Name = "bSetPressure";
      this.bSetPressure.Size = new System.Drawing.Size(293, 24);
      this.bSetPressure.TabIndex = 1;
      this.bSetPressure.Text = "Установите значение 0 м";
      this.bSetPressure.UseVisualStyleBackColor = true;
      this.bSetPressure.Click += new System.EventHandler(this.bSetPressure_Click);
      // 
      // timerGraphicUpdate
      // 
      this.timerGraphicUpdate.Interval = 500;
      this.timerGraphicUpdate.Tick += new System.EventHandler(this.timerGraphicUpdate_Tick);
      // 
      // ltv1
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.ltv1, 2);
      this.ltv1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ltv1.Location = new System.Drawing.Point(3, 33);
      this.ltv1.Name = "ltv1";
      this.ltv1.Size = new System.Drawing.Size(293, 490);
      this.ltv1.TabIndex = 2;
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Controls.Add(this.bSetPressure, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.rbRev, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.ltv1, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.rbForw, 0, 0);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 3;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(299, 556);
      this.tableLayoutPanel1.TabIndex = 3;
      // 
      // rbRev
      // 
      this.rbRev.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.rbRev.AutoSize = true;
      this.rbRev.Location = new System.Drawing.Point(176, 6);
      this.rbRev.Name = "rbRev";
      this.rbRev.Size = new System.Drawing.Size(96, 17);
      this.rbRev.TabIndex = 4;
      this.rbRev.Text = "Обратный ход";
      this.rbRev.UseVisualStyleBackColor = true;
      // 
      // rbForw
      // 
      this.rbForw.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.rbForw.AutoSize = true;
      this.rbForw.Checked = true;
      this.rbForw.Location = new System.Drawing.Point(32, 6);
      this.rbForw.Name = "rbForw";
      this.rbForw.Size = new System.Drawing.Size(85, 17);
      this.rbForw.TabIndex = 4;
      this.rbForw.TabStop = true;
      this.rbForw.Text = "Прямой ход";
      this.rbForw.UseVisualStyleBackColor = true;
      this.rbForw.CheckedChanged += new System.EventHandler(this.StrokeChanged);
      // 
      // DataDisplayControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "DataDisplayControl";
      this.Size = new System.Drawing.Size(299, 556);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    private System.ComponentModel.IContainer components;
    private Button bSetPressure;
    private Timer timerGraphicUpdate;
    private LoadsTreeView ltv1;
    private TableLayoutPanel tableLayoutPanel1;
    private RadioButton rbRev;
    private RadioButton rbForw;
  }
}
