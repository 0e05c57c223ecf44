/*
 * Shows a pressure load series as a tree, asks the operator to confirm each requested pressure,
 * and lets them choose forward or reverse stroke. QueryPressure and QueryPressureChange only store
 * the request, reset the wait event and clear mReady. The 500 ms timer tick then does all the UI
 * work: it updates the button text, highlights the point and blinks the button while a
 * confirmation is pending. Pressing the button, or the tick itself when manual control is hidden,
 * signals WaitTempEvent and sets mReady. Tree clicks and stroke changes move the library
 * enumerator and report the selection through CallPointSelected.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.Vozdukh.ExternalControls
{
	[ToolboxItem(false)]
	public partial class DataDisplayControl : UserControl
	{
		/// <summary>
		/// Set by the confirm button and reset by every query, so a waiter on it blocks until the
		/// current request is confirmed.
		/// </summary>
		private AutoResetEvent mWaitTempEvent;
		/// <summary>
		/// False from a query until confirmation; the tick blinks the button while it is false.
		/// </summary>
		private bool mReady;
		/// <summary>
		/// Request flags set by the query methods and consumed once by the next tick, so control
		/// updates happen only in the tick.
		/// </summary>
		private bool mUserQuery;
		private bool mUserChangeQuery;
		private LoadPoint mShowUrv;
		private LoadPoint mShowLrv;
		private LoadPoint mShowValue;
		private bool mReverseStroke;
		private LoadPoint mPressureFrom;
		private LoadPoint mPressureTo;
		private bool mQuickly;
		/// <summary>
		/// Starts true so that the first tick disables the button.
		/// </summary>
		private bool mAbort;
		private bool mManualControlHidden;
		/// <summary>
		/// Cleared while the tick syncs the radio buttons, so StrokeChanged ignores those
		/// programmatic changes.
		/// </summary>
		private bool mChangeStrokeEnabled;
		private Vozdukh mLibObject;

		public DataDisplayControl(Vozdukh libObject)
		{
			InitializeComponent();
			mLibObject = libObject;
			// Without a load series the tree stays empty and point clicks are never subscribed.
			if (mLibObject.Vars.Pstandard.XmlLoadSeries != null)
			{
				var node = mLibObject.Vars.Pstandard.XmlLoadSeries.DocumentElement;
				var nodes = node["range"];

				ltv1.ApplyData(nodes);
				ltv1.ExpandAll();
				ltv1.PointClick += ltv1_PointClick;
			}
			mWaitTempEvent = new AutoResetEvent(false);
			mReady = true;
			mUserQuery = false;
			mUserChangeQuery = false;
			mQuickly = false;
			mAbort = true;
			mReverseStroke = false;
			mChangeStrokeEnabled = true;
			// A null series, a missing "back" attribute or a value that is not a boolean string
			// lands in the catch and disables both stroke buttons.
			try
			{
				var value = mLibObject.Vars.Pstandard.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
				rbForw.Enabled =
				 System.Convert.ToBoolean(value.Attributes["back"].Value);
			}
			catch { rbForw.Enabled = false; }
			rbRev.Enabled = rbForw.Enabled;
			mManualControlHidden = false;
			timerGraphicUpdate.Start();
		}

		private void ltv1_PointClick(object sender, PointClickEventArgs e)
		{
			if (mLibObject.Enum != null)
			{
				// Reacts only while a confirmation is pending or manual control is hidden.
				if (mManualControlHidden || bSetPressure.Enabled)
				{
					// One index selects a whole range and two select a point inside a range; any
					// other length leaves the enumerator where it was.
					if (e.Indexes.Length == 1)
						mLibObject.Enum.MoveTo(mReverseStroke, e.Indexes[0], 0);
					else if (e.Indexes.Length == 2)
						mLibObject.Enum.MoveTo(mReverseStroke,
						 e.Indexes[0], e.Indexes[1]);
					mLibObject.SetupPointValue = mLibObject.Enum.Current as
					 Variable;
					// Queries this control itself, so the next tick shows the point's value and
					// selects it in the tree.
					QueryPressure(
						new LoadPoint(
							mLibObject.SetupPointValue.URV,
							mLibObject.SetupPointValue.UsedUnits
						 ), new LoadPoint(
							mLibObject.SetupPointValue.LRV,
							mLibObject.SetupPointValue.UsedUnits
						 ), new LoadPoint(
							mLibObject.SetupPointValue.SubValues["Point"].Value,
							mLibObject.SetupPointValue.UsedUnits
						 ));
					if (mChangeStrokeEnabled)
					{
						mLibObject.CallPointSelected(
						 PointSelectedSource.User,
						 mReverseStroke);
					}
				}
			}
		}

		public void SetStroke(bool rev)
		{
			mReverseStroke = rev;
		}

		private void bSetPressure_Click(object sender, System.EventArgs e)
		{
			// Signals the event before marking ready, releasing whoever waits on WaitTempEvent.
			mWaitTempEvent.Set();
			mReady = true;
			bSetPressure.Enabled = false;
		}

		public void QueryPressure(LoadPoint urv, LoadPoint lrv, LoadPoint pressure)
		{
			mUserQuery = true;
			mWaitTempEvent.Reset();
			mReady = false;
			mShowLrv = lrv;
			mShowUrv = urv;
			mShowValue = pressure;
		}

		public void QueryPressureChange(LoadPoint from, LoadPoint to, bool quickly)
		{
			mUserChangeQuery = true;
			mWaitTempEvent.Reset();
			mReady = false;
			mPressureFrom = from;
			mPressureTo = to;
			mQuickly = quickly;
		}

		public AutoResetEvent WaitTempEvent
		{
			get { return mWaitTempEvent; }
			set { mWaitTempEvent = value; }
		}

		public bool Ready
		{
			get { return mReady;}
		}

		private void timerGraphicUpdate_Tick(object sender, System.EventArgs e)
		{
			if (mReady)
			{
				if (bSetPressure.ForeColor == System.Drawing.Color.Red)
				{
					bSetPressure.ForeColor = System.Drawing.SystemColors.ControlText;
				}
			}
			else
			{
				// Alternates red and blue each tick; from the default colour it goes red, then
				// blue, then red again.
				if (bSetPressure.ForeColor == System.Drawing.Color.Red)
				{
					bSetPressure.ForeColor = System.Drawing.Color.Blue;
				}
				else
				{
					bSetPressure.ForeColor = System.Drawing.Color.Red;
				}
			}

			if (mUserQuery)
			{
				mUserQuery = false;
				if (mManualControlHidden == false)
				{
					bSetPressure.Enabled = true;
					bSetPressure.Text = string.Format(
					 "Давление {0} {1} установлено",
					 System.Math.Round(mShowValue.Value, 3), 
					 GlobalEnumConverter.Conv(typeof(HartUnits))
					  .ConvertToString(mShowValue.Units));
				}
				
				if (mLibObject.Vars.Pstandard.XmlLoadSeries != null)
				{
					ltv1.SelectPoint(mShowValue, mShowLrv, mShowUrv);
				}

				// With manual control hidden there is no one to press the button, so the request
				// is confirmed at once.
				if (mManualControlHidden)
				{
					bSetPressure_Click(bSetPressure, System.EventArgs.Empty);
				}
			}

			if (mUserChangeQuery)
			{
				mUserChangeQuery = false;

				bSetPressure.Enabled = true;
				bSetPressure.Text = string.Format(
					"Давление изменено от {0} {1} до {2} {3}",
					System.Math.Round(mPressureFrom.Value, 3),
					GlobalEnumConverter.Conv(typeof(HartUnits))
					 .ConvertToString(mPressureFrom.Units),
					System.Math.Round(mPressureTo.Value, 3),
					GlobalEnumConverter.Conv(typeof(HartUnits))
					 .ConvertToString(mPressureTo.Units));

				if (mManualControlHidden)
				{
					bSetPressure_Click(bSetPressure, System.EventArgs.Empty);
				}
			}

			// Runs after the query blocks, so an abort in the same tick still leaves the button
			// disabled; mReady is not touched.
			if (mAbort)
			{
				mAbort = false;
				bSetPressure.Enabled = false;
			}

			if (mManualControlHidden && bSetPressure.Visible)
				bSetPressure.Hide();
			if (!mManualControlHidden && !bSetPressure.Visible)
				bSetPressure.Show();

			// Guards the radio updates so their CheckedChanged does not move the enumerator again.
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
		/// Only rbForw is wired, but both buttons share a container, so either choice unchecks or
		/// checks rbForw and raises this handler.
		/// </summary>
		private void StrokeChanged(object sender, System.EventArgs e)
		{
			if (mChangeStrokeEnabled)
			{
				mReverseStroke = rbRev.Checked;
				if (ltv1.SelectedNode != null && mLibObject.Enum != null)
				{
					// A root node is a range with one index; a child node needs its parent's index
					// and its own.
					if (ltv1.SelectedNode.Parent == null)
						mLibObject.Enum.MoveTo(mReverseStroke,
						 ltv1.SelectedNode.Index);
					else
						mLibObject.Enum.MoveTo(mReverseStroke,
						 ltv1.SelectedNode.Parent.Index, ltv1.SelectedNode.Index);
					mLibObject.CallPointSelected(
						PointSelectedSource.User,
						mReverseStroke);
				}
			}
		}
	}
}
