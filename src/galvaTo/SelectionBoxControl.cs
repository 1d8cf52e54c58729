/*
 * Models a rectangular selection inside a parent control, in the parent's pixel coordinates, kept
 * within the parent's bounds and above a minimum size. Each setter clamps its value against the
 * parent's current size. With KeepRatio set, Width and Height also resize the other side by the
 * aspect ratio taken at construction, shrinking both if that side would pass the parent edge. The
 * result is read through Selection.
 */
using System.Drawing;
using System.Windows.Forms;

namespace galvato
{
    public class SelectionBoxControl
    {
        /// <summary>
        /// The constructor writes these backing fields directly, so the starting box is not clamped
        /// to the parent or the minimum size.
        /// </summary>
        private int _height;
        private int _left;
        private int _top;
        private int _width;

        /// <summary>
        /// Uses a 50x50 minimum size.
        /// </summary>
        public SelectionBoxControl(Control parent, int left, int top, int width, int height, bool keepRatio)
            : this(parent, left, top, width, height, keepRatio, new Size(50, 50))
        {
        }

        public SelectionBoxControl(Control parent, int left, int top, int width, int height, bool keepRatio, Size minimumSize)
        {
            _height = height;
            _left = left;
            _top = top;
            _width = width;

            KeepRatio = keepRatio;
            MinimumSize = minimumSize;
            Parent = parent;

            // The ratios are fixed from the starting box and keep that shape through later
            // resizes. For example, 200x100 gives RatioHeight 0.5 and RatioWidth 2.
            RatioHeight = (double) Height/Width;
            RatioWidth = (double) Width/Height;
        }

        public int Bottom
        {
            get { return Top + Height; }
        }

        public int Height
        {
            get { return _height; }

            set
            {
                if (_height == value)
                {
                    return;
                }

                // With a locked ratio, once the box touches the right edge, growing is refused so the
                // width cannot pass the parent.
                if (KeepRatio && Right >= Parent.Width && value > Height)
                {
                    return;
                }

                // The minimum clamp runs first and the parent clamp second, so a box near the
                // bottom edge can end up below the minimum height.
                if (value < MinimumSize.Height)
                {
                    value = MinimumSize.Height;
                }

                if (Top + value > Parent.Height)
                {
                    value = Parent.Height - Top;
                }

                _height = value;

                // Example: a 200x100 box at Left 150 in a 400x300 parent is set to Height 150,
                // giving width 300. That passes the right edge (150+300 > 400), so width becomes
                // 250 and height is recomputed as 125.
                if (KeepRatio)
                {
                    _width = (int) (Height/RatioHeight);

                    if (Left + _width > Parent.Width)
                    {
                        _width = Parent.Width - Left;
                        // The integer casts truncate, so the recomputed side can be a pixel short
                        // of the exact ratio.
                        _height = (int) (Width/RatioWidth);
                    }
                }
            }
        }

        public bool KeepRatio { get; set; }

        public int Left
        {
            get { return _left; }

            set
            {
                if (_left == value)
                {
                    return;
                }

                // The check uses the requested position, so a move keeps the box inside the right
                // edge.
                if (value + Width > Parent.Width)
                {
                    value = Parent.Width - Width;
                }

                // The zero clamp runs last, so a box wider than its parent pins to the left edge.
                if (value < 0)
                {
                    value = 0;
                }

                _left = value;
            }
        }

        public Size MinimumSize { get; set; }
        public Control Parent { get; private set; }
        public double RatioHeight { get; private set; }
        public double RatioWidth { get; private set; }
        public int Right { get { return Left + Width; } }

        /// <summary>
        /// Returns a new Rectangle snapshot on each call.
        /// </summary>
        public Rectangle Selection
        {
            get { return new Rectangle(Left, Top, Width, Height); }
        }

        public int Top
        {
            get { return _top; }

            set
            {
                if (_top == value)
                {
                    return;
                }

                // As with Left, the bottom check uses the requested position.
                if (value + Height > Parent.Height)
                {
                    value = Parent.Height - Height;
                }

                if (value < 0)
                {
                    value = 0;
                }

                _top = value;
            }
        }

        public int Width
        {
            get { return _width; }

            set
            {
                if (_width == value)
                {
                    return;
                }

                // With a locked ratio, once the box touches the bottom, growing is refused so the
                // height cannot pass the parent.
                if (KeepRatio && Bottom >= Parent.Height && value > Width)
                {
                    return;
                }

                if (value < MinimumSize.Width)
                {
                    value = MinimumSize.Width;
                }

                if (Left + value > Parent.Width)
                {
                    value = Parent.Width - Left;
                }

                _width = value;

                if (KeepRatio)
                {
                    // This mirrors the Height setter: the height follows the ratio. If that height
                    // would pass the bottom, it is clamped and the width is recomputed from it.
                    _height = (int) (Width/RatioWidth);

                    if (Top + _height > Parent.Height)
                    {
                        _height = Parent.Height - Top;
                        _width = (int) (Height/RatioHeight);
                    }
                }
            }
        }

        public override string ToString()
        {
            return Selection.ToString();
        }
    }
}
