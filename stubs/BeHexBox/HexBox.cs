// Stand-in for Be.Windows.Forms (HexBox control and IByteProvider), the hex editor 022's EEPROM screen
// uses; no registry serves it. Only the members 022 calls: a control that shows the bytes of its
// provider as address / hex / text columns, scrolls, selects with the mouse or arrows and edits
// bytes by typing hex digits (written through IByteProvider.WriteByte).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Be.Windows.Forms
{
    public interface IByteProvider
    {
        byte ReadByte(long index);
        void WriteByte(long index, byte value);
        void InsertBytes(long index, byte[] bs);
        void DeleteBytes(long index, long length);
        long Length { get; }
        event EventHandler LengthChanged;
        bool HasChanges();
        void ApplyChanges();
        event EventHandler Changed;
        bool SupportsWriteByte();
        bool SupportsInsertBytes();
        bool SupportsDeleteBytes();
    }

    public class HexBox : Control
    {
        private IByteProvider mProvider;
        private readonly VScrollBar mScroll;
        private long mSelectionStart;
        private long mSelectionLength;
        private long mFirstLine;
        private bool mLowNibble;

        public HexBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            BytesPerLine = 16;
            ShadowSelectionColor = Color.FromArgb(100, 60, 188, 255);
            mScroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
            mScroll.Scroll += (s, e) => { mFirstLine = mScroll.Value; Invalidate(); };
            Controls.Add(mScroll);
        }

        public event EventHandler SelectionStartChanged;
        public event EventHandler SelectionLengthChanged;

        public int BytesPerLine { get; set; }
        /// <summary>
        /// This flag is ignored and BytesPerLine is always used. In Be.Windows.Forms, leaving it
        /// false makes the control fit the byte count to its width.
        /// </summary>
        public bool UseFixedBytesPerLine { get; set; }
        public bool LineInfoVisible { get; set; }
        public Color LineInfoForeColor { get; set; }
        public bool StringViewVisible { get; set; }
        public Color ShadowSelectionColor { get; set; }

        public bool VScrollBarVisible
        {
            get { return mScroll.Visible; }
            set { mScroll.Visible = value; }
        }

        public IByteProvider ByteProvider
        {
            get { return mProvider; }
            set
            {
                if (mProvider != null)
                    mProvider.Changed -= OnProviderChanged;
                mProvider = value;
                // Only Changed is subscribed, unlike the library, which also listens to
                // LengthChanged to resize its scroll range.
                if (mProvider != null)
                    mProvider.Changed += OnProviderChanged;
                mFirstLine = 0;
                UpdateScroll();
                Invalidate();
            }
        }

        public long SelectionStart
        {
            get { return mSelectionStart; }
            set
            {
                if (mSelectionStart == value) return;
                mSelectionStart = value;
                mLowNibble = false;
                ScrollToSelection();
                Invalidate();
                if (SelectionStartChanged != null) SelectionStartChanged(this, EventArgs.Empty);
            }
        }

        public long SelectionLength
        {
            get { return mSelectionLength; }
            set
            {
                if (mSelectionLength == value) return;
                mSelectionLength = value;
                Invalidate();
                if (SelectionLengthChanged != null) SelectionLengthChanged(this, EventArgs.Empty);
            }
        }

        private void OnProviderChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        private int LineHeight { get { return Font.Height + 1; } }
        private int CharWidth { get { return TextRenderer.MeasureText("0000000000", Font).Width / 10; } }
        private int VisibleLines { get { return Math.Max(1, ClientSize.Height / LineHeight); } }
        private long LineCount { get { return mProvider == null ? 0 : (mProvider.Length + BytesPerLine - 1) / BytesPerLine; } }
        private int HexLeft { get { return LineInfoVisible ? CharWidth * 10 : CharWidth; } }

        private void UpdateScroll()
        {
            long max = Math.Max(0, LineCount - 1);
            mScroll.Minimum = 0;
            mScroll.Maximum = (int)Math.Min(int.MaxValue, max + VisibleLines - 1);
            mScroll.LargeChange = VisibleLines;
            mScroll.Value = (int)Math.Min(mFirstLine, max);
        }

        private void ScrollToSelection()
        {
            long line = mSelectionStart / BytesPerLine;
            if (line < mFirstLine || line >= mFirstLine + VisibleLines)
            {
                mFirstLine = Math.Max(0, line - VisibleLines / 2);
                UpdateScroll();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScroll();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mProvider == null) return;
            Graphics g = e.Graphics;
            int cw = CharWidth, lh = LineHeight;
            Color dim = Enabled ? ForeColor : SystemColors.GrayText;
            Color info = LineInfoForeColor.IsEmpty ? SystemColors.GrayText : LineInfoForeColor;
            using (var shadow = new SolidBrush(ShadowSelectionColor))
            {
                for (int row = 0; row <= VisibleLines; row++)
                {
                    long line = mFirstLine + row;
                    if (line >= LineCount) break;
                    int y = row * lh;
                    long address = line * BytesPerLine;
                    if (LineInfoVisible)
                        TextRenderer.DrawText(g, address.ToString("X8"), Font, new Point(0, y), info);
                    var text = new char[BytesPerLine];
                    for (int i = 0; i < BytesPerLine; i++)
                    {
                        long index = address + i;
                        if (index >= mProvider.Length) { text[i] = ' '; continue; }
                        byte b = mProvider.ReadByte(index);
                        int x = HexLeft + i * cw * 3;
                        // The shadow colour always marks the selection here; the library uses its
                        // selection colours while focused.
                        if (index >= mSelectionStart && index < mSelectionStart + Math.Max(1, mSelectionLength))
                            g.FillRectangle(shadow, x, y, cw * 2, lh);
                        TextRenderer.DrawText(g, b.ToString("X2"), Font, new Point(x, y), dim);
                        text[i] = (b >= 0x20 && b < 0x7F) ? (char)b : '.';
                    }
                    if (StringViewVisible)
                        TextRenderer.DrawText(g, new string(text), Font, new Point(HexLeft + BytesPerLine * cw * 3 + cw, y), dim);
                }
            }
        }

        /// <summary>
        /// A click selects one byte; dragging or Shift does not extend the selection as in the
        /// library.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (mProvider == null) return;
            int column = (e.X - HexLeft) / (CharWidth * 3);
            if (column < 0 || column >= BytesPerLine) return;
            long index = (mFirstLine + e.Y / LineHeight) * BytesPerLine + column;
            if (index < mProvider.Length)
            {
                SelectionStart = index;
                SelectionLength = 1;
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            mFirstLine = Math.Max(0, Math.Min(LineCount - 1, mFirstLine - Math.Sign(e.Delta) * 3));
            UpdateScroll();
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (mProvider == null) return;
            long step = 0;
            switch (e.KeyCode)
            {
                case Keys.Left: step = -1; break;
                case Keys.Right: step = 1; break;
                case Keys.Up: step = -BytesPerLine; break;
                case Keys.Down: step = BytesPerLine; break;
                case Keys.PageUp: step = -BytesPerLine * VisibleLines; break;
                case Keys.PageDown: step = BytesPerLine * VisibleLines; break;
            }
            if (step != 0)
            {
                SelectionStart = Math.Max(0, Math.Min(mProvider.Length - 1, mSelectionStart + step));
                SelectionLength = 1;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only hex digits overwrite bytes; the text column cannot be typed into, unlike the
        /// library.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (mProvider == null || !Enabled || !mProvider.SupportsWriteByte()) return;
            int digit = Uri.IsHexDigit(e.KeyChar) ? Convert.ToInt32(e.KeyChar.ToString(), 16) : -1;
            if (digit < 0 || mSelectionStart >= mProvider.Length) return;
            byte b = mProvider.ReadByte(mSelectionStart);
            if (mLowNibble)
            {
                mProvider.WriteByte(mSelectionStart, (byte)((b & 0xF0) | digit));
                if (mSelectionStart + 1 < mProvider.Length)
                    SelectionStart = mSelectionStart + 1;
                mLowNibble = false;
            }
            else
            {
                mProvider.WriteByte(mSelectionStart, (byte)((b & 0x0F) | (digit << 4)));
                mLowNibble = true;
            }
            Invalidate();
            e.Handled = true;
        }
    }
}
