/*
 * Three data-only option classes for creating, editing and saving a smart part, carrying a name or
 * path, file bytes, a FileFormat and a culture string.
 */
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;

namespace galvato.MicrosoftOfficeAddin
{
    public class CreateSmartPartOptions
    {
        public string Name { get; set; }
        public string TargetLibraryName { get; set; }
        public byte[] FileData { get; set; }
        public FileFormat FileFormat { get; set; }
    }

    public class EditSmartPartOptions
    {
        /// <summary>
        /// Defaults keep unset options non-null: FormatCategory starts as Unspecified and Culture
        /// as an empty string.
        /// </summary>
        public EditSmartPartOptions(string path)
        {
            Path = path;
            FormatCategory = FormatCategory.Unspecified;
            Culture = string.Empty;
        }

        public string Path { get; set; }
        public FormatCategory FormatCategory { get; set; }
        public string Culture { get; set; }
    }

    public class SaveSmartPartOptions
    {
        public string Path { get; set; }
        public byte[] FileData { get; set; }
        public FileFormat FileFormat { get; set; }
        /// <summary>
        /// With no constructor, Culture here defaults to null rather than an empty string.
        /// </summary>
        public string Culture { get; set; }
    }
}
