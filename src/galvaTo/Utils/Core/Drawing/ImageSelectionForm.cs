using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using galvato.MicrosoftOfficeAddin;

namespace galvato.Utils.Core.Drawing
{
    /// <summary>
    /// Shows the image with a frame of the target's proportions. The user drags the frame and sizes
    /// it with the slider; GetSelection returns the framed part at the target size.
    /// </summary>
    public partial class ImageSelectionForm : Form
    {
        private readonly Bitmap _image;
        private readonly Size _targetSize;
        private readonly bool _upscale;

        /// <summary>
        /// The largest frame of the target's proportions that fits the image, in image pixels.
        /// </summary>
        private readonly SizeF _maximumSelection;

        /// <summary>
        /// The frame in image pixels; always inside the image.
        /// </summary>
        private RectangleF _selection;

        private Point? _dragStart;
        private RectangleF _dragSelection;

        public ImageSelectionForm(Bitmap image, int width, int height, bool upscale)
        {
            Font = SystemFonts.MessageBoxFont;

            InitializeComponent();

            _image = image;
            _targetSize = new Size(width, height);
            _upscale = upscale;
            var scale = Math.Min((float)image.Width / width, (float)image.Height / height);
            _maximumSelection = new SizeF(width * scale, height * scale);
            SetSelectionSize(new PointF(image.Width / 2f, image.Height / 2f));

            Icon = MicrosoftOfficeAddin.Properties.Resources.galvato;
            Text = OfficeAddinTranslator.GetTranslation("ImageSelection.Title");
            buttonOK.Text = OfficeAddinTranslator.GetTranslation("System.ButtonOK");
            buttonCancel.Text = OfficeAddinTranslator.GetTranslation("System.ButtonCancel");
            buttonSave.Text = OfficeAddinTranslator.GetTranslation("System.ButtonSaveAs");
        }

        /// <summary>
        /// Raised by the save button; the dialog stays open.
        /// </summary>
        public event EventHandler SaveClick;

        /// <summary>
        /// A new bitmap of the framed part at the target size, or at the frame's own size when
        /// the frame is smaller and upscaling is off. The caller owns it.
        /// </summary>
        public Bitmap GetSelection()
        {
            var size = !_upscale && _selection.Width < _targetSize.Width ? Size.Round(_selection.Size) : _targetSize;
            var result = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.DrawImage(_image, new RectangleF(0, 0, result.Width, result.Height), _selection, GraphicsUnit.Pixel);
            }
            return result;
        }

        /// <summary>
        /// Where the image is drawn: as large as the picture box allows, centred.
        /// </summary>
        private RectangleF ImageBounds
        {
            get
            {
                var scale = Math.Min((float)pictureBox.Width / _image.Width, (float)pictureBox.Height / _image.Height);
                var size = new SizeF(_image.Width * scale, _image.Height * scale);
                return new RectangleF((pictureBox.Width - size.Width) / 2, (pictureBox.Height - size.Height) / 2, size.Width, size.Height);
            }
        }

        /// <summary>
        /// Sizes the frame to the slider's percentage of the largest frame around the centre.
        /// </summary>
        private void SetSelectionSize(PointF center)
        {
            var size = new SizeF(_maximumSelection.Width * trackBarSize.Value / 100, _maximumSelection.Height * trackBarSize.Value / 100);
            MoveSelection(new RectangleF(center.X - size.Width / 2, center.Y - size.Height / 2, size.Width, size.Height));
        }

        /// <summary>
        /// A frame reaching past an edge is pushed back inside the image.
        /// </summary>
        private void MoveSelection(RectangleF selection)
        {
            selection.X = Math.Max(0, Math.Min(selection.X, _image.Width - selection.Width));
            selection.Y = Math.Max(0, Math.Min(selection.Y, _image.Height - selection.Height));
            _selection = selection;
            pictureBox.Invalidate();
        }

        private void pictureBox_Paint(object sender, PaintEventArgs e)
        {
            var bounds = ImageBounds;
            var scale = bounds.Width / _image.Width;
            var frame = new RectangleF(bounds.X + _selection.X * scale, bounds.Y + _selection.Y * scale, _selection.Width * scale, _selection.Height * scale);
            e.Graphics.DrawImage(_image, bounds);
            // The image outside the frame is shaded.
            using (var shade = new Region(bounds))
            using (var brush = new SolidBrush(Color.FromArgb(128, Color.Black)))
            {
                shade.Exclude(frame);
                e.Graphics.FillRegion(brush, shade);
            }
            e.Graphics.DrawRectangle(Pens.White, frame.X, frame.Y, frame.Width, frame.Height);
        }

        private void pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            _dragStart = e.Location;
            _dragSelection = _selection;
        }

        private void pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStart.HasValue)
            {
                var scale = ImageBounds.Width / _image.Width;
                var selection = _dragSelection;
                selection.Offset((e.X - _dragStart.Value.X) / scale, (e.Y - _dragStart.Value.Y) / scale);
                MoveSelection(selection);
            }
        }

        private void pictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            _dragStart = null;
        }

        private void pictureBox_Resize(object sender, EventArgs e)
        {
            pictureBox.Invalidate();
        }

        private void trackBarSize_Scroll(object sender, EventArgs e)
        {
            SetSelectionSize(new PointF(_selection.X + _selection.Width / 2, _selection.Y + _selection.Height / 2));
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
