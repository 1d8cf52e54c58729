/*
 * Lets the user pick an image file, crop or scale it to an exact pixel size in a selection dialog,
 * and save the result as JPEG or PNG. SelectImage asks for a source file through an open dialog
 * and fills in a temp target name if none was given. It then calls the saving ProcessImage, which
 * runs the dialog-driven ProcessImage and writes the accepted bitmap with SaveImage. While the
 * dialog is open, its save button can also write the current selection to a user-chosen file
 * through SaveAsImage. Output is JPEG, compressed by level or to a size cap, or else PNG.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using galvato.MicrosoftOfficeAddin;
using galvato.MicrosoftOfficeAddin.Services;
using galvato.Utils.Core.Drawing;

namespace galvato
{
    internal class ImageSelection
    {
        /// <summary>
        /// Builds a unique name in the user's temp folder from a new GUID plus an extension. For
        /// example, "photo.png" with Jpeg gives &lt;temp&gt;\&lt;guid&gt;.jpg, and SameAsSource on
        /// a name without an extension gives a name with no extension.
        /// </summary>
        public static string GenerateTargetFileName(string sourceImageFileName, ImageSelectionFormat format)
        {
            return string.Format("{0}{1}",
                                 Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()),
                                 GetTargetFileNameExtension(sourceImageFileName, format));
        }

        /// <summary>
        /// Returns OK with the chosen bitmap in image, or a failure or cancel code with image left
        /// null. Once loading succeeds, sourceFormat holds the loaded file's format, even if the
        /// user cancels later.
        /// </summary>
        public ServiceActionResult ProcessImage(string sourceFileName, int width, int height, bool checkQuality,
                                                bool upscale,
                                                out Bitmap image, out ImageFormat sourceFormat,
                                                Action<Bitmap, ImageFormat> saveAction)
        {
            image = null;
            sourceFormat = null;

            if (!File.Exists(sourceFileName))
                return ServiceActionResult.SourceFileNotFound;

            Bitmap bitmap = null;

            // Any load failure, such as a file that is not an image, is reported as
            // SourceFileInvalid instead of being thrown.
            try
            {
                bitmap = LoadBitmapUnlocked(sourceFileName, out sourceFormat);
            }
            catch
            {
                return ServiceActionResult.SourceFileInvalid;
            }

            // The loaded bitmap is disposed when this block ends, on every return path.
            using (bitmap)
            {
                // When the image is already the exact size, no dialog is shown. A clone is
                // returned because the loaded bitmap is disposed on leaving the block.
                if (bitmap.Width == width && bitmap.Height == height)
                {
                    image = bitmap.Clone() as Bitmap;
                    return ServiceActionResult.OK;
                }

                // The prompt appears when either side is smaller than the target, e.g. an 800x600
                // source for a 1024x500 target. It defaults to No, and No cancels.
                if (checkQuality)
                { 
                    // Ask user to confirm if image resolution is too low
                    if (bitmap.Width < width || bitmap.Height < height)
                    {
                        if (OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.ClientFeatureWarningImageSelectionLowQualityWarning,
                                new object[] {width, height}, null, true, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) ==
                            DialogResult.No)
                            return ServiceActionResult.Cancel;
                    }
                }

                using (ImageSelectionForm form = new ImageSelectionForm(bitmap, width, height, upscale))
                {
                    // Out parameters cannot be captured in a lambda, so the format is copied to a
                    // local for the SaveClick handler.
                    var sourceFormatCopy = sourceFormat;
                    // Each save click passes the form's current selection and the source format to
                    // saveAction.
                    form.SaveClick += (s, e) => saveAction(form.GetSelection(), sourceFormatCopy);

                    // Any dialog result other than OK falls through to Cancel.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        image = form.GetSelection();
                        return ServiceActionResult.OK;
                    }
                }
            }

            return ServiceActionResult.Cancel;
        }

        /// <summary>
        /// Runs the dialog and, only when it returns OK, writes the bitmap to targetFileName,
        /// returning SaveImage's OK or SaveError. Every other result from the dialog step,
        /// including SourceFileNotFound and SourceFileInvalid, comes back as Cancel.
        /// </summary>
        public ServiceActionResult ProcessImage(string sourceFileName, string targetFileName, int width, int height, bool checkQuality,
                                                int compressionLevel, int maxFileSize, bool upscale, ImageSelectionFormat targetFormat)
        {
            // Image is loaded as Bitmap, format is returned so we can decide format of the saved image
            ImageFormat sourceFormat;
            // Saves made from inside the dialog use compressionLevel as the JPEG quality and ask
            // for their own file name.
            return ProcessImage(
                sourceFileName, width, height, checkQuality, upscale, out var bitmap, out sourceFormat, (i, s)
                    => SaveAsImage(i, compressionLevel, maxFileSize, s, targetFormat)) == ServiceActionResult.OK
                ? SaveImage(bitmap, targetFileName, compressionLevel, maxFileSize, sourceFormat, targetFormat)
                : ServiceActionResult.Cancel;
        }

        /// <summary>
        /// targetFileName is passed by reference. When it is null or empty, a temp name is
        /// generated and written back so the caller learns where the image went. It is left
        /// unchanged if the open dialog is cancelled.
        /// </summary>
        public ServiceActionResult SelectImage(string initialPath, ref string targetFileName,
                                               int width, int height, bool checkQuality,
                                               int compressionLevel, int maxFileSize, bool upscale,
                                               ImageSelectionFormat format)
        {
            string sourceFileName;

            if (SelectImageFileName(initialPath, out sourceFileName))
            {
                if (string.IsNullOrEmpty(targetFileName))
                {
                    targetFileName = GenerateTargetFileName(sourceFileName, format);
                }

                return ProcessImage(sourceFileName, targetFileName, width, height, checkQuality, compressionLevel, maxFileSize, upscale, format);
            }

            return ServiceActionResult.Cancel;
        }

        public bool SelectImageFileName(string initialPath, out string fileName)
        {
            fileName = null;

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // An initialPath with an extension is treated as a file: the dialog opens in its
                // folder with that name preselected. Otherwise the path is used as the folder.
                if (Path.HasExtension(initialPath))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(initialPath);
                    dialog.FileName = Path.GetFileName(initialPath);
                }
                else
                {
                    dialog.InitialDirectory = initialPath;
                }
                
                dialog.Filter = OfficeAddinTranslator.GetTranslation("ImageSelection.OpenDialogFilter");
                dialog.Title = OfficeAddinTranslator.GetTranslation("ImageSelection.OpenDialogTitle");

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    fileName = dialog.FileName;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for any format value outside the three named cases.
        /// </summary>
        private static string GetTargetFileNameExtension(string fileName, ImageSelectionFormat format)
        {
            switch (format)
            {
                case ImageSelectionFormat.SameAsSource:
                    return Path.GetExtension(fileName);
                case ImageSelectionFormat.Jpeg:
                    return ".jpg";
                case ImageSelectionFormat.Png:
                    return ".png";
                default:
                    throw new ArgumentOutOfRangeException("format");
            }
        }

        // Compress image to the maximum file size if one is set,
        // otherwise to the compression level chosen by the user
        private byte[] CompressImage(Bitmap image, int compressionLevel, int maxFileSize)
        {
            // Output is always JPEG. A positive maxFileSize takes precedence, and compressionLevel
            // is used only when maxFileSize is zero or negative.
            return maxFileSize > 0
                ? image.ResizeBitmapToFileSize(maxFileSize, ImageFormat.Jpeg)
                : image.ResizeBitmap(compressionLevel, ImageFormat.Jpeg);
        }

        /// <summary>
        /// SameAsSource passes the loaded file's format through unchanged, so the result can be any
        /// GDI+ format, not only JPEG or PNG.
        /// </summary>
        private ImageFormat GetImageFormat(ImageFormat sourceFormat, ImageSelectionFormat targetFormat)
        {
            switch (targetFormat)
            {
                case ImageSelectionFormat.SameAsSource:
                    return sourceFormat;
                case ImageSelectionFormat.Jpeg:
                    return ImageFormat.Jpeg;
                case ImageSelectionFormat.Png:
                    return ImageFormat.Png;
                default:
                    throw new ArgumentOutOfRangeException("targetFormat");
            }
        }

        private Bitmap LoadBitmapUnlocked(string fileName, out ImageFormat imageFormat)
        {
            using (var image = new Bitmap(fileName))
            {
                // RawFormat is read from the file-loaded image before that image is disposed.
                imageFormat = image.RawFormat;
                return new Bitmap(image); // Return a copy that doesn't lock the source file
            }
        }

        private void SaveAsImage(Bitmap image, int quality, int maxFileSize, ImageFormat sourceFormat, ImageSelectionFormat targetFormat)
        {
            using (var dialog = new SaveFileDialog())
            {
                // The PNG filter is offered only when the effective format is PNG; every other
                // format gets the general filter.
                dialog.Filter = GetImageFormat(sourceFormat, targetFormat).Guid == ImageFormat.Png.Guid
                    ? OfficeAddinTranslator.GetTranslation("ImageSelection.SaveDialogFilterPng")
                    : OfficeAddinTranslator.GetTranslation("ImageSelection.SaveDialogFilter");

                dialog.Title = OfficeAddinTranslator.GetTranslation("ImageSelection.SaveDialogTitle");
                dialog.OverwritePrompt = true;

                // Cancelling the dialog writes nothing.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SaveImage(image, dialog.FileName, quality, maxFileSize, sourceFormat, targetFormat);
                }
            }
        }

        /// <summary>
        /// ImageFormat instances are compared by Guid. Only an effective JPEG goes through
        /// CompressImage.
        /// </summary>
        private ServiceActionResult SaveImage(Bitmap image, string fileName, int quality, int maxFileSize, 
                                     ImageFormat sourceFormat, ImageSelectionFormat targetFormat)
        {
            try
            {
                if (GetImageFormat(sourceFormat, targetFormat).Guid == ImageFormat.Jpeg.Guid)
                {
                    File.WriteAllBytes(fileName, CompressImage(image, quality, maxFileSize));
                }
                else
                {
                    // Every non-JPEG format, including a BMP or GIF source under SameAsSource, is
                    // written as PNG.
                    image.Save(fileName, ImageFormat.Png);
                }
            }
            catch
            {
                // Any exception, such as an unwritable path, yields SaveError.
                return ServiceActionResult.SaveError;
            }

            return ServiceActionResult.OK;
        }
    }
}
