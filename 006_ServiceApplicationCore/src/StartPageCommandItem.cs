/*
 * A start-page tile button that draws an icon beside a bold title and a smaller gray description.
 * It also stores a command string, an optional group and an argument array as plain data. Built on
 * StyledButton, it overrides OnPaint to layer background, border, image and text, and reads the
 * base's state flags to underline the title when Hot and to shift content by a pixel when Pressed.
 * GetTextImageArea splits the client rectangle between image and text according to
 * TextImageRelation, and DrawText lays out title and description inside the text part. Changing
 * Description or DescriptionFont triggers a repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ServiceApplication.Core
{
    public class StartPageCommandItem : StyledButton, ICommand
    {
        // Fields
        private string mCommand;
        /// <summary>
        /// Holds null after the parameterless constructor; the params constructors store an empty
        /// array when no arguments follow the named ones.
        /// </summary>
        private object[] mData;
        private string mDescription;
        /// <summary>
        /// Starts as the Font object the control has at construction, so a later change of Font
        /// does not reach the description unless DescriptionFont is also set.
        /// </summary>
        private Font mDescriptionFont;
        /// <summary>
        /// Stays an empty string unless the group constructor supplies one, because there is no
        /// setter.
        /// </summary>
        private string mGroup;

        // Methods
        public StartPageCommandItem()
        {
            this.mDescriptionFont = this.Font;
            base.Width = 270;
            base.Height = 0x4a;
            this.mDescription = "Description";
            this.mGroup = string.Empty;
            // The border pen and the per-state border colours are declared in StyledButton; here
            // they get light grays and round line joins.
            this.mPenBorder = new Pen(SystemColors.ControlDark, 1f);
            this.mPenBorder.LineJoin = LineJoin.Round;
            this.mBorderDisabledColor = Color.FromArgb(50, 50, 50);
            this.mBorderDefaultColor = Color.FromArgb(200, 200, 200);
            this.mBorderNormalColor = Color.FromArgb(0xf6, 0xf6, 0xf6);
            this.mBorderHotColor = Color.FromArgb(0xc6, 0xc6, 0xc6);
            this.mBorderPressedColor = Color.FromArgb(0xa4, 0xa4, 0xa4);
        }

        /// <summary>
        /// this() runs first, so the defaults above are in place before image, title, description,
        /// command and data are overwritten; the group stays empty.
        /// </summary>
        public StartPageCommandItem(Image icon, string title, string description, string command, params object[] data)
            : this()
        {
            base.Image = icon;
            base.Text = title;
            this.mDescription = description;
            this.mCommand = command;
            this.mData = data;
        }

        /// <summary>
        /// Same as the previous constructor but also sets the group, which is stored exactly as
        /// passed.
        /// </summary>
        public StartPageCommandItem(Image icon, string title, string description, string command, string group, params object[] data)
            : this()
        {
            base.Image = icon;
            base.Text = title;
            this.mDescription = description;
            this.mCommand = command;
            this.mGroup = group;
            this.mData = data;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void DrawImage(Rectangle rect, Graphics gr, MyButtonStates state)
        {
            if (base.Image != null)
            {
                // Matrix33 is the alpha scale of a GDI+ colour matrix, so the image's opacity
                // follows mAnimationStep: for example, 0.5 draws it half transparent and 1 draws
                // it fully opaque.
                ColorMatrix colorMatrixUnhover = StyledButton.ColorMatrixUnhover;
                colorMatrixUnhover = StyledButton.ColorMatrixFullColor;
                colorMatrixUnhover.Matrix33 = Convert.ToSingle(this.mAnimationStep);
                Rectangle rectangle = rect;
                // The rectangle is inset here and GetImageRect insets it by 2 again, so the image
                // sits 4 pixels from the edge; when pressed, both methods offset by 1, which moves
                // it 2 pixels down and right.
                rectangle.Inflate(-2, -2);
                rectangle = this.GetImageRect(rectangle, gr);
                if ((state & MyButtonStates.Pressed) == MyButtonStates.Pressed)
                {
                    rectangle.Offset(1, 1);
                }
                ImageAttributes imageAttr = new ImageAttributes();
                imageAttr.SetColorMatrix(colorMatrixUnhover, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                Rectangle rectangle2 = rectangle;
                // The final image rectangle is recorded in mAnimationRect before drawing.
                this.mAnimationRect = rectangle2;
                // The image is drawn at its native pixel size, because GetImageRect returns a
                // rectangle of the image's own width and height.
                gr.DrawImage(this.Image, rectangle2, 0f, 0f, (float)this.Image.Width, (float)this.Image.Height, GraphicsUnit.Pixel, imageAttr);
            }
        }

        protected override void DrawText(Rectangle rect, Graphics gr, MyButtonStates state)
        {
            Rectangle layoutRectangle = rect;
            layoutRectangle.Inflate(-2, -2);
            // Text is laid out 5 pixels in from each side of the text area that GetTextImageArea
            // computes.
            int num = 5;
            Rectangle textArea;
            Rectangle imageArea;
            this.GetTextImageArea(rect, gr, out textArea, out imageArea);
            layoutRectangle = textArea;
            layoutRectangle.Inflate(-num, -num);
            if ((state & MyButtonStates.Pressed) == MyButtonStates.Pressed)
            {
                textArea.Offset(1, 1);
                layoutRectangle.Offset(1, 1);
            }
            Font font = null;
            // In the Hot state the bold title is also underlined; a new Font is built on every
            // paint.
            if ((base.State & MyButtonStates.Hot) == MyButtonStates.Hot)
            {
                font = new Font(this.Font, FontStyle.Bold | FontStyle.Underline);
            }
            else
            {
                font = new Font(this.Font, FontStyle.Bold);
            }
            Rectangle area = textArea;
            StringFormat stringFormat = this.GetStringFormat();
            // Both sizes are measured against the text area's size, so wrapped lines count toward
            // the height.
            SizeF titleSize = gr.MeasureString(base.Text, font, (SizeF)textArea.Size);
            SizeF descriptionSize = gr.MeasureString(this.mDescription, this.mDescriptionFont, (SizeF)textArea.Size);
            // This is half the vertical space left after the title and description. For example, a
            // 60-pixel area with a 20-pixel title and a 16-pixel description gives 12.
            float raznica = (area.Height - titleSize.Height - descriptionSize.Height) / 2f;
            if (raznica > 0f)
            {
                // With the example's 12, Top alignment moves the bottom up by 24, Middle trims 12
                // from top and bottom, and Bottom moves the top down by 24.
                switch (TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        area = Rectangle.Round(RectangleF.FromLTRB(area.Left, area.Top, area.Right, area.Bottom - raznica * 2f));
                        break;
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        area = Rectangle.Round(RectangleF.FromLTRB(area.Left, area.Top + raznica, area.Right, area.Bottom - raznica));
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        area = Rectangle.Round(RectangleF.FromLTRB(area.Left, area.Top + raznica * 2f, area.Right, area.Bottom));
                        break;
                }
            }
            area = layoutRectangle;
            if (!string.IsNullOrEmpty(base.Text))
            {
                // The title slot is exactly the rounded measured title height, so the description
                // starts right below it.
                area.Height = Convert.ToInt32(Math.Round((double)titleSize.Height));
                Brush brush = this.Enabled ? Brushes.Navy : Brushes.Gray;
                gr.DrawString(base.Text, font, brush, area, stringFormat);
            }
            else
            {
                // With no title the slot has zero height, so the description starts at the top of
                // the layout rectangle.
                area.Height = 0;
            }
            if (!string.IsNullOrEmpty(this.mDescription))
            {
                area.Y = area.Bottom;
                // The description takes whatever height remains down to the bottom of the layout
                // rectangle.
                area.Height = layoutRectangle.Bottom - area.Top;
                gr.DrawString(this.mDescription, this.mDescriptionFont, Brushes.DarkGray, area, stringFormat);
            }
        }

        protected override void GetTextImageArea(Rectangle rect, Graphics gr, out Rectangle textArea, out Rectangle imageArea)
        {
            // These starting values come from mGoldenProp; when there is an image they are
            // replaced by the image's size.
            float textWidth = (float)rect.Width / (this.mGoldenProp + 1f);
            float textHeight = (float)rect.Height / (this.mGoldenProp + 1f);
            RectangleF _imageArea = rect;
            RectangleF _textArea = rect;
            if (base.Image != null)
            {
                // With an image, the image band is the image width plus a 10-pixel gap for
                // side-by-side layouts, or the image height for stacked layouts.
                textWidth = this.Image.Width + 10;
                textHeight = this.Image.Height;
            }
            switch (base.TextImageRelation)
            {
                case TextImageRelation.ImageAboveText:
                    _imageArea = RectangleF.FromLTRB((float)rect.Left, (float)rect.Top, (float)rect.Right, (float)rect.Top + textHeight);
                    _textArea = RectangleF.FromLTRB((float)rect.Left, (float)rect.Top + textHeight, (float)rect.Right, (float)rect.Bottom);
                    break;
                // Example: a 270-wide rect and a 48-pixel-wide image give an image area from x 0
                // to 58 and a text area from 58 to 270.
                case TextImageRelation.ImageBeforeText:
                    _imageArea = RectangleF.FromLTRB((float)rect.Left, (float)rect.Top, (float)rect.Left + textWidth, (float)rect.Bottom);
                    _textArea = RectangleF.FromLTRB((float)rect.Left + textWidth, (float)rect.Top, (float)rect.Right, (float)rect.Bottom);
                    break;
                // Overlay, like any relation not listed, gives both image and text the whole
                // rectangle.
                case TextImageRelation.Overlay:
                    _imageArea = rect;
                    _textArea = rect;
                    break;
                case TextImageRelation.TextAboveImage:
                    _imageArea = RectangleF.FromLTRB((float)rect.Left, (float)rect.Bottom - textHeight, (float)rect.Right, (float)rect.Bottom);
                    _textArea = RectangleF.FromLTRB((float)rect.Left, (float)rect.Top, (float)rect.Right, (float)rect.Bottom - textHeight);
                    break;
                case TextImageRelation.TextBeforeImage:
                    _imageArea = RectangleF.FromLTRB((float)rect.Right - textWidth, (float)rect.Top, (float)rect.Right, (float)rect.Bottom);
                    _textArea = RectangleF.FromLTRB((float)rect.Left, (float)rect.Top, (float)rect.Right - textWidth, (float)rect.Bottom);
                    break;
                default:
                    _imageArea = rect;
                    _textArea = rect;
                    break;
            }
            imageArea = Rectangle.Round(_imageArea);
            textArea = Rectangle.Round(_textArea);
            // Without an image the text gets the whole rectangle and the image area is empty,
            // whatever TextImageRelation says.
            if (base.Image == null)
            {
                imageArea = Rectangle.Empty;
                textArea = rect;
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Layout is computed from the whole client rectangle, not from pevent.ClipRectangle,
            // so positions do not depend on which region is being repainted.
            Rectangle clipRectangle = base.ClientRectangle;
            Graphics graphics = pevent.Graphics;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // Order matters: each layer paints over the previous one, so the text ends on top of
            // the image, border and background.
            this.DrawBackground(clipRectangle, graphics, base.State);
            this.DrawBorders(clipRectangle, graphics, base.State);
            this.DrawImage(clipRectangle, graphics, base.State);
            this.DrawText(clipRectangle, graphics, base.State);
        }

        /// <summary>
        /// Builds an octagon outline with 2-pixel chamfered corners, going clockwise from the top
        /// edge; the first point is repeated at the end to close the shape, giving nine points.
        /// </summary>
        private PointF[] GetPolygon(Rectangle rect)
        {
            var t = new List<PointF>();
            t.Add(new PointF(rect.X + 2, rect.Y));
            t.Add(new PointF(rect.X + rect.Width - 2, rect.Y));
            t.Add(new PointF(rect.X + rect.Width, rect.Y + 2));
            t.Add(new PointF(rect.X + rect.Width, rect.Y + rect.Height - 2));
            t.Add(new PointF(rect.X + rect.Width - 2, rect.Y + rect.Height));
            t.Add(new PointF(rect.X + 2, rect.Y + rect.Height));
            t.Add(new PointF(rect.X, rect.Y + rect.Height - 2));
            t.Add(new PointF(rect.X, rect.Y + 2));
            t.Add(new PointF(rect.X + 2, rect.Y));
            return t.ToArray();
        }

        /// <summary>
        /// Returns Rectangle.Empty without an image. Otherwise it returns a rectangle of the
        /// image's native size, anchored at the top-left of the given rectangle after a 2-pixel
        /// inset.
        /// </summary>
        protected override Rectangle GetImageRect(Rectangle rect, Graphics gr)
        {
            Rectangle empty = Rectangle.Empty;
            if (base.Image != null)
            {
                Rectangle clientArea = rect;
                clientArea.Inflate(-2, -2);
                // This reads the control's current State, while DrawImage checks the state it was
                // passed.
                if ((base.State & MyButtonStates.Pressed) == MyButtonStates.Pressed)
                {
                    clientArea.Offset(1, 1);
                }
                int x = (clientArea.Width - this.Image.Width) / 2;
                int y = (clientArea.Height - this.Image.Height) / 2;
                empty = new Rectangle(clientArea.Left, clientArea.Top, this.Image.Width, this.Image.Height);
            }
            return empty;
        }

        // Properties
        public object[] Data
        {
            // Plain storage: setting Data or Command does not repaint, since neither is drawn.
            get
            {
                return this.mData;
            }
            set
            {
                this.mData = value;
            }
        }

        public string Command
        {
            get
            {
                return this.mCommand;
            }
            set
            {
                this.mCommand = value;
            }
        }

        public string Description
        {
            get
            {
                return this.mDescription;
            }
            set
            {
                this.mDescription = value;
                // Invalidate schedules a repaint so the new description appears on the next paint.
                this.Invalidate();
            }
        }

        public Font DescriptionFont
        {
            get
            {
                return this.mDescriptionFont;
            }
            set
            {
                // The font is stored as given and used directly by DrawText for both measuring and
                // drawing; setting it repaints the control.
                this.mDescriptionFont = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Read-only: the group can only come from the constructor that takes one.
        /// </summary>
        public string Group
        {
            get
            {
                return this.mGroup;
            }
        }
    }
}
