/*
 * Draws a horizontal value bar that the user sets with the mouse, the wheel or the keyboard. It
 * fills a cached gradient bitmap from the left edge to the position of the current value and
 * prints the value over it. Mouse, wheel and key input all go through SetNewValue, which clamps
 * the value, stores it, invalidates the inner area and raises ValueChanged. Paint then reads the
 * shared fields. The brush and bitmap are rebuilt only when the client rectangle differs from
 * mLastRect, which is why the color setters clear it. TextNeedEventArgs lets a TextNeed handler
 * replace the text drawn on each paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ServiceApplication.Types
{
    /// <summary>
    /// ValueChanged is the designer's default event. InitializeComponent makes the background
    /// transparent, and all visible content is drawn in RTrackBar_Paint.
    /// </summary>
    [DefaultEvent("ValueChanged")]
    public class RTrackBar : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Horizontal gradient brush from mColorStart to mColorEnd. It stays null until the first
        /// paint whose client area is over 10 pixels each way, and Paint draws nothing while it is
        /// null.
        /// </summary>
        private Brush mBrush;
        /// <summary>
        /// Client rectangle that mBrush and mBitmap were built for; Rectangle.Empty forces the next
        /// Paint to rebuild them.
        /// </summary>
        private Rectangle mLastRect;
        private double mValue;
        private double mMaximum;
        private double mMinimum;
        /// <summary>
        /// True from a MouseDown until the next MouseUp, so MouseMove changes the value only while
        /// dragging.
        /// </summary>
        private bool mMouseDown;
        /// <summary>
        /// Gradient image two pixels narrower and shorter than mLastRect; Paint shows only its part
        /// left of the value position.
        /// </summary>
        private Bitmap mBitmap;
        private Pen mPenFocus;
        private Pen mPenDefault;
        private Color mColorStart;
        private Color mColorEnd;
        /// <summary>
        /// Digits after the decimal separator kept when rounding the shown value; Math.Round
        /// accepts only 0 to 15.
        /// </summary>
        private int mDecimalDigits;
        /// <summary>
        /// Optional composite format string that gets the rounded value as argument {0}; when it is
        /// null or empty the bare number is shown.
        /// </summary>
        private string mFormat;

        [Category("Action")]
        public event EventHandler ValueChanged;
        /// <summary>
        /// Raised during each paint with the value and the range. A handler that assigns args.Text
        /// replaces the drawn text, including the " (min = max)" note.
        /// </summary>
        public event EventHandler<TextNeedEventArgs> TextNeed;

        protected override void Dispose(bool disposing)
        {
            // Detaches the handlers attached in the constructor before the base control is
            // disposed.
            BeforeDisposig();
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RTrackBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "RTrackBar";
            this.Size = new System.Drawing.Size(150, 23);
            this.ResumeLayout(false);

        }

        public RTrackBar()
            : base()
        {
            this.InitializeComponent();
            this.mLastRect = Rectangle.Empty;
            this.mBrush = null;

            // The darker 1-pixel pen draws the border while focused, the thin light pen while
            // unfocused.
            this.mPenFocus = new Pen(SystemColors.ControlDark, 1.0f);
            this.mPenDefault = new Pen(SystemColors.ControlLight, 0.5f);
            // Resize, Enter and Leave only invalidate, so the focus border and the cached gradient
            // are refreshed on the next paint.
            this.Resize += new EventHandler(RTrackBar_Event);
            this.Enter += new EventHandler(RTrackBar_Event);
            this.Leave += new EventHandler(RTrackBar_Event);
            this.Paint += new PaintEventHandler(RTrackBar_Paint);
            this.MouseUp += new MouseEventHandler(RTrackBar_MouseUp);
            this.MouseDown += new MouseEventHandler(RTrackBar_MouseDown);
            this.MouseMove += new MouseEventHandler(RTrackBar_MouseMove);
            this.MouseWheel += new MouseEventHandler(RTrackBar_MouseWheel);
            // Buffered painting, plus a full repaint on resize rather than only the newly exposed
            // strip.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.mMinimum = 0;
            this.mMaximum = 100;
            this.mValue = 50;
            this.mMouseDown = false;
            this.mColorStart = Color.Transparent;
            this.mColorEnd = Color.Blue;
        }

        private void RTrackBar_MouseWheel(object sender, MouseEventArgs e)
        {
            // One wheel notch reports a Delta of 120, so delta counts notches, and it is negative
            // for the opposite direction.
            double delta = Convert.ToDouble(e.Delta) / 120;
            // Each notch moves 5% of the range: for 0..100 and a Delta of 240 the value moves by
            // 10, and SetNewValue then clamps it.
            double newDelta = (mMaximum - mMinimum) * 0.05 * delta;
            SetNewValue(mValue + newDelta);
        }

        private void RTrackBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (mMouseDown)
            {
                SetValueFromMouse(e);
            }
        }

        private void RTrackBar_MouseUp(object sender, MouseEventArgs e)
        {
            mMouseDown = false;
        }

        private void RTrackBar_MouseDown(object sender, MouseEventArgs e)
        {
            mMouseDown = true;
            // A click sets the value at once, before any drag movement.
            SetValueFromMouse(e);
        }

        private void RTrackBar_Paint(object sender, PaintEventArgs e)
        {
            // Areas of 10 pixels or less in either direction are not drawn, which keeps the bitmap
            // size (client minus 2) positive.
            Rectangle client = ClientRectangle;
            if ((client.Width > 10) && (ClientRectangle.Height > 10))
            {
                // The brush and bitmap are rebuilt only when the client rectangle changed or a
                // color setter cleared mLastRect.
                if (ClientRectangle != mLastRect)
                {
                    mLastRect = ClientRectangle;
                    mBrush = new LinearGradientBrush(mLastRect, mColorStart, mColorEnd, 0.0f);
                    mBitmap = new Bitmap(mLastRect.Width - 2, mLastRect.Height - 2);
                    Graphics t = Graphics.FromImage(mBitmap);
                    t.FillRectangle(mBrush, 0, 0, mBitmap.Width, mBitmap.Height);
                }
                if (mBrush != null)
                {
                    float l = mLastRect.Left;
                    float r = mLastRect.Right;
                    float t = mLastRect.Top;
                    float b = mLastRect.Bottom;
                    // When Minimum equals Maximum the bar is drawn at full width and the text gets
                    // the " (min = max)" note.
                    float x = r - 1;
                    bool minEqMax = false;
                    // if maximum < minimum value is nonsense (auto corrected now)
                    if (Math.Abs(mMaximum - mMinimum) > double.Epsilon)
                    {
                        // The bar ends at the value's fraction of the range across the width minus
                        // one. With a 150-pixel client at left 0, range 0..100 and value 50, x =
                        // 149 * 0.5 = 74.5.
                        x = (r - 1 - l) * Convert.ToSingle((mValue - mMinimum) / (mMaximum - mMinimum));
                    }
                    else
                    {
                        minEqMax = true;
                    }
                    e.Graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                    e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
                    e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    // Draws the bitmap unscaled, clipped to the box from (l+1, t+1) to (x-1, b-1),
                    // so only the part left of the value shows. With x = 74.5, x-1 = 73.5 becomes
                    // 74, because Convert.ToInt32 rounds halves to even.
                    e.Graphics.DrawImageUnscaledAndClipped(mBitmap, Rectangle.FromLTRB(Convert.ToInt32(l + 1), Convert.ToInt32(t + 1), Convert.ToInt32(x - 1), Convert.ToInt32(b - 1)));
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    // The default text is the value rounded to DecimalDigits; a non-empty Format
                    // wraps the same rounded value.
                    string text = string.Format("{0}", Math.Round(mValue, mDecimalDigits));
                    if (!string.IsNullOrEmpty(mFormat))
                    {
                        text = string.Format(mFormat, Math.Round(mValue, mDecimalDigits));
                    }

                    if (minEqMax)
                    {
                        text += " (min = max)";
                    }

                    // A new args object is made for each paint. Only a handler that set Text
                    // (TextChanged true) overrides the text, even when it sets an empty string.
                    if (TextNeed != null)
                    {
                        TextNeedEventArgs args = new TextNeedEventArgs(mValue, mMinimum, mMaximum);
                        TextNeed(this, args);
                        if (args.TextChanged)
                        {
                            text = args.Text;
                        }
                    }

                    // The text is centred both ways over the whole client area, in the system
                    // dialog font.
                    e.Graphics.DrawString(text,
                                    SystemFonts.DialogFont,
                                    SystemBrushes.ControlText,
                                    RectangleF.FromLTRB(l, t, r, b),
                                    format);
                    // The border pen follows focus; Enter and Leave invalidate, so this switches
                    // when focus changes.
                    if (Focused)
                    {
                        e.Graphics.DrawRectangle(mPenFocus, l, t, r - 1, b - 1);
                    }
                    else
                    {
                        e.Graphics.DrawRectangle(mPenDefault, l, t, r - 1, b - 1);
                    }
                }
            }
        }

        private void RTrackBar_Event(object sender, EventArgs e)
        {
            // Invalidates the whole control, so the next paint redraws the bar, the text and the
            // border.
            this.Invalidate();
        }

        private void BeforeDisposig()
        {
            this.Resize -= new EventHandler(RTrackBar_Event);
            this.Enter -= new EventHandler(RTrackBar_Event);
            this.Leave -= new EventHandler(RTrackBar_Event);
            this.Paint -= new PaintEventHandler(RTrackBar_Paint);
            this.MouseUp -= new MouseEventHandler(RTrackBar_MouseUp);
            this.MouseDown -= new MouseEventHandler(RTrackBar_MouseDown);
            this.MouseMove -= new MouseEventHandler(RTrackBar_MouseMove);
            this.MouseWheel -= new MouseEventHandler(RTrackBar_MouseWheel);
        }

        /// <summary>
        /// Handles keys before normal processing. Home and End jump to the ends, Prior/Next
        /// (PageUp/PageDown) move 10% of the range and Right/Left move 1%; for 0..100, Right from
        /// 50 gives 51. Only messages with code 256 are handled, and keyData must match exactly, so
        /// a key pressed with Shift or Ctrl goes to the base. Handled keys return true after
        /// SetNewValue clamps the result.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            double delta = (mMaximum - mMinimum) * 0.01;
            double value = mValue;
            bool wasProcessed = false;
            if (msg.Msg == 256)
            {
                switch (keyData)
                {
                    case Keys.Home:
                        {
                            value = mMinimum;
                            wasProcessed = true;
                            break;
                        }
                    case Keys.End:
                        {
                            value = mMaximum;
                            wasProcessed = true;
                            break;
                        }
                    case Keys.Prior:
                        {
                            value = value + delta * 10;
                            wasProcessed = true;
                            break;
                        }
                    case Keys.Next:
                        {
                            value = value - delta * 10;
                            wasProcessed = true;
                            break;
                        }
                    case Keys.Right:
                        {
                            value = value + delta;
                            wasProcessed = true;
                            break;
                        }
                    case Keys.Left:
                        {
                            value = value - delta;
                            wasProcessed = true;
                            break;
                        }
                }
            }
            if (wasProcessed)
            {
                SetNewValue(value);
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Invalidates only the area inside the one-pixel border of the last painted rectangle; the
        /// next Paint redraws it.
        /// </summary>
        private void Redraw()
        {
            Rectangle inv = mLastRect;
            inv.Inflate(-1, -1);
            this.Invalidate(inv);
        }

        /// <summary>
        /// Moves the value by deltaValue, clamped into the range, and redraws without raising
        /// ValueChanged.
        /// </summary>
        private void Redraw(double deltaValue)
        {
            double newvalue = mValue + deltaValue;
            if (newvalue < mMinimum)
            {
                newvalue = mMinimum;
            }
            if (newvalue > mMaximum)
            {
                newvalue = mMaximum;
            }
            mValue = newvalue;
            Redraw();
        }

        /// <summary>
        /// Common path for mouse, wheel and key input. It clamps into Minimum..Maximum, and only
        /// when the result differs from the current value by more than double.Epsilon does it store
        /// it, redraw and raise ValueChanged. For example, pressing End while already at the
        /// maximum raises nothing.
        /// </summary>
        private void SetNewValue(double value)
        {
            if (value < mMinimum)
            {
                value = mMinimum;
            }
            if (value > mMaximum)
            {
                value = mMaximum;
            }
            if (Math.Abs(value - mValue) > double.Epsilon)
            {
                mValue = value;
                Redraw();
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Maps the pointer's X across the client width onto the range. The left button sets the
        /// exact value, the right button snaps down to a 1% step and the middle button jumps to the
        /// midpoint. With a 150-pixel client, range 0..100 and X = 76, the raw value is 76 * 100 /
        /// 150 = 50.67, and a right click truncates it to 50.
        /// </summary>
        private void SetValueFromMouse(MouseEventArgs e)
        {
            double newValue;
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                newValue = (e.X - ClientRectangle.Left) * (mMaximum - mMinimum) / (ClientRectangle.Right - ClientRectangle.Left) + mMinimum;
                SetNewValue(newValue);
            }
            else if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                double step;
                newValue = (e.X - ClientRectangle.Left) * (mMaximum - mMinimum) / (ClientRectangle.Right - ClientRectangle.Left) + mMinimum;
                step = (mMaximum - mMinimum) / 100;

                // Truncate moves toward zero, so when a drag goes left of the control the negative
                // ratio rounds up toward Minimum; SetNewValue clamps in any case.
                double rat = Math.Truncate((newValue - mMinimum) / step);
                newValue = mMinimum + rat * step;
                SetNewValue(newValue);

            }
            else if ((e.Button & MouseButtons.Middle) == MouseButtons.Middle)
            {
                newValue = (mMaximum + mMinimum) / 2;
                SetNewValue(newValue);
            }
        }

        /// <summary>
        /// Setting a maximum below Minimum pushes Minimum to value - 1: with Minimum 0, setting -5
        /// gives the range -6..-5. mValue is left unchanged.
        /// </summary>
        [DefaultValue(100)]
        public double Maximum
        {
            get { return mMaximum; }
            set
            {
                if (value < Minimum)
                {
                    mMinimum = value - 1;
                }
                mMaximum = value;
                Redraw();
            }
        }

        /// <summary>
        /// Setting a minimum above Maximum pushes Maximum to value + 1: with Maximum 100, setting
        /// 150 gives 150..151. mValue is left unchanged.
        /// </summary>
        [DefaultValue(0)]
        public double Minimum
        {
            get { return mMinimum; }
            set
            {
                if (value > mMaximum)
                {
                    mMaximum = value + 1;
                }
                mMinimum = value;
                Redraw();
            }
        }

        /// <summary>
        /// Unlike user input, an out-of-range assignment is ignored rather than clamped. An
        /// in-range assignment raises ValueChanged even when the value is the same.
        /// </summary>
        [DefaultValue(50)]
        public double Value
        {
            get { return mValue; }
            set
            {
                if ((value >= mMinimum) && (value <= mMaximum))
                {
                    mValue = value;
                    Redraw();
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Clearing mLastRect makes the next Paint rebuild the gradient with the new color.
        /// </summary>
        public Color ColorStart
        {
            get { return mColorStart; }
            set
            {
                mColorStart = value;
                mLastRect = Rectangle.Empty;
                Redraw();
            }
        }

        /// <summary>
        /// Uses the same rebuild path as ColorStart, for the right-hand gradient color.
        /// </summary>
        public Color ColorEnd
        {
            get { return mColorEnd; }
            set
            {
                mColorEnd = value;
                mLastRect = Rectangle.Empty;
                Redraw();
            }
        }
        /// <summary>
        /// количество отображаемых цифр после разделительного знака
        /// </summary>
        public int DecimalDigits
        {
            get { return mDecimalDigits; }
            set
            {
                // Invalidate repaints the text with the new rounding.
                mDecimalDigits = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Формат отображаемого значения
        /// </summary>
        public string Format
        {
            get { return mFormat; }
            set
            {
                // The string is used as a composite format with {0} in Paint; a placeholder such
                // as {1} makes string.Format throw there.
                mFormat = value;
                this.Invalidate();
            }
        }
    }

    /// <summary>
    /// Passed to TextNeed handlers: a read-only value and range, plus a Text that marks itself
    /// changed when assigned.
    /// </summary>
    public class TextNeedEventArgs : EventArgs
    {
        private string mText;
        private double mValue;
        private double mMinimum;
        private double mMaximum;
        private bool mTextChanged;

        public TextNeedEventArgs(double value, double min, double max)
        {
            mMinimum = min;
            mMaximum = max;
            mValue = value;
            mText = string.Empty;
            mTextChanged = false;
        }

        public string Text
        {
            get { return mText; }
            set
            {
                mText = value;
                // Any assignment, even of an empty or unchanged string, sets TextChanged, which
                // RTrackBar_Paint checks.
                mTextChanged = true;
            }
        }

        public double Value { get { return mValue; } }

        public double Maximum { get { return mMaximum; } }

        public double Minimum { get { return mMinimum; } }

        public bool TextChanged { get { return mTextChanged; } }

    }
}
