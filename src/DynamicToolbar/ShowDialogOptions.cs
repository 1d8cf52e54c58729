namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    /// <summary>
    /// What PresentationLayer.ShowDialog opens: the page, the window's caption and sizes (zero
    /// means not set), and how it is shown. Name is the key under which the window's size is
    /// kept.
    /// </summary>
    public class ShowDialogOptions
    {
        public ShowDialogOptions(string url)
        {
            Url = url;
        }

        public bool AllowResize { get; set; }
        public string Caption { get; set; }
        public bool DelayedShow { get; set; }
        public int Height { get; set; }
        public bool Hidden { get; set; }
        public int MinHeight { get; set; }
        public int MinWidth { get; set; }
        public string Name { get; set; }
        public byte[] PostData { get; set; }
        public string Url { get; }
        public int Width { get; set; }
    }
}
