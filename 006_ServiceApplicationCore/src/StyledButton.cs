/*
 * Paints a Windows Forms button by hand and fades its border and icon in and out. OnPaint reads
 * State, fills a cut-corner polygon, draws a border coloured by state, shifts the content one
 * pixel when pressed, and places icon and text with the layout helpers. It then calls SetSize,
 * which resizes the control when auto-size is on. Mouse, focus and Space-key handlers invalidate
 * and call RunAnimation, which starts at most one background thread; that thread steps
 * mAnimationStep between two limits and repaints through Invoke, and the painters turn that value
 * into alpha. Dispose stops the thread before releasing the pen and brush.
 */
using System; 
using System.Collections.Generic; 
 
using System.Drawing; 
using System.Drawing.Drawing2D; 
using System.Drawing.Text; 
using System.Drawing.Imaging; 
using System.ComponentModel; 
using System.Windows.Forms; 
using System.Threading; 
 
namespace ServiceApplication.Core 
{ 
    /// <summary> 
    /// Пользовательская кнопка с эффектом проявления 
    /// </summary> 
    public class StyledButton : Button 
    { 
        #region Поля 
 
        /// <summary> 
        /// Золотое число, размер кнопки 
        /// </summary> 
        protected float mGoldenProp = (float)((Math.Sqrt(5) + 1) / 2); 
 
        /// <summary> 
        /// Семафор события обновления 
        /// </summary> 
        protected EventWaitHandle mThreadControl = new AutoResetEvent(false); 
 
        /// <summary>
        /// Bounds of mAnimationStep: the fade rests at 0.4 when idle and climbs toward 0.9 while
        /// hovered or focused, so the border runs from alpha 102 up to roughly 90% opacity.
        /// </summary>
        protected const double mAnimationLimitDown = 0.4; 
        protected const double mAnimationLimitUp = 0.9; 
 
        /// <summary>
        /// Current fade level. The animation thread writes it and the UI thread reads it in
        /// DrawBorders and DrawImage; it starts at the lower limit, so a fresh button is drawn
        /// faded.
        /// </summary>
        protected double mAnimationStep = mAnimationLimitDown; 
 
        /// <summary> 
        /// Состояние мыши 
        /// </summary> 
        protected bool mMouseDown = false; 
 
        /// <summary> 
        /// Клетка для бэкграунда 
        /// </summary> 
        protected Bitmap mBackDraw; 
 
        /// <summary>
        /// Fill for the cut-corner background; the BackColor setter keeps its colour equal to
        /// BackColor.
        /// </summary>
        protected SolidBrush mBrushBackground; 
 
        /// <summary>
        /// One border pen reused on every paint; DrawBorders overwrites its colour, including
        /// alpha, each time, so a colour set on it between paints does not survive.
        /// </summary>
        protected Pen mPenBorder; 
 
        /// <summary> 
        /// Цвет границы кнопки, когда она недоступна 
        /// </summary> 
        protected Color mBorderDisabledColor; 
 
        /// <summary> 
        /// Цвет границы кнопки, когда она доступна 
        /// </summary> 
        protected Color mBorderNormalColor; 
 
        /// <summary> 
        /// Цвет границы кнопки, когда она доступна и является стандартной кнопкой 
        /// </summary> 
        protected Color mBorderDefaultColor; 
 
        /// <summary> 
        /// Цвет границы кнопки под курсором 
        /// </summary> 
        protected Color mBorderHotColor; 
 
        /// <summary> 
        /// Цвет границы кнопки, когда её нажали 
        /// </summary> 
        protected Color mBorderPressedColor; 
 
        /// <summary> 
        /// Кисть для заливки текста 
        /// </summary> 
        protected SolidBrush mTextBrush; 
 
        /// <summary> 
        /// Автоматический размер кнопки 
        /// </summary> 
        protected bool mAutoSize = false; 
 
        /// <summary> 
        /// Режим авторазмера кнопки 
        /// </summary> 
        protected AutoSizeMode mAutoSizeMode = AutoSizeMode.GrowOnly; 
 
        /// <summary> 
        /// Объект блокировки 
        /// </summary> 
        protected object mThreadLocker = new object(); 
 
        /// <summary> 
        /// Прямоугольная область, выделяемая для анимации 
        /// </summary> 
        protected Rectangle mAnimationRect; 
 
        /// <summary> 
        /// Direction of animation 
        /// </summary> 
        protected bool mAnimationDirectionUp = false; 
 
        /// <summary> 
        /// The animation can run 
        /// </summary> 
        protected bool mAnimationCanRun = false; 
 
        /// <summary> 
        /// Поток анимации 
        /// </summary> 
        protected Thread mAnimationThread = null; 
        #endregion 
 
        #region Конструкторы 
        /// <summary> 
        /// Конструктор класса по умолчанию 
        /// </summary> 
        public StyledButton() 
            : base() 
        { 
            // Double buffering with all painting done in WM_PAINT keeps the frequent Invalidate
            // calls from the fade thread from flickering.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true); 
            SetStyle(ControlStyles.AllPaintingInWmPaint, true); 
            // Must be enabled before BackColor is set to Transparent below, because a control
            // without this style rejects a transparent back colour with an exception.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true); 
            // Repaints the whole client area on resize, which matters because SetSize can change
            // Size from inside OnPaint.
            SetStyle(ControlStyles.ResizeRedraw, true); 
            SetStyle(ControlStyles.Opaque, false); 
 
            // Runs the overridden BackColor setter while mBrushBackground is still null, which is
            // why that setter checks for null; the brush is then created from the same colour a
            // few lines below.
            BackColor = Color.Transparent; 
 
            mBackDraw = new Bitmap(Width, Height); 
            Image = null; 
            // Starting size; once AutoSize is turned on, SetSize may enlarge the button or fit it
            // to its content.
            Width = 75; 
            Height = 23; 
            mBrushBackground = new SolidBrush(BackColor); 
 
            // Round joins smooth the points where the border's straight and diagonal segments
            // meet.
            mPenBorder = new Pen(SystemColors.ControlDark, 1.0f); 
            mPenBorder.LineJoin = LineJoin.Round; 
 
            // Default border colours per state; DrawBorders picks one and then applies the fade
            // alpha, and the public Border*Color properties replace them.
            mBorderDisabledColor = Color.FromArgb(240, 240, 240); 
            mBorderDefaultColor = Color.Green; 
            mBorderNormalColor = Color.FromArgb(200, 200, 200); 
            mBorderHotColor = Color.Navy; 
            mBorderPressedColor = Color.Navy; 
 
            // The ForeColor setter keeps this brush in step with ForeColor; disabled text is drawn
            // with the system gray brush instead.
            mTextBrush = new SolidBrush(ForeColor); 
 
            Cursor = Cursors.Default; 
            TextImageRelation = TextImageRelation.Overlay; 
 
            TextAlign = ContentAlignment.MiddleCenter; 
 
            mAutoSize = false; 
            mAutoSizeMode = AutoSizeMode.GrowOnly; 
 
            mThreadLocker = new object(); 
            mAnimationThread = null; 
        } 
 
        /// <summary> 
        /// Конструктор класса с указанием свойств кнопки 
        /// </summary> 
        /// <param name="icon">Иконка</param> 
        /// <param name="title">Заголовок</param> 
        public StyledButton(Image icon, string title) 
            : this() 
        { 
            // Both assignments come after the default constructor, so the Text setter's Invalidate
            // and the icon-aware layout apply on the next paint.
            Image = icon; 
            Text = title; 
        } 
        #endregion 
 
        #region Методы 
 
        /// <summary> 
        /// Деструктор 
        /// </summary> 
        /// <param name="disposing">признак вызова</param> 
        protected override void Dispose(bool disposing) 
        { 
            // Clearing the flag and signalling the event wakes the animation thread from its wait,
            // so it sees the flag false and leaves its loops on its own; the short sleep gives it
            // time to do so before the abort.
            mAnimationCanRun = false; 
            mThreadControl.Set(); 
            System.Threading.Thread.Sleep(30); 
 
            if (mAnimationThread != null) 
            { 
                // Only a thread that has not yet cleared mAnimationThread is reached here; a
                // thread that ended after its idle timeout has already set the field to null.
                mAnimationThread.Abort(); 
            } 
 
            mBrushBackground.Dispose(); 
            mPenBorder.Dispose(); 
 
            base.Dispose(disposing); 
        } 
 
        #region Цветовые матрицы 
        /// <summary> 
        /// Матрица чёрно-белого цвета 
        /// </summary> 
        public static ColorMatrix ColorMatrixBW 
        { 
            get 
            { 
                // Built once on first use and cached in a static field, so all buttons share one
                // instance.
                if (mColorMatrixBW == null) 
                { 
                    // Each row gives how much one input channel feeds the output R, G and B. With
                    // the standard luma weights 0.299, 0.587 and 0.114, every output channel gets
                    // the same gray value, so pure red becomes about 76 in each channel; alpha
                    // passes through unchanged.
                    float[][] vColors = 
                    { 
                        new float[] {0.299f,  0.299f,  0.299f, 0, 0}, 
                        new float[] {0.587f,  0.587f,  0.587f, 0, 0}, 
                        new float[] {0.114f,  0.114f,  0.114f, 0, 0}, 
                        new float[] {       0,        0,        0, 1, 0}, 
                        new float[] {       0,        0,        0, 0, 1} 
                    }; 
                    mColorMatrixBW = new ColorMatrix(vColors); 
                } 
 
                return mColorMatrixBW; 
            } 
        } 
 
        /// <summary> 
        /// Матрица яркости 
        /// </summary> 
        public static ColorMatrix ColorMatrixUnhover 
        { 
            get 
            { 
                // Same lazy, shared construction as the gray matrix.
                if (mColorMatrixUnhover == null) 
                { 
                    // Identity except for the alpha row, which scales alpha by 0.7, so an opaque
                    // pixel is drawn at roughly 70% opacity.
                    float[][] vColors = 
                    { 
                        new float[] { 1f,    0, 0, 0, 0 }, 
                        new float[] { 0, 1f,    0, 0, 0 }, 
                        new float[] { 0,    0, 1f,    0, 0 }, 
                        new float[] { 0,    0,    0, 0.7f, 0 }, 
                        new float[] { 0,    0,    0,    0, 1f }, 
                    }; 
                    mColorMatrixUnhover = new ColorMatrix(vColors); 
                } 
 
                return mColorMatrixUnhover; 
            } 
        } 
 
        /// <summary> 
        /// Матрица полноцветности 
        /// </summary> 
        public static ColorMatrix ColorMatrixFullColor 
        { 
            get 
            { 
                // Same lazy, shared construction.
                if (mColorMatrixFullColor == null) 
                { 
                    // Identity matrix: colours and alpha pass through unchanged until DrawImage
                    // overwrites its Matrix33 alpha scale.
                    float[][] vColors = 
                    { 
                        new float[] { 1f,    0, 0, 0, 0 }, 
                        new float[] { 0, 1f,    0, 0, 0 }, 
                        new float[] { 0,    0, 1f,    0, 0 }, 
                        new float[] { 0,    0,    0, 1f, 0 }, 
                        new float[] { 0,    0,    0,    0, 1f }, 
                    }; 
                    mColorMatrixFullColor = new ColorMatrix(vColors); 
                } 
 
                return mColorMatrixFullColor; 
            } 
        } 
        #endregion 
 
        #region Функции рисования 
        /// <summary> 
        /// Перерисовка кнопки с делегированием эстафеты в графический контекст объекта control 
        /// </summary> 
        /// <param name="pevent">Аргументы события Paint</param> 
        protected override void OnPaint(PaintEventArgs pevent) 
        { 
            // The client rectangle is passed to every painter; only the copy given to DrawImage
            // and DrawText is shifted when the button is pressed.
            Rectangle rectButton = ClientRectangle; 
            Graphics gr = pevent.Graphics; 
            gr.SmoothingMode = SmoothingMode.HighQuality; 
            gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit; 
 
            // The background is filled before the border, so the outline is drawn on top of the
            // fill's edge.
            DrawBackground(rectButton, gr, State); 
            DrawBorders(rectButton, gr, State); 
 
            // Icon and text move one pixel down and right while background and border stay put,
            // which gives the pressed look.
            if ((State & MyButtonStates.Pressed) == MyButtonStates.Pressed) 
            { 
                rectButton.Offset(1, 1); 
            } 
 
            DrawImage(rectButton, gr, State); 
            DrawText(rectButton, gr, State); 
 
            // Resizes from inside paint. When AutoSize is on and the measured content needs a
            // different size, assigning Size raises a resize and another repaint; on that pass the
            // size already fits and nothing more changes.
            SetSize(gr); 
        } 
 
        /// <summary> 
        /// Заполнятель-сглаживатель прямоугольника 
        /// </summary> 
        /// <param name="rect">границы рисования</param> 
        /// <returns>контур сглаженного прямоугольника</returns> 
        private PointF[] GetPolygon(Rectangle rect) 
        { 
            // корректная отрисовка проблематична при округлении колов координат 
            Rectangle rectTemp = rect; 
            // Nine points trace an octagon whose corners are cut two pixels along each edge; the
            // last point repeats the first so DrawLines closes the outline, and FillPolygon closes
            // it anyway. For a 75x23 button inset to (1,1,73,21), the path runs (3,1), (72,1),
            // (74,3), (74,20), (72,22), (3,22), (1,20), (1,3) and back to (3,1).
            List<PointF> points = new List<PointF>(); 
 
            points.Add(new PointF(rectTemp.X + 2, rectTemp.Y)); 
            points.Add(new PointF(rectTemp.X + rectTemp.Width - 2, rectTemp.Y)); 
            points.Add(new PointF(rectTemp.X + rectTemp.Width, rectTemp.Y + 2)); 
            points.Add(new PointF(rectTemp.X + rectTemp.Width, rectTemp.Y + rectTemp.Height - 2)); 
            points.Add(new PointF(rectTemp.X + rectTemp.Width - 2, rectTemp.Y + rectTemp.Height)); 
            points.Add(new PointF(rectTemp.X + 2, rectTemp.Y + rectTemp.Height)); 
            points.Add(new PointF(rectTemp.X, rectTemp.Y + rectTemp.Height - 2)); 
            points.Add(new PointF(rectTemp.X, rectTemp.Y + 2)); 
            points.Add(new PointF(rectTemp.X + 2, rectTemp.Y)); 
 
            return points.ToArray(); 
        } 
 
        /// <summary> 
        /// Нарисовывает задний фон текущего control'а 
        /// </summary> 
        /// <param name="rect">прямоугольник кнопки</param> 
        /// <param name="gr">область для отрисовки</param> 
        /// <param name="state">состояние кнопки</param> 
        protected virtual void DrawBackground(Rectangle rect, Graphics gr, MyButtonStates state) 
        { 
            // Shrinking by one pixel on each side keeps the right and bottom vertices, at X+Width
            // and Y+Height, inside the client area. DrawBorders uses the same inset, so the fill
            // and the border follow the same outline.
            Rectangle rectTemp = rect; 
            rectTemp.Inflate(-1, -1); // shrink a little to avoid clipping 
 
            gr.FillPolygon(mBrushBackground, GetPolygon(rectTemp)); 
        } 
 
        /// <summary> 
        /// Нарисовывает границы текущего контрола 
        /// </summary> 
        /// <param name="rect">прямоугольник кнопки</param> 
        /// <param name="gr">область для отрисовки</param> 
        /// <param name="state">состояние кнопки</param> 
        protected virtual void DrawBorders(Rectangle rect, Graphics gr, MyButtonStates state) 
        { 
            Rectangle rectTemp = rect; 
            rectTemp.Inflate(-1, -1); 
 
            // The checks run from lowest to highest priority, each overwriting the colour: pressed
            // beats hot, hot beats default, and default beats normal. Disabled ends up on its own
            // because State replaces every other flag with Disabled when the button is off.
            if ((State & MyButtonStates.Disabled) == MyButtonStates.Disabled) 
            { 
                mPenBorder.Color = mBorderDisabledColor; 
            } 
            else 
            { 
                mPenBorder.Color = mBorderNormalColor; 
            } 
 
            if ((State & MyButtonStates.Default) == MyButtonStates.Default) 
            { 
                mPenBorder.Color = mBorderDefaultColor; 
            } 
 
            if ((State & MyButtonStates.Hot) == MyButtonStates.Hot) 
            { 
                mPenBorder.Color = mBorderHotColor; 
            } 
 
            if ((State & MyButtonStates.Pressed) == MyButtonStates.Pressed) 
            { 
                mPenBorder.Color = mBorderPressedColor; 
            } 
 
            // The fade level becomes the pen's alpha. At the resting step 0.4 the border is drawn
            // at alpha 102, and it grows more opaque as the animation thread raises the step.
            byte vAlphaChannel = Convert.ToByte(255 * mAnimationStep); 
            mPenBorder.Color = Color.FromArgb(vAlphaChannel, mPenBorder.Color); 
 
            gr.DrawLines(mPenBorder, GetPolygon(rectTemp)); 
        } 
 
        /// <summary> 
        /// Нарисовывает иконку 
        /// </summary> 
        /// <param name="rect">прямоугольник кнопки</param> 
        /// <param name="gr">область для отрисовки</param> 
        /// <param name="state">состояние кнопки</param> 
        protected virtual void DrawImage(Rectangle rect, Graphics gr, MyButtonStates state) 
        { 
            // With no icon, nothing is drawn and mAnimationRect keeps its previous value.
            if (Image != null) 
            { 
                ColorMatrix matrix = ColorMatrixUnhover; 
                matrix = ColorMatrixFullColor; 
                // Matrix33 is the alpha scale of a colour matrix, so the icon's opacity follows
                // mAnimationStep just as the border's alpha does.
                matrix.Matrix33 = Convert.ToSingle(mAnimationStep); 
                Rectangle imageRect = rect; 
                // GetImageRect works out the icon's final position from the layout area and
                // ImageAlign; the result has the icon's own pixel size.
                imageRect = GetImageRect(imageRect, gr); 
 
                System.Drawing.Imaging.ImageAttributes atrImage = new System.Drawing.Imaging.ImageAttributes(); 
                atrImage.SetColorMatrix(matrix, System.Drawing.Imaging.ColorMatrixFlag.Default, 
                    System.Drawing.Imaging.ColorAdjustType.Bitmap); 
 
                Rectangle rectDest = imageRect; 
                // Kept as the area where the icon was last drawn.
                mAnimationRect = rectDest; 
 
                // The full source image is drawn into a destination of the same size, so nothing
                // is scaled; the attributes change only alpha.
                gr.DrawImage(Image, rectDest, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, atrImage); 
            } 
        } 
 
        /// <summary> 
        /// Высчитывает TextRectangle и ImageRectangle 
        /// </summary> 
        /// <param name="rect">основной прямоугольник кнопки</param> 
        /// <param name="gr">область для отрисовки</param> 
        /// <param name="textArea">выходной прямоугольник для текста</param> 
        /// <param name="imageArea">выходной прямоугольник для иконки</param> 
        protected virtual void GetTextImageArea(Rectangle rect, Graphics gr, out Rectangle textArea, out Rectangle imageArea) 
        { 
            // Both areas start as the whole rectangle; only the branch for the current
            // TextImageRelation narrows them.
            RectangleF rectTextF = rect; 
            RectangleF rectImageF = rect; 
 
            SizeF imageSize = (Image == null) ? 
                SizeF.Empty : (SizeF)Image.Size; 
            // The text is first measured without wrapping; only side-by-side layouts measure it
            // again with a width limit below.
            SizeF textSize = gr.MeasureString(Text, Font); 
 
            if (TextImageRelation == TextImageRelation.ImageBeforeText || 
                TextImageRelation == TextImageRelation.TextBeforeImage) 
            { 
                // When icon and text do not fit side by side, the text gets whatever width the
                // icon leaves and is measured again wrapped to that width, so it grows taller
                // instead of wider. For example, with width 100, an icon of 16 and text of 120,
                // the text is measured again with a limit of 84.
                if (textSize.Width + imageSize.Width > rect.Width) 
                { 
                    textSize.Width = rect.Width - imageSize.Width; 
                    textSize = gr.MeasureString(Text, Font, Convert.ToInt32(textSize.Width)); 
                } 
            } 
 
            if (Image != null) 
            { 
                float xRect = 0; 
                float yRect = 0; 
 
                switch (TextImageRelation) 
                { 
                    case TextImageRelation.ImageAboveText: 
                        // Half the spare height goes above the icon and below the text, clamped at
                        // zero when the content is taller than the button. For example, with
                        // height 60, an icon of 16 and text of 14 this gives 15, so the icon area
                        // spans Top to Top+31 and the text area starts one pixel below it.
                        yRect = (rect.Height - imageSize.Height - textSize.Height) / 2; 
                        if (yRect < 0) yRect = 0; 
                        rectImageF = RectangleF.FromLTRB(rect.Left, rect.Top, 
                            rect.Right, rect.Top + imageSize.Height + yRect); 
 
                        rectTextF = RectangleF.FromLTRB(rect.Left, rectImageF.Bottom + 1, 
                            rect.Right, rect.Bottom - yRect); 
                        break; 
                    case TextImageRelation.TextAboveImage: 
                        // Mirror of the case above: the icon area is anchored to the bottom and
                        // the text area ends one pixel above it.
                        yRect = (rect.Height - imageSize.Height - textSize.Height) / 2; 
                        if (yRect < 0) yRect = 0; 
 
                        rectImageF = RectangleF.FromLTRB(rect.Left, rect.Bottom - imageSize.Height - yRect, 
                            rect.Right, rect.Bottom); 
 
                        rectTextF = RectangleF.FromLTRB(rect.Left, rect.Top, 
                            rect.Right, rectImageF.Top - 1); 
 
                        break; 
                    case TextImageRelation.ImageBeforeText: 
                        // The same centring, done horizontally. For example, with width 100, an
                        // icon of 16 and text of 50 this gives 17, so the icon area spans Left to
                        // Left+33 and the text area runs from Left+34 to Right.
                        xRect = (rect.Width - imageSize.Width - textSize.Width) / 2; 
                        if (xRect < 0) xRect = 0; 
 
                        rectImageF = RectangleF.FromLTRB(rect.Left, rect.Top, 
                            rect.Left + imageSize.Width + xRect, rect.Bottom); 
 
                        rectTextF = RectangleF.FromLTRB(rectImageF.Right + 1, rect.Top, 
                            rect.Right, rect.Bottom); 
 
                        break; 
                    case TextImageRelation.TextBeforeImage: 
                        // Mirror of the case above: the icon area is anchored to the right and the
                        // text takes everything to its left, less one pixel.
                        xRect = (rect.Width - imageSize.Width - textSize.Width) / 2; 
                        if (xRect < 0) xRect = 0; 
 
                        rectImageF = RectangleF.FromLTRB(rect.Right - imageSize.Width - xRect, rect.Top, 
                            rect.Right, rect.Bottom); 
 
                        rectTextF = RectangleF.FromLTRB(rect.Left, rect.Top, 
                            rectImageF.Left - 1, rect.Bottom); 
                        break; 
                    case TextImageRelation.Overlay: 
                        // текст и иконка занимают всё доступное пространство 
                        rectImageF = rect; 
                        rectTextF = rect; 
                        break; 
                } 
 
                // Rectangle.Round turns the float layout back into whole pixels for the callers.
                imageArea = Rectangle.Round(rectImageF); 
                textArea = Rectangle.Round(rectTextF); 
            } 
            else 
            { 
                // нет иконки, текст занимает всё доступное пространство 
                imageArea = Rectangle.Empty; 
                textArea = rect; 
            } 
        } 
 
        /// <summary> 
        /// Вычисляет стиль строки 
        /// </summary> 
        /// <returns>объект StringFormat</returns> 
        protected StringFormat GetStringFormat() 
        { 
            // Maps TextAlign's nine positions onto StringFormat. LineAlignment is the vertical
            // part (Near is top, Far is bottom) and Alignment the horizontal part; any other value
            // falls back to centred both ways.
            StringFormat stringFormat = new StringFormat(); 
 
            switch (TextAlign) 
            { 
                case ContentAlignment.BottomCenter: 
                    stringFormat.LineAlignment = StringAlignment.Far; 
                    stringFormat.Alignment = StringAlignment.Center; 
                    break; 
                case ContentAlignment.BottomLeft: 
                    stringFormat.LineAlignment = StringAlignment.Far; 
                    stringFormat.Alignment = StringAlignment.Near; 
                    break; 
                case ContentAlignment.BottomRight: 
                    stringFormat.LineAlignment = StringAlignment.Far; 
                    stringFormat.Alignment = StringAlignment.Far; 
                    break; 
                case ContentAlignment.MiddleCenter: 
                    stringFormat.LineAlignment = StringAlignment.Center; 
                    stringFormat.Alignment = StringAlignment.Center; 
                    break; 
                case ContentAlignment.MiddleLeft: 
                    stringFormat.LineAlignment = StringAlignment.Center; 
                    stringFormat.Alignment = StringAlignment.Near; 
                    break; 
                case ContentAlignment.MiddleRight: 
                    stringFormat.LineAlignment = StringAlignment.Center; 
                    stringFormat.Alignment = StringAlignment.Far; 
                    break; 
                case ContentAlignment.TopCenter: 
                    stringFormat.LineAlignment = StringAlignment.Near; 
                    stringFormat.Alignment = StringAlignment.Center; 
                    break; 
                case ContentAlignment.TopLeft: 
                    stringFormat.LineAlignment = StringAlignment.Near; 
                    stringFormat.Alignment = StringAlignment.Near; 
                    break; 
                case ContentAlignment.TopRight: 
                    stringFormat.LineAlignment = StringAlignment.Near; 
                    stringFormat.Alignment = StringAlignment.Far; 
                    break; 
                default: 
                    stringFormat.LineAlignment = StringAlignment.Center; 
                    stringFormat.Alignment = StringAlignment.Center; 
                    break; 
            } 
 
            // A new StringFormat is returned on each call; DrawText uses it to place the text
            // inside its layout rectangle.
            return stringFormat; 
        } 
 
        /// <summary> 
        /// Вычисляет стиль текста 
        /// </summary> 
        /// <returns>объект TextFormatFlags</returns> 
        protected TextFormatFlags GetTextFormatFlags() 
        { 
            // TextFormatFlags.Default is zero, which already means top and left, so TopLeft adds
            // nothing and the other cases add only the flags that move the text away from top or
            // left.
            TextFormatFlags retval = TextFormatFlags.Default; 
 
            switch (TextAlign) 
            { 
                case ContentAlignment.BottomCenter: 
                    retval |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter; 
                    break; 
                case ContentAlignment.BottomLeft: 
                    retval |= TextFormatFlags.Bottom; 
                    break; 
                case ContentAlignment.BottomRight: 
                    retval |= TextFormatFlags.Bottom | TextFormatFlags.Right; 
                    break; 
                case ContentAlignment.MiddleCenter: 
                    retval |= TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter; 
                    break; 
                case ContentAlignment.MiddleLeft: 
                    retval |= TextFormatFlags.VerticalCenter; 
                    break; 
                case ContentAlignment.MiddleRight: 
                    retval |= TextFormatFlags.VerticalCenter | TextFormatFlags.Right; 
                    break; 
                case ContentAlignment.TopCenter: 
                    retval |= TextFormatFlags.HorizontalCenter; 
                    break; 
 
                case ContentAlignment.TopLeft: 
                    break; 
                case ContentAlignment.TopRight: 
                    retval |= TextFormatFlags.Right; 
                    break; 
                default: 
                    retval |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter; 
                    break; 
            } 
 
            return retval; 
        } 
 
        /// <summary> 
        /// Выичсляет положение таблички надписи 
        /// </summary> 
        /// <param name="rect">Область для отрисовки</param> 
        /// <param name="gr">Текущая графическая плоскость</param> 
        /// <returns>Возвращает прямоугольник положения иконки</returns> 
        protected virtual Rectangle GetImageRect(Rectangle rect, Graphics gr) 
        { 
            // Stays empty when there is no icon; DrawImage calls this only when an icon is set.
            Rectangle imageRect = Rectangle.Empty; 
 
            if (Image != null) 
            { 
                Rectangle textRectangle; 
                Rectangle imageRectangle; 
 
                // Only the icon area is used here; the text area is discarded and DrawText
                // computes it again.
                GetTextImageArea(rect, gr, out textRectangle, out imageRectangle); 
 
                int width = Image.Width; 
                int height = Image.Height; 
                float x; 
                float y; 
 
                switch (ImageAlign) 
                { 
                    case ContentAlignment.BottomCenter: 
                        // Centring uses integer division, so odd sizes round down. For example, a
                        // 33-pixel-wide area at Left 0 with a 16-pixel icon gives x = 0 + 16 - 8 =
                        // 8.
                        x = imageRectangle.Left + imageRectangle.Width / 2 - width / 2; 
                        y = imageRectangle.Bottom - height; 
                        break; 
                    case ContentAlignment.BottomLeft: 
                        x = imageRectangle.Left; 
                        y = imageRectangle.Bottom - height; 
                        break; 
                    case ContentAlignment.BottomRight: 
                        x = imageRectangle.Right - width; 
                        y = imageRectangle.Bottom - height; 
                        break; 
                    case ContentAlignment.MiddleCenter: 
                        x = imageRectangle.Left + imageRectangle.Width / 2 - width / 2; 
                        y = imageRectangle.Top + imageRectangle.Height / 2 - height / 2; 
                        break; 
                    case ContentAlignment.MiddleLeft: 
                        x = imageRectangle.Left; 
                        y = imageRectangle.Top + imageRectangle.Height / 2 - height / 2; 
                        break; 
                    case ContentAlignment.MiddleRight: 
                        x = imageRectangle.Right - width; 
                        y = imageRectangle.Top + imageRectangle.Height / 2 - height / 2; 
                        break; 
                    case ContentAlignment.TopCenter: 
                        x = imageRectangle.Left + imageRectangle.Width / 2 - width / 2; 
                        y = imageRectangle.Top; 
                        break; 
                    case ContentAlignment.TopLeft: 
                        x = imageRectangle.Left; 
                        y = imageRectangle.Top; 
                        break; 
                    case ContentAlignment.TopRight: 
                        x = imageRectangle.Right - width; 
                        y = imageRectangle.Top; 
                        break; 
                    default: 
                        x = imageRectangle.Left + imageRectangle.Width / 2 - width / 2; 
                        y = imageRectangle.Top + imageRectangle.Height / 2 - height / 2; 
                        break; 
                } 
 
                // The icon keeps its own size and only its top-left corner depends on the
                // alignment, so it can extend past the area when the icon is larger than the area.
                imageRect = Rectangle.Round(new RectangleF(x, y, width, height)); 
            } 
 
            return imageRect; 
        } 
 
        /// <summary> 
        /// Нарисовывает текст 
        /// </summary> 
        /// <param name="rect">прямоугольник кнопки</param> 
        /// <param name="gr">область для отрисовки</param> 
        /// <param name="state">состояние кнопки</param> 
        protected virtual void DrawText(Rectangle rect, Graphics gr, MyButtonStates state) 
        { 
            Rectangle textRect, imageRect; 
            // The image area is ignored here; the text area is the whole button for Overlay or
            // when there is no icon.
            GetTextImageArea(rect, gr, out textRect, out imageRect); 
 
            Font textFont = null; 
            Brush textBrush = mTextBrush; 
 
            // Hover is shown by underlining; a new Font is derived from the control's Font on each
            // paint.
            if ((State & MyButtonStates.Hot) == MyButtonStates.Hot) 
            { 
                textFont = new Font(Font, FontStyle.Underline); 
            } 
            else 
            { 
                textFont = new Font(Font, FontStyle.Regular); 
            } 
 
            // When the button is disabled, the system gray brush replaces mTextBrush.
            if ((State & MyButtonStates.Disabled) == MyButtonStates.Disabled) 
            { 
                textBrush = SystemBrushes.GrayText; 
            } 
 
            Rectangle rectDest = textRect; 
            StringFormat textFormatFlags = GetStringFormat(); 
 
            // An empty or null Text draws nothing, although the layout above is still computed.
            if (!String.IsNullOrEmpty(Text)) 
            { 
                gr.DrawString(Text, textFont, textBrush, rectDest, textFormatFlags); 
            } 
        } 
 
        /// <summary> 
        /// Вычисляет минимальный размер прямоугольника кнопки 
        /// </summary> 
        /// <param name="gr">Текущая графическая плоскость</param> 
        /// <returns>Возвращает минимальные размеры кнопки</returns> 
        protected virtual SizeF GetClearSize(Graphics gr) 
        { 
            // Minimum content size before padding. Text gets two extra pixels of width and four of
            // height; for Overlay the larger of icon and text wins on each axis, stacked layouts
            // add the heights, and side-by-side layouts add the widths. For example, an icon of
            // 16x16 and text of 40x13 become text 42x17, so ImageBeforeText gives 58x17 and
            // ImageAboveText gives 42x33.
            SizeF imageSize = SizeF.Empty; 
            if (Image != null) 
            { 
                imageSize = Image.Size; 
            } 
 
            SizeF textSize = gr.MeasureString(Text, Font); 
            textSize.Width += 2; 
            textSize.Height += 4; 
 
            SizeF returnSize = SizeF.Empty; 
            returnSize.Width = Math.Max(imageSize.Width, textSize.Width); 
            returnSize.Height = Math.Max(imageSize.Height, textSize.Height); 
 
            switch (TextImageRelation) 
            { 
                case TextImageRelation.ImageAboveText: 
                case TextImageRelation.TextAboveImage: 
                    returnSize.Height = textSize.Height + imageSize.Height; 
                    break; 
                case TextImageRelation.TextBeforeImage: 
                case TextImageRelation.ImageBeforeText: 
                    returnSize.Width = textSize.Width + imageSize.Width; 
                    break; 
                case TextImageRelation.Overlay: 
                    break; 
            } 
 
            return returnSize; 
        } 
        #endregion 
 
        #region Обработка событий 
 
        /// <summary> 
        /// Проверяет, есть ли на кнопке курсор 
        /// </summary> 
        protected bool MouseOver 
        { 
            get 
            { 
                // RectangleToScreen needs a live window handle, so a disposed button reports
                // false.
                if (!IsDisposed) 
                { 
                    // Both sides are in screen coordinates, since the client rectangle is
                    // converted and Control.MousePosition is already in screen space. That lets
                    // State ask during paint or focus events, not only during mouse events.
                    return RectangleToScreen(ClientRectangle).Contains(Control.MousePosition); 
                } 
 
                return false; 
            } 
        } 
        #endregion 
 
        /// <summary> 
        /// Обработка входа курсора на кнопку 
        /// </summary> 
        /// <param name="e"></param> 
        protected override void OnMouseEnter(EventArgs e) 
        { 
            // Repaints at once for the hot border and underline, then starts fading up.
            base.OnMouseEnter(e); 
            Invalidate(); 
            RunAnimation(true); 
        } 
 
        /// <summary> 
        /// Обработка ухода курсора с кнопки 
        /// </summary> 
        /// <param name="e">Аргументы уведомления</param> 
        protected override void OnMouseLeave(EventArgs e) 
        { 
            base.OnMouseLeave(e); 
 
            // A default button keeps its raised fade when the mouse leaves; other buttons fade
            // back down.
            if (!IsDefault) 
            { 
                RunAnimation(false); 
            } 
 
            Invalidate(); 
        } 
 
        /// <summary> 
        /// Обработк опускания кнопку 
        /// </summary> 
        /// <param name="mevent">Аргументы</param> 
        protected override void OnMouseDown(MouseEventArgs mevent) 
        { 
            // Only the left mouse button sets the pressed look, through the Pressed flag that
            // State derives from mMouseDown.
            if (mevent.Button == MouseButtons.Left) 
            { 
                mMouseDown = true; 
            } 
 
            base.OnMouseDown(mevent); 
            Invalidate(); 
        } 
 
        /// <summary> 
        /// Обработка подъема кнопки мыши 
        /// </summary> 
        /// <param name="mevent">Аргументы</param> 
        protected override void OnMouseUp(MouseEventArgs mevent) 
        { 
            if (mevent.Button == MouseButtons.Left) 
            { 
                mMouseDown = false; 
            } 
 
            base.OnMouseUp(mevent); 
            Invalidate(); 
        } 
 
        protected override void OnKeyDown(KeyEventArgs kevent) 
        { 
            // Holding Space shows the same pressed look as a left click; base Button still handles
            // the click itself.
            if (kevent.KeyCode == Keys.Space) 
            { 
                mMouseDown = true; 
                Invalidate(); 
            } 
 
            base.OnKeyDown(kevent); 
        } 
 
        protected override void OnKeyUp(KeyEventArgs kevent) 
        { 
            if (kevent.KeyCode == Keys.Space) 
            { 
                mMouseDown = false; 
                Invalidate(); 
            } 
 
            base.OnKeyUp(kevent); 
        } 
 
        protected override void OnLeave(EventArgs e) 
        { 
            base.OnLeave(e); 
            Invalidate(); 
            // Losing focus fades the button down only when the mouse is not over it, so hovering
            // keeps it raised.
            if (!MouseOver) 
            { 
                RunAnimation(false); 
            } 
        } 
 
        protected override void OnEnter(EventArgs e) 
        { 
            base.OnEnter(e); 
            Invalidate(); 
            // Gaining focus fades the button up, as hovering does.
            RunAnimation(true); 
        } 
        #endregion 
 
        #region Свойства 
 
 
        /// <summary> 
        /// Цвет фона кнопки 
        /// </summary> 
        public override Color BackColor 
        { 
            get 
            { 
                return base.BackColor; 
            } 
            set 
            { 
                // The brush does not exist yet when the constructor first sets BackColor, hence
                // the null check; after that the brush follows every change.
                base.BackColor = value; 
                if (mBrushBackground != null) 
                { 
                    mBrushBackground.Color = value; 
                } 
            } 
        } 
 
        /// <summary> 
        /// Цвет текста кнопки 
        /// </summary> 
        public override Color ForeColor 
        { 
            get 
            { 
                return base.ForeColor; 
            } 
            set 
            { 
                // Keeps mTextBrush in step with ForeColor; the null check covers a call made
                // before the constructor creates the brush.
                base.ForeColor = value; 
                if (mTextBrush != null) 
                { 
                    mTextBrush.Color = value; 
                } 
            } 
        } 
 
        /// <summary> 
        /// Текст кнопки 
        /// </summary> 
        public override string Text 
        { 
            get 
            { 
                return base.Text; 
            } 
            set 
            { 
                // Invalidates so the new caption is laid out, and measured for AutoSize, on the
                // next paint.
                base.Text = value; 
                Invalidate(); 
            } 
        } 
 
        /// <summary> 
        /// Устанавливает авторазмер кнопки в зависимости от 
        /// установленной иконки и текста 
        /// </summary> 
        public override bool AutoSize 
        { 
            get 
            { 
                return mAutoSize; 
            } 
            set 
            { 
                // Only stored in the field that SetSize reads during paint; base.AutoSize is left
                // unchanged, and the size follows on the next repaint.
                mAutoSize = value; 
            } 
        } 
 
        /// <summary> 
        /// Устанавливает режим авторазмера кнопки 
        /// </summary> 
        public AutoSizeMode AutoSizeMode 
        { 
            get 
            { 
                return mAutoSizeMode; 
            } 
            set 
            { 
                // Read by SetSize: GrowOnly only enlarges the button, while GrowAndShrink fits it
                // to the content exactly.
                mAutoSizeMode = value; 
            } 
        } 
 
        /// <summary> 
        /// Устанавливает выравнивание текста 
        /// </summary> 
        public override ContentAlignment TextAlign 
        { 
            get 
            { 
                return base.TextAlign; 
            } 
            set 
            { 
                // Invalidates so the text is placed with the new alignment at once.
                base.TextAlign = value; 
 
                Invalidate(); 
            } 
        } 
 
        #region Состояния кнопки 
 
        /// <summary> 
        /// Возвращает состояние кнопки 
        /// </summary> 
        protected MyButtonStates State 
        { 
            get 
            { 
                // The flags are built in order: Default is assigned, Pressed and Hot are OR-ed in,
                // Disabled then replaces everything, and a result of None becomes Normal. For
                // example, a default button under the mouse yields Default|Hot, while a disabled
                // button under the mouse yields only Disabled.
                MyButtonStates state = MyButtonStates.None; 
 
                if (IsDefault) 
                { 
                    state = MyButtonStates.Default; 
                } 
 
                if (mMouseDown) 
                { 
                    state |= MyButtonStates.Pressed; 
                } 
 
                // Hot comes from the live cursor position, not from enter or leave events.
                if (MouseOver) 
                { 
                    state |= MyButtonStates.Hot; 
                } 
 
                if (!Enabled) 
                { 
                    state = MyButtonStates.Disabled; 
                } 
 
                if (state == MyButtonStates.None) 
                { 
                    state = MyButtonStates.Normal; 
                } 
 
                return state; 
            } 
        } 
        #endregion 
 
        #region Анимация кнопки 
        /// <summary> 
        /// Обработчик анимации 
        /// </summary> 
        protected void RunAnimation(bool up) 
        { 
            // No thread is started in the designer.
            if (DesignMode) 
            { 
                return; 
            } 
 
            // The lock allows at most one animation thread: it is created here when none is
            // running, and the thread clears the field under the same lock when it exits.
            lock (mThreadLocker) 
            { 
                if (mAnimationThread == null) 
                { 
                    mAnimationThread = new Thread(new ThreadStart(AnimationFunction)); 
                    mAnimationThread.Start(); 
                } 
            } 
 
            // The direction is set outside the lock and then signalled. A running step loop reads
            // the new direction on its next step, and the AutoResetEvent stays set until the
            // thread next waits, so a signal sent while the thread is busy is not lost.
            mAnimationDirectionUp = up; 
            mThreadControl.Set(); 
        } 
 
        /// <summary> 
        /// Поток анимации 
        /// </summary> 
        protected void AnimationFunction() 
        { 
            // Each wait lasts at most 500 ms, so the idle check below runs regularly even without
            // signals.
            mAnimationCanRun = true; 
            DateTime vWaitStart = DateTime.Now; 
 
            while (mAnimationCanRun) 
            { 
                // A signal starts a run of steps; a timeout just falls through to the idle check.
                if (mThreadControl.WaitOne(500, false)) 
                { 
                    // Dispose clears the flag and sets the event, which wakes the thread here.
                    if (!mAnimationCanRun) 
                    { 
                        break; 
                    } 
 
                    // Each signal restarts the 20-second idle timer.
                    vWaitStart = DateTime.Now; 
 
                    // Moves the step by 0.1 about every 20 ms until it reaches the limit for the
                    // current direction; rising from the resting 0.4 to 0.9 takes about five
                    // steps, roughly a tenth of a second. The direction is read again on each
                    // step, so a reversal mid-fade turns the fade around.
                    while (mAnimationCanRun) 
                    { 
                        if (mAnimationDirectionUp) 
                        { 
                            if (mAnimationStep >= mAnimationLimitUp) 
                            { 
                                break; 
                            } 
                            mAnimationStep += 0.1; 
                        } 
                        else 
                        { 
                            if (mAnimationStep <= mAnimationLimitDown) 
                            { 
                                break; 
                            } 
                            mAnimationStep -= 0.1; 
                        } 
 
                        // A hidden or disposed button ends the run, and the step keeps whatever
                        // value it had reached.
                        if (IsDisposed || !Visible || !mAnimationCanRun) 
                        { 
                            break; 
                        } 
 
                        if (IsHandleCreated && !IsDisposed) 
                        { 
                            // Control methods must run on the UI thread, so the repaint goes
                            // through Invoke, which blocks this thread until the UI thread has run
                            // it. The whole button is invalidated, so the border fade is drawn
                            // too.
                            Invoke(new EventHandler((object sender1, EventArgs e1) 
                                => Invalidate())); 
                            
                        } 
                        // About 20 ms between frames.
                        Thread.Sleep(20); 
                    } 
                } 
                // After 20 seconds without a signal the thread ends, and the next RunAnimation
                // starts a fresh one.
                if (vWaitStart.AddSeconds(20) < DateTime.Now) 
                { 
                    break; 
                } 
            } 
            mAnimationCanRun = false; 
 
            lock (mThreadLocker) 
            { 
                // Cleared under the lock so RunAnimation knows no thread is running and starts a
                // new one; Dispose also finds null here and skips the abort.
                mAnimationThread = null; 
            } 
        } 
        #endregion 
 
        #region Обновление цвета кнопки 
        /// <summary> 
        /// Определяет цвет границы кнопки, когда она недоступна 
        /// </summary> 
        [Category("Appearance")] 
        public Color BorderDisabledColor 
        { 
            // Stored only; the new colour appears on the next repaint, with DrawBorders applying
            // the fade alpha on top, and the same holds for the other border colours below.
            get 
            { 
                return mBorderDisabledColor; 
            } 
            set 
            { 
                mBorderDisabledColor = value; 
            } 
        } 
 
        /// <summary> 
        /// Определяет цвет границы кнопки, когда она доступна 
        /// </summary> 
        [Category("Appearance")] 
        public Color BorderNormalColor 
        { 
            get 
            { 
                return mBorderNormalColor; 
            } 
            set 
            { 
                mBorderNormalColor = value; 
            } 
        } 
 
        /// <summary> 
        /// Определяет цвет границы кнопки, когда она доступна и является стандартной кнопкой 
        /// </summary> 
        [Category("Appearance")] 
        public Color BorderDefaultColor 
        { 
            get 
            { 
                return mBorderDefaultColor; 
            } 
            set 
            { 
                mBorderDefaultColor = value; 
            } 
        } 
 
        /// <summary> 
        /// Определяет цвет границы кнопки под курсором 
        /// </summary> 
        [Category("Appearance")] 
        public Color BorderHotColor 
        { 
            get 
            { 
                return mBorderHotColor; 
            } 
            set 
            { 
                mBorderHotColor = value; 
            } 
        } 
 
        /// <summary> 
        /// Определяет цвет границы кнопки, когда её нажали 
        /// </summary> 
        [Category("Appearance")] 
        public Color BorderPressedColor 
        { 
            get 
            { 
                return mBorderPressedColor; 
            } 
            set 
            { 
                mBorderPressedColor = value; 
            } 
        } 
        #endregion 
        #endregion 
 
        #region color matrix fields 
 
        /// <summary>
        /// Filled lazily by the colour-matrix properties above and shared by every instance.
        /// </summary>
        private static ColorMatrix mColorMatrixBW; 
        private static ColorMatrix mColorMatrixUnhover; 
        private static ColorMatrix mColorMatrixFullColor; 
        #endregion 
 
        #region Расчёт области 
 
        /// <summary> 
        /// Устанавливает размер кнопки 
        /// </summary> 
        public void SetSize(Graphics gr) 
        { 
            // Adds the control's Padding plus three pixels for the border and its inset to the
            // content size. For example, content of 58x17 with no padding needs 61x20; a 75x23
            // button stays as it is under GrowOnly but becomes 61x20 under GrowAndShrink.
            SizeF clearSize = GetClearSize(gr); 
            clearSize.Width += Padding.Horizontal + 3; 
            clearSize.Height += Padding.Vertical + 3; 
            SizeF controlSize = Size; 
            bool changed; 
            // Nothing happens when AutoSize is off, which is the default.
            if (mAutoSize) 
            { 
                if (mAutoSizeMode == AutoSizeMode.GrowOnly) 
                { 
                    changed = false; 
                    // GrowOnly raises each dimension only when the content needs more, and it
                    // assigns Size only after a change, so an ordinary repaint does not resize the
                    // button.
                    if (clearSize.Width > controlSize.Width) 
                    { 
                        controlSize.Width = clearSize.Width; 
                        changed = true; 
                    } 
                    if (clearSize.Height > controlSize.Height) 
                    { 
                        controlSize.Height = clearSize.Height; 
                        changed = true; 
                    } 
                    if (changed) 
                    { 
                        // Size.Ceiling rounds fractional measurements up, so rounding never clips
                        // the content.
                        Size = Size.Ceiling(controlSize); 
                    } 
                } 
                if (mAutoSizeMode == AutoSizeMode.GrowAndShrink) 
                { 
                    changed = false; 
                    // GrowAndShrink follows the content both ways: any difference larger than
                    // float.Epsilon replaces that dimension.
                    if (Math.Abs(clearSize.Width - controlSize.Width) > float.Epsilon) 
                    { 
                        controlSize.Width = clearSize.Width; 
                        changed = true; 
                    } 
                    if (Math.Abs(clearSize.Height - controlSize.Height) > float.Epsilon) 
                    { 
                        controlSize.Height = clearSize.Height; 
                        changed = true; 
                    } 
                    if (changed) 
                    { 
                        // Assigning Size during paint raises a resize; with ResizeRedraw set in
                        // the constructor, that queues one more paint.
                        Size = Size.Ceiling(controlSize); 
                    } 
                } 
            } 
        } 
        #endregion 
    } 
} 
