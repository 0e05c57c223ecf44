/*
 * A WinForms user control that draws a circular dial with a needle and up to four nested levels of
 * tick marks, and lets the user set the needle by dragging, double-clicking or turning the mouse
 * wheel. Property setters store scale settings and invalidate; OnPaint calls DrawAll, which
 * recomputes the pointer step, fits a square dial into the margins and draws a window of
 * mTricksDisplayCount first-level divisions starting at division mTrickDisplayFirst. DrawAll also
 * stores the pivot and radius, which the mouse handlers later use to turn a pointer position into
 * an angle, then a value that is clamped, rounded and reported through ValueChange. Two ranges are
 * kept: ValueStart..ValueEnd is the needle's value and TrickValueStart..TrickValueEnd is what the
 * labels show, mapped linearly onto it. Four image link labels share one click handler that zooms
 * the window in or out or scrolls it by one division.
 */
namespace ScaleMeter
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Drawing;

    public class ScaleControl : UserControl
    {
        /// <summary>
        /// Container created in InitializeComponent that owns the image list; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Degrees clockwise on screen from the 3 o'clock direction, the convention
        /// GraphicsPath.AddPie uses; 135 puts the scale start at the lower left.
        /// </summary>
        private int startAngle = 135;
        private int sweepAngle = 270;
        /// <summary>
        /// Number of first-level divisions over the whole scale; every value-to-division conversion
        /// divides by it.
        /// </summary>
        private int mFirstTicks = 10;
        /// <summary>
        /// Subdivision counts for the second to fourth levels; a count below 2 turns off that level
        /// and every finer one, both when drawing and in CalcValueStep.
        /// </summary>
        private int mSecondTicks = 2;
        private int mThirdTicks = 5;
        private int mFourthTicks;
        /// <summary>
        /// Label range printed at the ticks, kept apart from the needle's value range below;
        /// TrickFromValue maps one onto the other.
        /// </summary>
        private double mTrickValueStart;
        private double mTrickValueEnd;
        private double mValueStart;
        private double mValueEnd;
        /// <summary>
        /// Extra degrees the pointer may travel past the start or end of the arc while dragging
        /// before it is clamped.
        /// </summary>
        private int mAllowanceStart;
        private int mAllowanceEnd;
        /// <summary>
        /// Index of the first visible first-level division and how many are shown; together they
        /// form the zoomed window, kept within 0..mFirstTicks by the scroll and zoom code.
        /// </summary>
        private int mTrickDisplayFirst;
        private int mTricksDisplayCount;
        private double mMainValue;
        private Pen mBorderPen;
        private Pen mArrowPen;
        private Pen mTricksPen;
        private SolidBrush mLabelBrush;
        private Font mLabelFont;
        /// <summary>
        /// Pivot and radius written by DrawAll on each paint and read by the mouse handlers, so
        /// mouse input follows the last painted layout.
        /// </summary>
        private int mCenterX;
        private int mCenterY;
        private float mRadius;
        /// <summary>
        /// Set by a left single press and cleared by a left release; only while it is set does
        /// OnMouseMove move the needle.
        /// </summary>
        private bool mMouseIsDown;
        /// <summary>
        /// Pie-shaped path and region over the scale's sector, rebuilt in DrawAll and passed to
        /// Invalidate when mAllowFlickering is false.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath invPath = new System.Drawing.Drawing2D.GraphicsPath();
        private Region invRegion = new Region();
        /// <summary>
        /// Needle length as a fraction of the radius.
        /// </summary>
        private const float arrowLength = 0.7f;
        private const float arrowCoeff = 1;
        /// <summary>
        /// Smallest change the needle can make; the initial value is replaced by CalcValueStep in
        /// the constructor and on every paint.
        /// </summary>
        private double mMinPointerStep = 0.1f;
        private ValueChangeHandler ValueChangeEvent;
        /// <summary>
        /// Composite format string applied to each tick label, with the label value as argument 0.
        /// </summary>
        private string mFormatTrickValue = "{0:F1}";
        private int mMarginLeft;
        private int mMarginRight;
        private int mMarginTop;
        private int mMarginBottom;
        private bool mAllowFlickering = true;
        /// <summary>
        /// Minimum arc length in pixels between adjacent ticks of a finer level; closer spacing
        /// suppresses that level.
        /// </summary>
        private const float minArcDistance = 4;

        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.LinkLabel llRotateLeft;
        private System.Windows.Forms.LinkLabel llZoomMinus;
        private System.Windows.Forms.LinkLabel llZoomPlus;
        private System.Windows.Forms.LinkLabel llRotateRight;

        /// <summary>
        /// Builds the child link labels, sets painting styles and default pens, shows the whole
        /// scale and computes the initial pointer step.
        /// </summary>
        public ScaleControl()
        {
            // Must run first: SetTBOperationsState at the end reads the link labels created here.
            InitializeComponent();

            mMarginBottom = 0;
            mMarginLeft = 0;
            mMarginRight = 0;
            mMarginTop = 0;

            // ResizeRedraw repaints the whole control on resize, which is needed because the
            // dial's size and centre are derived from the control's size.
            SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            DoubleBuffered = true;
            SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);

            mBorderPen = new Pen(System.Drawing.SystemColors.ActiveBorder, 1);
            mArrowPen = new Pen(System.Drawing.Color.Red, 6);
            mTricksPen = new Pen(System.Drawing.SystemColors.WindowText, 1);
            
            mLabelBrush = new SolidBrush(System.Drawing.SystemColors.ControlText);
            mLabelFont = new Font(FontFamily.GenericSansSerif, 10);
            
            // Start with every first-level division visible, so the window begins at division 0.
            mTricksDisplayCount = mFirstTicks;
            mTrickValueEnd = 2.0f;
            mValueEnd = 2.0f;

            // Gives mMinPointerStep a value matching the defaults before the first paint, since
            // the mouse wheel uses it directly.
            CalcValueStep();
            SetTBOperationsState();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates four 20x20 image link labels along the top edge; the right pair is anchored
        /// top-right so they follow the right edge on resize. All four click events go to
        /// llRotateRight_Click, which tells them apart by sender.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScaleControl));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.llRotateLeft = new System.Windows.Forms.LinkLabel();
            this.llZoomMinus = new System.Windows.Forms.LinkLabel();
            this.llZoomPlus = new System.Windows.Forms.LinkLabel();
            this.llRotateRight = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // llRotateLeft
            // 
            this.llRotateLeft.Cursor = System.Windows.Forms.Cursors.Hand;
            this.llRotateLeft.Image = global::Selroren.ECD.ScaleMeter.Properties.Resources.panel_arrow_left;
            this.llRotateLeft.Location = new System.Drawing.Point(6, 7);
            this.llRotateLeft.Name = "llRotateLeft";
            this.llRotateLeft.Size = new System.Drawing.Size(20, 20);
            this.llRotateLeft.TabIndex = 4;
            this.llRotateLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.llRotateLeft.Click += new System.EventHandler(this.llRotateRight_Click);
            // 
            // llZoomMinus
            // 
            this.llZoomMinus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.llZoomMinus.Image = global::Selroren.ECD.ScaleMeter.Properties.Resources.glass_minus;
            this.llZoomMinus.Location = new System.Drawing.Point(32, 7);
            this.llZoomMinus.Name = "llZoomMinus";
            this.llZoomMinus.Size = new System.Drawing.Size(20, 20);
            this.llZoomMinus.TabIndex = 4;
            this.llZoomMinus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.llZoomMinus.Click += new System.EventHandler(this.llRotateRight_Click);
            // 
            // llZoomPlus
            // 
            this.llZoomPlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.llZoomPlus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.llZoomPlus.Image = global::Selroren.ECD.ScaleMeter.Properties.Resources.glass_plus;
            this.llZoomPlus.Location = new System.Drawing.Point(249, 7);
            this.llZoomPlus.Name = "llZoomPlus";
            this.llZoomPlus.Size = new System.Drawing.Size(20, 20);
            this.llZoomPlus.TabIndex = 4;
            this.llZoomPlus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.llZoomPlus.Click += new System.EventHandler(this.llRotateRight_Click);
            // 
            // llRotateRight
            // 
            this.llRotateRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.llRotateRight.Cursor = System.Windows.Forms.Cursors.Hand;
            this.llRotateRight.Image = global::Selroren.ECD.ScaleMeter.Properties.Resources.panel_arrow_right;
            this.llRotateRight.Location = new System.Drawing.Point(275, 7);
            this.llRotateRight.Name = "llRotateRight";
            this.llRotateRight.Size = new System.Drawing.Size(20, 20);
            this.llRotateRight.TabIndex = 4;
            this.llRotateRight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.llRotateRight.Click += new System.EventHandler(this.llRotateRight_Click);
            // 
            // ScaleControl
            // 
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.llRotateRight);
            this.Controls.Add(this.llZoomPlus);
            this.Controls.Add(this.llZoomMinus);
            this.Controls.Add(this.llRotateLeft);
            this.Name = "ScaleControl";
            this.Size = new System.Drawing.Size(301, 187);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Explicit accessors combine and remove handlers on the backing delegate that the mouse
        /// handlers and SetDisplayValue invoke.
        /// </summary>
        public event ValueChangeHandler ValueChange
        {
            // Synchronized on an instance accessor locks the control instance, so concurrent add
            // and remove calls cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ValueChangeEvent = (ValueChangeHandler) Delegate.Combine(ValueChangeEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ValueChangeEvent = (ValueChangeHandler) Delegate.Remove(ValueChangeEvent, value);
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Цвет границы")]
        public Pen BorderPen
        {
            get { return mBorderPen; }
            set
            {
                mBorderPen = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Цвет стрелки")]
        public Pen ArrowPen
        {
            get { return mArrowPen; }
            set
            {
                mArrowPen = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Цвет рисок")]
        public Pen TicksPen
        {
            get { return mTricksPen; }
            set
            {
                mTricksPen = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Начальный угол шкалы (первой позиции) по часовой стрелке, от нуля тригонометрической окружности")]
        [System.ComponentModel.DefaultValue(135)]
        public int StartAngle
        {
            get { return startAngle; }
            set
            {
                // Out-of-range values are clamped to 0..180 rather than rejected.
                startAngle = value;
                if (startAngle > 180)
                    startAngle = 180;
                if (startAngle < 0)
                    startAngle = 0;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Угол, на который простирается сектор шкалы, по часовой стрелке")]
        [System.ComponentModel.DefaultValue(270)]
        public int SweepAngle
        {
            get { return sweepAngle; }
            set
            {
                // Clamped to 1..360; the lower bound keeps the divisions by sweepAngle in the
                // mouse handlers away from zero.
                sweepAngle = value;
                if (sweepAngle > 360)
                    sweepAngle = 360;
                if (sweepAngle < 1)
                    sweepAngle = 1;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Число рисок (делений) по всему диапазону")]
        [System.ComponentModel.DefaultValue(10)]
        public int FirstTricks
        {
            get { return mFirstTicks; }
            set
            {
                // Also resets the visible window to the full division count; mTrickDisplayFirst is
                // left as it was.
                mFirstTicks = value;
                mTricksDisplayCount = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Число средних рисок между соседними рисками первого уровня")]
        [System.ComponentModel.DefaultValue(2)]
        public int SecondTricks
        {
            get { return mSecondTicks; }
            set
            {
                mSecondTicks = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Число малых рисок между соседними рисками второго уровня")]
        [System.ComponentModel.DefaultValue(5)]
        public int ThirdTricks
        {
            get { return mThirdTicks; }
            set
            {
                mThirdTicks = value;
                Invalidate();
            }
        }
        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Число малых рисок между соседними рисками третьего уровня")]
        [System.ComponentModel.DefaultValue(10)]
        public int FourthTricks
        {
            get { return mFourthTicks; }
            set
            {
                mFourthTicks = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Значение начальной риски")]
        [System.ComponentModel.DefaultValue(0)]
        public double TrickValueStart
        {
            get { return mTrickValueStart; }
            set
            {
                mTrickValueStart = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Значение конечной риски")]
        [System.ComponentModel.DefaultValue(2)]
        public double TrickValueEnd
        {
            get { return mTrickValueEnd; }
            set
            {
                mTrickValueEnd = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Начальное значение")]
        [System.ComponentModel.DefaultValue(0)]
        public double ValueStart
        {
            get { return mValueStart; }
            set
            {
                mValueStart = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Конечное значение")]
        [System.ComponentModel.DefaultValue(2)]
        public double ValueEnd
        {
            get { return mValueEnd; }
            set
            {
                mValueEnd = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Припуск шкалы от начала и ниже")]
        [System.ComponentModel.DefaultValue(0)]
        public int AllowanceStart
        {
            get { return mAllowanceStart; }
            set
            {
                mAllowanceStart = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Припуск шкалы от конца и выше")]
        [System.ComponentModel.DefaultValue(0)]
        public int AllowanceEnd
        {
            get { return mAllowanceEnd; }
            set
            {
                mAllowanceEnd = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Число оцифрованных рисок на экране")]
        [System.ComponentModel.DefaultValue(10)]
        public int DisplayTricksCount
        {
            get { return mTricksDisplayCount; }
            set
            {
                // Clamped to 2..mFirstTicks; the window start is not adjusted here.
                if (value < 2)
                    value = 2;
                if (value > mFirstTicks)
                    value = mFirstTicks;
                mTricksDisplayCount = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Строка форматирования оцифровки отметок")]
        [System.ComponentModel.DefaultValue("{0:F1}")]
        public string FormatTrickValue
        {
            get { return mFormatTrickValue; }
            set
            {
                mFormatTrickValue = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Значение шкалы")]
        [System.ComponentModel.DefaultValue(0)]
        public double MainValue
        {
            get { return mMainValue; }
            set
            {
                // Values outside ValueStart..ValueEnd are ignored silently; others go through
                // SetDisplayValue, which re-centres the window, rounds the value and raises
                // ValueChange as an external change.
                if (value < mValueStart || value > mValueEnd)
                    return;
                SetDisplayValue(value, true);
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Scale")]
        [System.ComponentModel.Description("Убрать мерцание")]
        public bool AllowFlickering
        {
            get { return mAllowFlickering; }
            set
            {
                // True repaints the whole control on each mouse-driven change and draws the needle
                // to 0.97 of the radius; false repaints only invRegion and draws it to the full
                // radius.
                mAllowFlickering = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Margins")]
        [System.ComponentModel.Description("Левый отступ области шкалы")]
        public int MarginLeft
        {
            get { return mMarginLeft; }
            set
            {
                // Margins are subtracted from the control's size before the square dial is fitted
                // in DrawAll.
                mMarginLeft = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Margins")]
        [System.ComponentModel.Description("Правый отступ области шкалы")]
        public int MarginRight
        {
            get { return mMarginRight; }
            set
            {
                mMarginRight = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Margins")]
        [System.ComponentModel.Description("Верхний отступ области шкалы")]
        public int MarginTop
        {
            get { return mMarginTop; }
            set
            {
                mMarginTop = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Margins")]
        [System.ComponentModel.Description("Нижний отступ области шкалы")]
        public int MarginBottom
        {
            get { return mMarginBottom; }
            set
            {
                mMarginBottom = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Lays out and paints the dial: fits a square, draws the needle, then each first-level
        /// tick with its label and its finer ticks, and finally the current label value at the
        /// pivot.
        /// </summary>
        private void DrawAll(System.Drawing.Graphics gr)
        {
            // Recomputed on every paint so the wheel and rounding follow the current tick
            // settings.
            CalcValueStep();

            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            int width = this.Width;
            int height = this.Height;
            int ofsx = mMarginLeft;
            int iwidth = width - mMarginLeft - mMarginRight;
            int ofsy = mMarginTop;
            int iheight = height - mMarginTop - mMarginBottom;
            float ofsxf = 0;
            float ofsyf = 0;
            // Below 50 pixels of usable width or height nothing is drawn, and the stored centre
            // and radius keep their previous values.
            if ((iwidth < 50) || (iheight < 50))
                return;

            // The longer side is cut down to the shorter and the result centred; e.g. a 300x150
            // control with zero margins gets a 150x150 square at x = 75.
            double koeff = (double) this.Width / this.Height;
            if (koeff > 1)
            {
                width = height;
                ofsx = mMarginLeft + (this.Width - width) / 2;
                iwidth = width - mMarginLeft - mMarginRight;
            }
            else
            {
                height = width;
                ofsy = mMarginTop + (this.Height - height) / 2;
                iheight = height - mMarginTop - mMarginBottom;
            }
            Rectangle myRect = new Rectangle(ofsx, ofsy, iwidth, iheight);

            Rectangle clockPos = myRect;
            clockPos.Inflate(-10, -10);
            // Unequal margins can leave the rectangle non-square; excess height is trimmed from
            // the bottom, excess width equally from both sides.
            if (clockPos.Height > clockPos.Width)
            {
                int height4width = clockPos.Height - clockPos.Width;
                clockPos.Height -= height4width;
            }
            else if (clockPos.Height < clockPos.Width)
            {
                int width4height = clockPos.Width - clockPos.Height;
                clockPos.Width -= width4height;
                clockPos.X += width4height / 2;
            }

            // After the 10-pixel inset on each side the dial must be at least 10 pixels across.
            if ((clockPos.Width < 10) || (clockPos.Height < 10))
                return;

            // Size of one first-level division in label units and in value units; e.g. values 0..2
            // over 10 divisions give a valueStep of 0.2.
            double trickStep = (mTrickValueEnd - mTrickValueStart) / mFirstTicks;
            double valueStep = (mValueEnd - mValueStart) / mFirstTicks;

            // Label of the leftmost visible tick, advanced by trickStep as the tick loop moves
            // clockwise.
            double trickFromFirstDisplay = mTrickValueStart + trickStep * mTrickDisplayFirst;

            mRadius = clockPos.Width / 2.0f;
            invPath.Reset();
            // The pie covers the scale's sector and is grown by 5% of the radius on the left, top
            // and right, and by less at the bottom.
            invPath.AddPie(clockPos.X + mRadius * -0.05f,
                clockPos.Y + mRadius * -0.05f,
                clockPos.Width - 2 * mRadius * -0.05f,
                clockPos.Height - mRadius * -0.05f,
                        startAngle,
                        sweepAngle);

            invRegion.MakeEmpty();
            invRegion.Union(invPath);
            // The repaint region keeps the part of the pie inside the dial; with a sweep past the
            // horizontal the needle also lies below the pivot.
            invRegion.Intersect(clockPos);
            // After halving, Bottom is the centre of the dial and serves as the pivot.
            clockPos.Height /= 2;

            // Needle position in first-level divisions from the window start; divided by the
            // window width it becomes a fraction 0..1 of the arc.
            double arrowTrick = mMainValue - (mTrickDisplayFirst * valueStep + mValueStart);
            arrowTrick /= valueStep;
            double arrowAngle;
            arrowAngle = arrowTrick / mTricksDisplayCount;
            
            // Converts the fraction to the radian angle DrawArrow expects; e.g. value 1.0 on a
            // 0..2 scale with the full window gives 0.5, and 360 - 135 - 135 = 90 degrees points
            // the needle straight up.
            arrowAngle = (360 - startAngle - sweepAngle * arrowAngle) / 180 * Math.PI;

            // Pivot is the centre of the square; the existing Bottom trick relies on the halving
            // above.
            mCenterX = clockPos.Left + clockPos.Width / 2;
            mCenterY = clockPos.Bottom;

            // убираем мерцание указателя при перемещении мыши
            if (mAllowFlickering)
                DrawSArrow(gr, mArrowPen, mCenterX, mCenterY, arrowAngle, mRadius * 0.97, mRadius * arrowLength, out ofsxf, out ofsyf);
            else
                DrawSArrow(gr, mArrowPen, mCenterX, mCenterY, arrowAngle, mRadius * 1.0, mRadius * arrowLength, out ofsxf, out ofsyf);

            // Angle in radians between adjacent first-level ticks; e.g. a 270-degree sweep over 10
            // divisions gives about 0.471.
            float step = (float)(sweepAngle / 180.0 * Math.PI) / mTricksDisplayCount;
            
            // i = mTricksDisplayCount is the scale start and i = 0 the end, so counting down walks
            // clockwise on screen while the labels ascend.
            for (int i = mTricksDisplayCount; i >= 0; i--)
            {
                float tmpAngle = (float)((i * step + (360 - sweepAngle - startAngle) / 180.0 * Math.PI));
                DrawArrow(gr, mTricksPen, mCenterX, mCenterY, tmpAngle, mRadius, mRadius/7, out ofsxf, out ofsyf);
                // Each label sits 1.5 tick lengths inside the rim, at the point DrawArrow returns.
                DrawTrickValue(gr, trickFromFirstDisplay, ofsxf, ofsyf);
                trickFromFirstDisplay += trickStep;

                // No finer ticks follow the last major tick, and a count below 2 disables the
                // second level and all levels under it.
                if ((i == 0) || (mSecondTicks < 2))
                    continue;
                float step2 = step / mSecondTicks;
                // Arc length in pixels between second-level ticks; e.g. radius 100 with step 0.471
                // and 2 subdivisions gives about 23.6, so they are drawn.
                float distance2 = step2 * mRadius;
                if (distance2 > minArcDistance)
                {
                    for (int j = 0; j < mSecondTicks; j++)
                    {
                        // Subtracting moves clockwise toward the next major tick; j = 0 falls on
                        // the major tick itself.
                        float tmpAngle2 = tmpAngle - step2 * j;
                        DrawArrow(gr, mTricksPen, mCenterX, mCenterY, tmpAngle2, mRadius, mRadius/10, out ofsxf, out ofsyf);
                        if (mThirdTicks < 2)
                            continue;
                        // Same test one level finer; with radius 100 and 5 subdivisions the
                        // spacing is about 4.7 pixels, just above the limit, while a further
                        // division by 10 gives about 0.47 and is skipped.
                        float step3 = step2 / mThirdTicks;
                        float distance3 = step3 * mRadius;
                        if (distance3 > minArcDistance)
                        {
                            for (int k = 0; k < mThirdTicks; k++)
                            {
                                float tmpAngle3 = tmpAngle2 - step3 * k;
                                DrawArrow(gr, mTricksPen, mCenterX, mCenterY, tmpAngle3, mRadius, mRadius/15, out ofsxf, out ofsyf);
                                if (mFourthTicks < 2)
                                    continue;
                                float step4 = step3 / mFourthTicks;
                                float distance4 = step4 * mRadius;
                                if (distance4 > minArcDistance)
                                {
                                    for (int l = 0; l < mFourthTicks; l++)
                                    {
                                        float tmpAngle4 = tmpAngle3 - step4 * l;
                                        DrawArrow(gr, mTricksPen, mCenterX, mCenterY, tmpAngle4, mRadius, mRadius/20, out ofsxf, out ofsyf);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            TrickFromValue(mMainValue);

            // Shows the needle's value in label units 10 pixels above the pivot, using default
            // number formatting instead of mFormatTrickValue.
            DrawTrickValue(gr, TrickFromValue(mMainValue).ToString(), mCenterX, mCenterY - 10);
        }

        /// <summary>
        /// Draws a radial segment from radius down to radius - length at the given angle and
        /// returns, through outx and outy, the point at radius - 1.5 * length used to place a
        /// label.
        /// </summary>
        private void DrawArrow(Graphics gr, Pen drawPen, float offx, float offy, double angle, double radius, 
            double length, out float outx, out float outy)
        {
            // With this reflection the end point is offx + cos(angle) * r, offy - sin(angle) * r,
            // so angle is counter-clockwise with y up, i.e. clockwise on screen for the 360 -
            // degrees values DrawAll passes.
            angle = (float)Math.PI - angle;
            // Calc arrow's coordinats
            float x1 = offx;
            float y1 = offy;
            float x2 = x1 - (float)(Math.Cos(angle) * radius); // a
            float x3 = x1 - (float)(Math.Cos(angle) * (radius - length)); // b: a - length
            float y2 = y1 - (float)(Math.Sin(angle) * radius); // c
            float y3 = y1 - (float)(Math.Sin(angle) * (radius - length)); // d: c - length

            outx = (float)(x1 - Math.Cos(angle) * (radius - length * 1.5));
            outy = (float)(y1 - Math.Sin(angle) * (radius - length * 1.5));

            // Drawing
            gr.DrawLine(drawPen, x2, y2, x3, y3);
        }

        /// <summary>
        /// Same geometry as DrawArrow but used for the needle: the segment runs from the given
        /// radius toward the pivot and is drawn twice, first with drawPen, then with a thin black
        /// line over it.
        /// </summary>
        private void DrawSArrow(Graphics gr, Pen drawPen, float offx, float offy, double angle, double radius, 
            double length, out float outx, out float outy)
        {
            angle = (float)Math.PI - angle;
            // Calc arrow's coordinats
            float x1 = offx;
            float y1 = offy;
            float x2 = x1 - (float)(Math.Cos(angle) * radius); // a
            float x3 = x1 - (float)(Math.Cos(angle) * (radius - length)); // b: a - length
            float y2 = y1 - (float)(Math.Sin(angle) * radius); // c
            float y3 = y1 - (float)(Math.Sin(angle) * (radius - length)); // d: c - length

            outx = (float)(x1 - Math.Cos(angle) * (radius - length * 1.5));
            outy = (float)(y1 - Math.Sin(angle) * (radius - length * 1.5));

            // Drawing
            Pen newDrawPen = new Pen(Color.Black, 1);
            
            gr.DrawLine(drawPen, x2, y2, x3, y3);
            gr.DrawLine(newDrawPen, x2, y2, x3, y3);
        }

        /// <summary>
        /// Formats the value with mFormatTrickValue and centres the text on (x, y) by its measured
        /// size, using the control's Font.
        /// </summary>
        private void DrawTrickValue(Graphics gr, double value, float x, float y)
        {
            string tv = String.Format(mFormatTrickValue, value);
            SizeF tvf = gr.MeasureString(tv, this.Font);
            x -= tvf.Width / 2;
            y -= tvf.Height / 2;

            gr.DrawString(tv, this.Font, System.Drawing.SystemBrushes.ControlText, x, y);
        }

        /// <summary>
        /// String overload with the same centring, used for the value shown at the pivot.
        /// </summary>
        private void DrawTrickValue(Graphics gr, string str, float x, float y)
        {
            SizeF tvf = gr.MeasureString(str, this.Font);
            x -= tvf.Width / 2;
            y -= tvf.Height / 2;

            gr.DrawString(str, this.Font, System.Drawing.SystemBrushes.ControlText, x, y);
        }

        /// <summary>
        /// All drawing happens in DrawAll; the base OnPaint is not called.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawAll(e.Graphics);
        }

        /// <summary>
        /// While the left button is held, the pointer's angle around the pivot becomes the needle's
        /// value, which is clamped, rounded, reported and repainted.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (mMouseIsDown)
            {
                double mouseAngle = angleFromCoord(e.X, e.Y, mCenterX, mCenterY);

                // When the arc crosses the 3 o'clock direction, angles in the lower-right quadrant
                // are moved up by a full turn so they follow the start; e.g. start 135, sweep 270:
                // a pointer at 30 degrees becomes 390, giving ta = 255.
                if (startAngle + sweepAngle >= 360)
                {
                    if (mouseAngle < Math.PI / 2)
                        mouseAngle += 2 * Math.PI;
                }
                // ta is the pointer's angle in degrees clockwise from the scale start.
                mouseAngle -= (startAngle * Math.PI) / 180;

                double ta = (mouseAngle * 180) / Math.PI;

                if ((ta > sweepAngle + mAllowanceEnd) || (ta < -mAllowanceStart))
                {
                    // o is half the gap outside the allowed arc; pointers in the gap snap to the
                    // nearer end. E.g. start 0, sweep 90, no allowances: o = 135, so ta = 300
                    // snaps to the start and ta = 150 to the end.
                    double o = (360 - (sweepAngle + mAllowanceStart + mAllowanceEnd)) / 2;
                    if (ta < -mAllowanceStart)
                        ta = -mAllowanceStart;
                    else if (ta > 360 - o)
                        ta = -mAllowanceStart;
                    else
                        ta = sweepAngle + mAllowanceEnd;
                }

                double hghStep = (mTrickValueEnd - mTrickValueStart) / mFirstTicks;
                double valStep = (mValueEnd - mValueStart) / mFirstTicks;

                // Inverse of the needle mapping in DrawAll: the fraction of the sweep is scaled to
                // the visible window and offset by the window start.
                mMainValue = ta / sweepAngle * valStep * mTricksDisplayCount + valStep * mTrickDisplayFirst + mValueStart;

                // Allowances can push the value past the range; CheckMainValue limits it to 10%
                // beyond either end before rounding to the pointer step.
                CheckMainValue();
                mMainValue = RoundMainValue(mMainValue);

                // Reported as an internal change, with the value in label units as well.
                if (ValueChangeEvent != null)
                {
                    ValueChangeEventArgs args = new ValueChangeEventArgs(ValueChangeEventSource.vcesInternal,
                        mMainValue, GetDisplayTrick());
                    ValueChangeEvent(this, args);
                }
                // Repaints only the pie region when mAllowFlickering is false, otherwise the whole
                // control.
                if (!mAllowFlickering)
                    this.Invalidate(invRegion);
                else this.Invalidate();
            }
        }

        /// <summary>
        /// Returns the pointer's angle around the centre in radians, 0..2π, measured clockwise on
        /// screen from the 3 o'clock direction; a pointer exactly on the centre gives 0.
        /// </summary>
        private double angleFromCoord(int x, int y, int xcenter, int ycenter)
        {
            double dist = Math.Sqrt(Math.Pow(xcenter - x, 2) + Math.Pow(ycenter - y, 2));
            if (dist == 0)
                return 0;
            double result;
            // Screen y grows downward, so points above the centre get 2π minus the arc cosine,
            // points below get it directly.
            if (y < ycenter)
            {
                result = Math.Acos((x - xcenter) / dist);
                result = 2 * Math.PI - result;
            }
            else result = (float)Math.Acos((x - xcenter) / dist);
            return result;
        }

        /// <summary>
        /// A double click jumps the needle straight to the clicked angle by the same computation as
        /// dragging; a single left press starts a drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Clicks > 1)
            {
                double mouseAngle = angleFromCoord(e.X, e.Y, mCenterX, mCenterY);

                if (startAngle + sweepAngle >= 360)
                {
                    if (mouseAngle < Math.PI / 2)
                        mouseAngle += 2 * Math.PI;
                }
                mouseAngle -= (startAngle * Math.PI) / 180;

                double ta = (mouseAngle * 180) / Math.PI;

                if ((ta > sweepAngle + mAllowanceEnd) || (ta < -mAllowanceStart))
                {
                    double o = (360 - (sweepAngle + mAllowanceStart + mAllowanceEnd)) / 2;
                    if (ta < -mAllowanceStart)
                        ta = -mAllowanceStart;
                    else if (ta > 360 - o)
                        ta = -mAllowanceStart;
                    else
                        ta = sweepAngle + mAllowanceEnd;
                }

                double hghStep = (mTrickValueEnd - mTrickValueStart) / mFirstTicks;
                double valStep = (mValueEnd - mValueStart) / mFirstTicks;

                mMainValue = ta / sweepAngle * valStep * mTricksDisplayCount + valStep * mTrickDisplayFirst + mValueStart;

                CheckMainValue();
                mMainValue = RoundMainValue(mMainValue);

                if (ValueChangeEvent != null)
                {
                    ValueChangeEventArgs args = new ValueChangeEventArgs(ValueChangeEventSource.vcesInternal,
                        mMainValue, GetDisplayTrick());
                    ValueChangeEvent(this, args);
                }

                if (!mAllowFlickering)
                    this.Invalidate(invRegion);
                else this.Invalidate();
                // Returning here leaves mMouseIsDown unchanged, so a double click does not start a
                // drag.
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                mMouseIsDown = true;
            }
        }

        /// <summary>
        /// Ends a drag only for the left button that started it.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if ((mMouseIsDown) && (e.Button == MouseButtons.Left))
            {
                mMouseIsDown = false;
            }
        }

        /// <summary>
        /// Each wheel event moves the needle by one mMinPointerStep in the direction of the delta
        /// sign, whatever the delta size.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (e.Delta > 0)
                mMainValue += mMinPointerStep;
            else
                mMainValue -= mMinPointerStep;

            CheckMainValue();
            mMainValue = RoundMainValue(mMainValue);

            if (ValueChangeEvent != null)
            {
                ValueChangeEventArgs args = new ValueChangeEventArgs(ValueChangeEventSource.vcesInternal,
                        mMainValue, GetDisplayTrick());
                ValueChangeEvent(this, args);
            }

            if (!mAllowFlickering)
                this.Invalidate(invRegion);
            else this.Invalidate();
        }

        /// <summary>
        /// Sets the pointer step to a tenth of the finest active division; defaults trace 2 / 10 =
        /// 0.2, / 2 = 0.1, / 5 = 0.02, no fourth level, / 10 = 0.002.
        /// </summary>
        private void CalcValueStep()
        {
            mMinPointerStep = (mValueEnd - mValueStart) / mFirstTicks;
            // A level counts only when every coarser level is 2 or more, matching the nesting of
            // the tick loops.
            if (mSecondTicks >= 2)
            {
                mMinPointerStep /= mSecondTicks;
                if (mThirdTicks >= 2)
                {
                    mMinPointerStep /= mThirdTicks;
                    if (mFourthTicks >= 2)
                        mMinPointerStep /= mFourthTicks;
                }
            }
            mMinPointerStep /= 10.0f;
        }

        /// <summary>
        /// Limits mMainValue to 10% of the range beyond either end; e.g. a range of 0..2 allows
        /// -0.2..2.2.
        /// </summary>
        private void CheckMainValue()
        {
            double bordersError = (mValueEnd - mValueStart) * 0.1;
            if (mMainValue > mValueEnd + bordersError)
                mMainValue = mValueEnd + bordersError;
            if (mMainValue < mValueStart - bordersError)
                mMainValue = mValueStart - bordersError;
        }

        /// <summary>
        /// Snaps to the nearest multiple of mMinPointerStep; Math.Round sends exact halves to the
        /// even multiple.
        /// </summary>
        private double RoundMainValue(double value)
        {
            double r = Math.Round(value / mMinPointerStep);
            return r * mMinPointerStep;
        }

        /// <summary>
        /// Converts a value to first-level divisions from ValueStart; e.g. 1.3 on 0..2 with 10
        /// divisions gives 6.5.
        /// </summary>
        private double GetTrickFromValue(double value)
        {
            double hghStep = (mValueEnd - mValueStart) / mFirstTicks;
            double ta = value - mValueStart;
            ta /= hghStep;
            return ta;
        }

        /// <summary>
        /// Linear map from the value range to the label range; e.g. values 0..2 and labels 0..100
        /// turn 1.3 into 65.
        /// </summary>
        private double TrickFromValue(double value)
        {
            return (value - mValueStart) * (mTrickValueEnd - mTrickValueStart) / (mValueEnd - mValueStart) + mTrickValueStart;
        }

        /// <summary>
        /// Enables each scroll or zoom label only when that action can change the window; called
        /// after every window change.
        /// </summary>
        private void SetTBOperationsState()
        {
            llRotateLeft.Enabled = mTrickDisplayFirst > 0;
            llRotateRight.Enabled = mTrickDisplayFirst + mTricksDisplayCount < mFirstTicks;
            llZoomMinus.Enabled = mTricksDisplayCount < mFirstTicks;
            llZoomPlus.Enabled = mTricksDisplayCount > 2;
        }

        /// <summary>
        /// Moves the window so the value lies near its middle, then rounds the value and either
        /// sets the needle to it or, if the window moved, puts the needle at the window's centre;
        /// always repaints and raises ValueChange as an external change.
        /// </summary>
        public void SetDisplayValue(double value, bool setArrowToValue)
        {
            // Values more than 10% beyond the range are ignored with no event.
            double bordersError = (mValueEnd - mValueStart) * 0.1;
            if (value < mValueStart - bordersError || value > mValueEnd + bordersError)
                return;

            bool displayTrickChange = false;
            float toff = (float)GetTrickFromValue(value);
            // The cast truncates toward zero; e.g. 10 divisions, window of 4, value at 6.5
            // divisions gives 4, so the window covers divisions 4..8.
            int toff2 = (int)(toff - mTricksDisplayCount / 2.00);
            // Keeps the window inside the scale; at 9.5 divisions the 7 computed is pulled back to
            // 6.
            if (toff2 + mTricksDisplayCount > mFirstTicks)
            {
                displayTrickChange = displayTrickChange
                    || toff2 != mFirstTicks - mTricksDisplayCount;
                toff2 = mFirstTicks - mTricksDisplayCount;
            }
            // Negative starts are raised to 0.
            if (toff2 >= 0)
            {
                displayTrickChange = displayTrickChange || (mTrickDisplayFirst != toff2);
                mTrickDisplayFirst = toff2;
            }
            else
            {
                displayTrickChange = displayTrickChange || (mTrickDisplayFirst != 0);
                mTrickDisplayFirst = 0;
            }

            value = RoundMainValue(value);
            if (setArrowToValue)
                mMainValue = value;
            else if (displayTrickChange)
            {
                double hghStep = (mValueEnd - mValueStart) / mFirstTicks;
                mMainValue = mValueStart + hghStep * (mTrickDisplayFirst + mTricksDisplayCount / 2.00);
            }


            this.Invalidate();
            SetTBOperationsState();

            if (ValueChangeEvent != null)
            {
                ValueChangeEventArgs args = new ValueChangeEventArgs(ValueChangeEventSource.vcesExternal,
                    mMainValue, GetDisplayTrick());
                ValueChangeEvent(this, args);
            }
        }

        /// <summary>
        /// Shifts the window one division toward the start; only the llRotateLeft click calls it,
        /// and that label is enabled only while mTrickDisplayFirst is above 0.
        /// </summary>
        private void ScrollToLeft()
        {
            double ta = GetTrickFromValue(mMainValue);
            if (mTricksDisplayCount < mFirstTicks)
            {
                // Nothing happens when the needle lies at or beyond the window's right edge.
                if (ta >= mTrickDisplayFirst + mTricksDisplayCount)
                    return;

                // If the needle stays more than one division inside the right edge after the
                // shift, only the window moves.
                if (mTrickDisplayFirst > 0 && ta + 1 < mTrickDisplayFirst + mTricksDisplayCount)
                    mTrickDisplayFirst -= 1;
                else
                {
                    mTrickDisplayFirst -= 1;
                    double valStep = (mValueEnd - mValueStart) / mFirstTicks;
                    // Otherwise the needle is placed at 51% of the new window; e.g. 0..2 over 10
                    // divisions, window of 4 starting at 2: 0.51 * 0.2 * 4 + 0.4 = 0.808.
                    mMainValue = mValueStart + 0.51f * valStep * mTricksDisplayCount + valStep * mTrickDisplayFirst;
                    CheckMainValue();
                    mMainValue = RoundMainValue(mMainValue);
                }
            }
        }

        /// <summary>
        /// Shifts the window one division toward the end and moves the needle when it would fall
        /// near the left edge.
        /// </summary>
        private void ScrollToRight()
        {
            double ta = GetTrickFromValue(mMainValue);
            if (mTricksDisplayCount < mFirstTicks)
            {
                // Nothing happens when the window already reaches the last division.
                if (mTrickDisplayFirst + mTricksDisplayCount >= mFirstTicks)
                    return;

                // If the needle is more than one division past the window start, only the window
                // moves; otherwise it is placed at 49% of the new window.
                if (ta > mTrickDisplayFirst + 1)
                    mTrickDisplayFirst += 1;
                else
                {
                    mTrickDisplayFirst += 1;
                    double valStep = (mValueEnd - mValueStart) / mFirstTicks;
                    mMainValue = mValueStart + 0.49f * valStep * mTricksDisplayCount + valStep * mTrickDisplayFirst;
                    CheckMainValue();
                    mMainValue = RoundMainValue(mMainValue);
                }
            }
        }

        /// <summary>
        /// Needle value expressed in label units, the same number passed in ValueChange events.
        /// </summary>
        public double GetDisplayTrick()
        {
            return TrickFromValue(mMainValue);
        }

        /// <summary>
        /// Shared click handler for all four link labels, dispatching on sender; after any action
        /// it refreshes the labels' enabled state and repaints.
        /// </summary>
        private void llRotateRight_Click(object sender, EventArgs e)
        {
            if (sender == llZoomMinus)
            {
                // Zooming out doubles the window while that stays below the total; e.g. 10
                // divisions, window 4 at 5 becomes 8, and the start is pulled back to 2 so it
                // fits.
                if (mTricksDisplayCount * 2 < mFirstTicks)
                {
                    mTricksDisplayCount *= 2;
                    if (mTrickDisplayFirst + mTricksDisplayCount > mFirstTicks)
                        mTrickDisplayFirst = mFirstTicks - mTricksDisplayCount;
                }
                else
                {
                    // Otherwise the whole scale is shown from division 0.
                    mTricksDisplayCount = mFirstTicks;
                    mTrickDisplayFirst = 0;
                }
            }
            // Zooming in halves the window with integer division, only from a width of 4 up, e.g.
            // 5 becomes 2, then centres it on the needle as SetDisplayValue does.
            if (sender == llZoomPlus && mTricksDisplayCount >= 4)
            {
                mTricksDisplayCount /= 2;
                float toff = (float)GetTrickFromValue(mMainValue);
                int toff2 = (int)(toff - mTricksDisplayCount / 2.00f);
                if (toff2 + mTricksDisplayCount > mFirstTicks)
                    toff2 = mFirstTicks - mTricksDisplayCount;
                if (toff2 >= 0)
                    mTrickDisplayFirst = toff2;
                else mTrickDisplayFirst = 0;
            }
            if (sender == llRotateLeft)
                ScrollToLeft();
            if (sender == llRotateRight)
                ScrollToRight();

            SetTBOperationsState();
            this.Invalidate();
        }
    }
}
