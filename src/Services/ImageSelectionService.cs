using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin.Services
{
    /// <summary>
    /// Picking an image file and fitting it to a size, over galvato.ImageSelection.
    /// </summary>
    [ComVisible(true)]
    [OfficeAddinService("ImageSelection")]
    public class ImageSelectionService : OfficeAddinServiceBase
    {
        private readonly ImageSelection _imageSelection = new ImageSelection();

        /// <summary>
        /// Crops the source image to width by height (the user chooses the part) and saves it as
        /// targetFileName in the format.
        /// </summary>
        public ServiceActionResult ProcessImage(string sourceFileName, string targetFileName, int width, int height, bool checkQuality,
                                                int compressionLevel, int maxFileSize, bool upscale, ImageSelectionFormat format)
        {
            return _imageSelection.ProcessImage(sourceFileName, targetFileName, width, height, checkQuality, compressionLevel, maxFileSize, upscale, format);
        }

        /// <summary>
        /// Lets the user pick an image file, starting in initialPath; Cancel leaves fileName null.
        /// </summary>
        public ServiceActionResult SelectImageFileName(string initialPath, ref string fileName)
        {
            return _imageSelection.SelectImageFileName(initialPath, out fileName) ? ServiceActionResult.OK : ServiceActionResult.Cancel;
        }
    }
}
