namespace galvato.MicrosoftOfficeAddin
{
    public enum ThemeColor
    {
        /// <summary>
        /// Values are not in declaration order; they run 1 to 12, with the dark and light entries
        /// below 5.
        /// </summary>
        Accent1 = 5, // 0x00000005
        Accent2 = 6, // 0x00000006
        Accent3 = 7, // 0x00000007
        Accent4 = 8, // 0x00000008
        Accent5 = 9, // 0x00000009
        Accent6 = 10, // 0x0000000A
        Dark1 = 1, // 0x00000001
        Dark2 = 3, // 0x00000003
        FollowedHyperlink = 12, // 0x0000000C
        Hyperlink = 11, // 0x0000000B
        Light1 = 2, // 0x00000002
        Light2 = 4, // 0x00000004
    }
}
