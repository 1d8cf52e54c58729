namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
    /// <summary>
    /// The category of a selected item, as reported to the task pane.
    /// </summary>
    public enum SelectionType
    {
        Unknown,
        Unsupported,
        Office,
        Chart,
        Graphic,
        Group,
        Media,
        Ole,
        Picture,
        Slide,
        SmartArt,
        Table,
        ThreeD
    }
}
