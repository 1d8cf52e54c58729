using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;

namespace galvato.MicrosoftOfficeAddin.Properties
{
    /// <summary>
    /// The add-in's icons, images and Word field pictures. This copy holds no art: each entry is a
    /// blank placeholder of its kind and size, made in code when the resources are first read.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager => resourceMan ?? (resourceMan = new PlaceholderResourceManager());

        internal static Icon AllSizes => (Icon)ResourceManager.GetObject("AllSizes", null);
        internal static Icon galvato => (Icon)ResourceManager.GetObject("galvato", null);
        internal static Icon galvato_Dark => (Icon)ResourceManager.GetObject("galvato_Dark", null);
        internal static Bitmap CreateDocument_32 => (Bitmap)ResourceManager.GetObject("CreateDocument_32", null);
        internal static Bitmap StatusOffline_16 => (Bitmap)ResourceManager.GetObject("StatusOffline_16", null);
        internal static byte[] DbAttachment => (byte[])ResourceManager.GetObject("DbAttachment", null);
        internal static byte[] DbCase => (byte[])ResourceManager.GetObject("DbCase", null);
        internal static byte[] DbDataSource => (byte[])ResourceManager.GetObject("DbDataSource", null);
        internal static byte[] DbDefault => (byte[])ResourceManager.GetObject("DbDefault", null);
        internal static byte[] DbElse => (byte[])ResourceManager.GetObject("DbElse", null);
        internal static byte[] DbEndIf => (byte[])ResourceManager.GetObject("DbEndIf", null);
        internal static byte[] DbEndSelect => (byte[])ResourceManager.GetObject("DbEndSelect", null);
        internal static byte[] DbIf => (byte[])ResourceManager.GetObject("DbIf", null);
        internal static byte[] DbSelect => (byte[])ResourceManager.GetObject("DbSelect", null);
        internal static byte[] DbSignature => (byte[])ResourceManager.GetObject("DbSignature", null);
        internal static byte[] DbSmartPart => (byte[])ResourceManager.GetObject("DbSmartPart", null);
        internal static byte[] DbText => (byte[])ResourceManager.GetObject("DbText", null);
        internal static byte[] DbTranslation => (byte[])ResourceManager.GetObject("DbTranslation", null);

        /// <summary>
        /// Serves every culture from the one placeholder set.
        /// </summary>
        private class PlaceholderResourceManager : ResourceManager
        {
            private ResourceSet _resourceSet;

            public override ResourceSet GetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
            {
                return _resourceSet ?? (_resourceSet = new PlaceholderResourceSet());
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                return GetResourceSet(culture, true, true).GetObject(name);
            }
        }

        private class PlaceholderResourceSet : ResourceSet
        {
            /// <summary>
            /// Icons of the button images the system actions name by default ("BuiltIn_" plus the
            /// image name), each with the "_Dark" variant dark mode looks up.
            /// </summary>
            private static readonly string[] BuiltInIcons =
            {
                "LibraryAttachments", "LibraryCharts", "LibraryIcons", "LibraryImages", "LibraryLayouts", "LibraryShapes",
                "LibrarySlides", "ModifyDocument", "ReplaceImage", "Settings", "TaskPane", "ToggleLogo"
            };

            private static readonly string[] DbFields =
            {
                "Attachment", "Case", "DataSource", "Default", "Else", "EndIf", "EndSelect", "If", "Select", "Signature",
                "SmartPart", "Text", "Translation"
            };

            public PlaceholderResourceSet()
            {
                Table["AllSizes"] = CreateIcon(16, 20, 24, 32, 40, 48, 64);
                Table["galvato"] = CreateIcon(16, 32);
                Table["galvato_Dark"] = CreateIcon(16, 32);
                Table["CreateDocument_32"] = new Bitmap(32, 32);
                Table["StatusOffline_16"] = new Bitmap(16, 16);
                foreach (var name in BuiltInIcons)
                {
                    Table["BuiltIn_" + name] = CreateIcon(16, 32);
                    Table["BuiltIn_" + name + "_Dark"] = CreateIcon(16, 32);
                }
                foreach (var name in DbFields)
                {
                    Table["Db" + name] = CreateMetafile(16);
                }
            }

            /// <summary>
            /// An icon file with one transparent 32-bit image per size: the header, one directory
            /// entry per image, then each image as a bitmap of double height (colours, then the
            /// mask rows).
            /// </summary>
            private static Icon CreateIcon(params int[] sizes)
            {
                var stream = new MemoryStream();
                var writer = new BinaryWriter(stream);
                writer.Write((short)0);
                writer.Write((short)1);
                writer.Write((short)sizes.Length);
                var offset = 6 + 16 * sizes.Length;
                foreach (var size in sizes)
                {
                    var length = 40 + ImageBytes(size);
                    writer.Write((byte)size);
                    writer.Write((byte)size);
                    writer.Write((short)0);
                    writer.Write((short)1);
                    writer.Write((short)32);
                    writer.Write(length);
                    writer.Write(offset);
                    offset += length;
                }
                foreach (var size in sizes)
                {
                    writer.Write(40);
                    writer.Write(size);
                    writer.Write(size * 2);
                    writer.Write((short)1);
                    writer.Write((short)32);
                    writer.Write(0);
                    writer.Write(ImageBytes(size));
                    writer.Write(new byte[16]);
                    writer.Write(new byte[ImageBytes(size)]);
                }
                stream.Position = 0;
                return new Icon(stream);
            }

            /// <summary>
            /// Four bytes a pixel, plus one bit a pixel of mask in rows padded to 32 bits.
            /// </summary>
            private static int ImageBytes(int size)
            {
                return size * size * 4 + (size + 31) / 32 * 4 * size;
            }

            /// <summary>
            /// An empty enhanced metafile of size by size pixels: the header record and the end
            /// record, nothing drawn.
            /// </summary>
            private static byte[] CreateMetafile(int size)
            {
                var stream = new MemoryStream();
                var writer = new BinaryWriter(stream);
                writer.Write(1);
                writer.Write(88);
                foreach (var value in new[] { 0, 0, size - 1, size - 1, 0, 0, size * 2646 / 100, size * 2646 / 100 })
                {
                    writer.Write(value);
                }
                writer.Write(0x464D4520);
                writer.Write(0x10000);
                writer.Write(88 + 20);
                writer.Write(2);
                writer.Write((short)1);
                writer.Write((short)0);
                foreach (var value in new[] { 0, 0, 0, 1024, 768, 271, 203 })
                {
                    writer.Write(value);
                }
                foreach (var value in new[] { 14, 20, 0, 16, 20 })
                {
                    writer.Write(value);
                }
                return stream.ToArray();
            }
        }
    }
}
