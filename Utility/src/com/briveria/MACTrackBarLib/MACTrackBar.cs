/*
 * Paints and drives a custom track bar. Value stays clamped between Minimum and Maximum, and
 * setting either bound pushes the other along and re-clamps Value. TrackRange fixes the pixel span
 * the thumb centre may cover, and ValueToPixel and PixelToValue convert between values and that
 * span, so painting and mouse handling share one geometry. A left press captures the mouse, and
 * every move until release feeds the pointer through MoveByUser into Value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace com.briveria.MACTrackBarLib
{
    public delegate void ValueChangedHandler(object sender, decimal value);

    /// <summary>
    /// A track bar that paints its line, the part already played (DuringColor) and the thumb,
    /// horizontally or vertically (minimum at the bottom). The user moves it by dragging or
    /// clicking; only that raises Scroll, while every change of Value raises ValueChanged.
    /// </summary>
    public class MACTrackBar : Control
    {
        #region declared variables

        private int _minimum = 0;
        private int _maximum = 10;
        private int _value = 0;
        private int _indentHeight = 6;
        private int _indentWidth = 6;
        private int _tickHeight = 2;
        private int _trackLineHeight = 3;
        private Color _borderColor = SystemColors.ActiveBorder;
        private Color _duringColor = Color.FromArgb(89, 73, 63);
        private Color _tickColor = Color.FromArgb(148, 146, 148);
        private Color _trackerColor = Color.FromArgb(24, 130, 198);
        private Color _trackLineColor = Color.White;
        private Size _trackerSize = new Size(16, 16);
        private TickStyle _tickStyle = TickStyle.None;
        private TickStyle _textTickStyle = TickStyle.None;
        private Orientation _orientation = Orientation.Horizontal;
        /// <summary>
        /// True from a left-button press on an enabled bar until the button is released; only then
        /// do mouse moves change Value.
        /// </summary>
        private bool dragging;

        #endregion

        public event EventHandler Scroll;
        public event ValueChangedHandler ValueChanged;

        public MACTrackBar()
        {
            // All painting happens in OnPaint through a double buffer, a transparent back colour
            // is allowed, and ResizeRedraw repaints on every resize because all geometry depends
            // on Width and Height.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Size = new Size(200, 30);
        }

        #region Publish Variables

        public int Minimum
        {
            get { return _minimum; }
            set
            {
                // The bound is stored first so Maximum can be raised to match; re-assigning Value
                // then clamps it against the final pair, raising ValueChanged only if it moved,
                // e.g. Value 3 becomes 5 when Minimum is set to 5.
                _minimum = value;
                if (_maximum < _minimum)
                    _maximum = _minimum;
                Value = _value;
                Invalidate();
            }
        }

        public int Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                if (_minimum > _maximum)
                    _minimum = _maximum;
                // With Value 8, setting Maximum to 5 drops Value to 5 and raises ValueChanged; a
                // Maximum below Minimum first drags Minimum down with it.
                Value = _value;
                Invalidate();
            }
        }

        /// <summary>
        /// Kept within Minimum..Maximum, so any value is taken (with Maximum 0 every value becomes
        /// 0). A change raises ValueChanged, never Scroll.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                // Out-of-range input is clamped rather than rejected: with Minimum 0 and Maximum
                // 100, 150 becomes 100 and -3 becomes 0.
                int v = Math.Max(_minimum, Math.Min(_maximum, value));
                // An unchanged value returns here, so neither a repaint nor ValueChanged follows;
                // dragging across one value raises it once.
                if (v == _value)
                    return;
                _value = v;
                Invalidate();
                if (ValueChanged != null)
                    ValueChanged(this, _value);
            }
        }

        public int IndentHeight
        {
            get { return _indentHeight; }
            set { _indentHeight = value; Invalidate(); }
        }

        public int IndentWidth
        {
            get { return _indentWidth; }
            set { _indentWidth = value; Invalidate(); }
        }

        public int TickHeight
        {
            get { return _tickHeight; }
            set { _tickHeight = value; Invalidate(); }
        }

        public int TrackLineHeight
        {
            get { return _trackLineHeight; }
            set { _trackLineHeight = value; Invalidate(); }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; Invalidate(); }
        }

        public Color DuringColor
        {
            get { return _duringColor; }
            set { _duringColor = value; Invalidate(); }
        }

        public Color TickColor
        {
            get { return _tickColor; }
            set { _tickColor = value; Invalidate(); }
        }

        public Color TrackerColor
        {
            get { return _trackerColor; }
            set { _trackerColor = value; Invalidate(); }
        }

        public Color TrackLineColor
        {
            get { return _trackLineColor; }
            set { _trackLineColor = value; Invalidate(); }
        }

        public Size TrackerSize
        {
            get { return _trackerSize; }
            set { _trackerSize = value; Invalidate(); }
        }

        public TickStyle TickStyle
        {
            get { return _tickStyle; }
            set { _tickStyle = value; Invalidate(); }
        }

        public TickStyle TextTickStyle
        {
            get { return _textTickStyle; }
            set { _textTickStyle = value; Invalidate(); }
        }

        public Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; Invalidate(); }
        }

        #endregion

        #region geometry

        private bool Horizontal
        {
            get { return _orientation == Orientation.Horizontal; }
        }

        /// <summary>
        /// The first and last pixel the centre of the thumb can reach along the bar.
        /// </summary>
        private void TrackRange(out int start, out int end)
        {
            if (Horizontal)
            {
                // Half the thumb is kept inside the indent at each end so the whole thumb stays
                // within the control.
                start = _indentWidth + _trackerSize.Width / 2;
                // The far half is Width minus Width/2, so an odd thumb fits: 13 pixels split 6
                // before and 7 after the centre.
                end = Width - _indentWidth - (_trackerSize.Width - _trackerSize.Width / 2);
            }
            else
            {
                start = _indentHeight + _trackerSize.Height / 2;
                // For the volume pop-up (Height 90, no indent, 13-pixel thumb) this gives start 6
                // and end 90 - 0 - 7 = 83.
                end = Height - _indentHeight - (_trackerSize.Height - _trackerSize.Height / 2);
            }
            // A control too small for its thumb gets a zero-length span; the converters then map
            // every value to start and every pixel to Minimum.
            if (end < start)
                end = start;
        }

        /// <summary>
        /// The pixel along the bar of a value; vertically the minimum is at the bottom.
        /// </summary>
        private int ValueToPixel(int value)
        {
            int start, end;
            TrackRange(out start, out end);
            int range = _maximum - _minimum;
            // The product is done in long so a wide range times the span cannot overflow int, and
            // the range check avoids dividing by zero; volume 60 on the 0..100 bar above gives
            // 60*77/100 = 46, truncated.
            int offset = range == 0 ? 0 : (int)((long)(value - _minimum) * (end - start) / range);
            // Vertically the offset is counted up from the bottom, so 46 puts the thumb centre at
            // 83 - 46 = 37.
            return Horizontal ? start + offset : end - offset;
        }

        private int PixelToValue(Point pt)
        {
            int start, end;
            TrackRange(out start, out end);
            int pos = Horizontal ? pt.X - start : end - pt.Y;
            int length = end - start;
            if (length <= 0)
                return _minimum;
            // Clamping keeps a captured drag outside the control at Minimum or Maximum instead of
            // beyond them.
            pos = Math.Max(0, Math.Min(length, pos));
            // Rounding picks the nearest value: pixel 37 on the volume bar gives pos 46 and
            // 46*100/77 = 59.7, rounded to 60, so a value survives the trip to pixels and back.
            return _minimum + (int)Math.Round((double)pos * (_maximum - _minimum) / length);
        }

        #endregion

        #region Override Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int start, end;
            TrackRange(out start, out end);
            int thumb = ValueToPixel(_value);
            int line = Math.Max(1, _trackLineHeight);
            Rectangle track, during, tracker;
            if (Horizontal)
            {
                int y = (Height - line) / 2;
                track = new Rectangle(start, y, end - start, line);
                // The played part runs from the start of the track to the thumb centre.
                during = new Rectangle(start, y, thumb - start, line);
                // One is taken off each side because DrawEllipse covers width plus one pixels,
                // keeping fill and outline within TrackerSize around the thumb centre.
                tracker = new Rectangle(thumb - _trackerSize.Width / 2, (Height - _trackerSize.Height) / 2, _trackerSize.Width - 1, _trackerSize.Height - 1);
            }
            else
            {
                int x = (Width - line) / 2;
                track = new Rectangle(x, start, line, end - start);
                // With the minimum at the bottom, the played part runs from the thumb centre down
                // to end.
                during = new Rectangle(x, thumb, line, end - thumb);
                tracker = new Rectangle((Width - _trackerSize.Width) / 2, thumb - _trackerSize.Height / 2, _trackerSize.Width - 1, _trackerSize.Height - 1);
            }
            // Layers go back to front: track, played part, border, ticks, labels, then the thumb
            // so it covers the line.
            using (SolidBrush brush = new SolidBrush(_trackLineColor))
                g.FillRectangle(brush, track);
            using (SolidBrush brush = new SolidBrush(_duringColor))
                g.FillRectangle(brush, during);
            using (Pen pen = new Pen(_borderColor))
                g.DrawRectangle(pen, track);
            // TickStyle None, or a TickHeight of zero or less, skips the ticks entirely.
            if (_tickStyle != TickStyle.None && _tickHeight > 0)
                PaintTicks(g, start, end);
            if (_textTickStyle != TickStyle.None)
                PaintTextTicks(g);
            using (SolidBrush brush = new SolidBrush(_trackerColor))
                g.FillEllipse(brush, tracker);
            using (Pen pen = new Pen(_borderColor))
                g.DrawEllipse(pen, tracker);
            base.OnPaint(e);
        }

        /// <summary>
        /// Ten steps of ticks on the side(s) TickStyle names (TopLeft, BottomRight or Both).
        /// </summary>
        private void PaintTicks(Graphics g, int start, int end)
        {
            using (Pen pen = new Pen(_tickColor))
            {
                for (int i = 0; i <= 10; i++)
                {
                    // Integer division places the eleven ticks; on a 14..186 span the second lands
                    // at 14 + 172*1/10 = 31.
                    int p = start + (end - start) * i / 10;
                    if (Horizontal)
                    {
                        // Top (or left) ticks are drawn for TopLeft and Both, bottom (or right)
                        // ticks for BottomRight and Both; None never reaches here.
                        if (_tickStyle != TickStyle.BottomRight)
                            g.DrawLine(pen, p, 0, p, _tickHeight);
                        if (_tickStyle != TickStyle.TopLeft)
                            g.DrawLine(pen, p, Height - 1 - _tickHeight, p, Height - 1);
                    }
                    else
                    {
                        if (_tickStyle != TickStyle.BottomRight)
                            g.DrawLine(pen, 0, p, _tickHeight, p);
                        if (_tickStyle != TickStyle.TopLeft)
                            g.DrawLine(pen, Width - 1 - _tickHeight, p, Width - 1, p);
                    }
                }
            }
        }

        /// <summary>
        /// The minimum and maximum as text at both ends of the bar.
        /// </summary>
        private void PaintTextTicks(Graphics g)
        {
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                string min = _minimum.ToString();
                string max = _maximum.ToString();
                if (Horizontal)
                {
                    SizeF s = g.MeasureString(max, Font);
                    g.DrawString(min, Font, brush, 0, 0);
                    g.DrawString(max, Font, brush, Width - s.Width, 0);
                }
                else
                {
                    // Vertically the maximum sits at the top and the minimum is lifted by its own
                    // height to end at the bottom, matching the bar's direction.
                    SizeF s = g.MeasureString(min, Font);
                    g.DrawString(max, Font, brush, 0, 0);
                    g.DrawString(min, Font, brush, 0, Height - s.Height);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only the left button on an enabled bar starts a drag; other presses still raise
            // MouseDown through the base call.
            if (e.Button != MouseButtons.Left || !Enabled)
                return;
            dragging = true;
            // Capturing the mouse keeps moves and the release coming to this control even when the
            // pointer leaves it.
            Capture = true;
            MoveByUser(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
                MoveByUser(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (dragging)
            {
                dragging = false;
                Capture = false;
            }
            base.OnMouseUp(e);
        }

        #endregion

        /// <summary>
        /// The user's drag or click: Value follows the mouse and Scroll is raised.
        /// </summary>
        private void MoveByUser(Point pt)
        {
            // Scroll is raised on every call, even when the clamped value equals the current one
            // and ValueChanged stays silent.
            Value = PixelToValue(pt);
            if (Scroll != null)
                Scroll(this, EventArgs.Empty);
        }
    }
}
