namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Office version type
    /// </summary>
    public enum OfficeVersion
    {
        /// <summary>
        /// Unknown version
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Office 2000
        /// </summary>
        Office2000 = 9,
        /// <summary>
        /// Office XP
        /// </summary>
        Office2002 = 10,
        /// <summary>
        /// Office 2003
        /// </summary>
        Office2003 = 11,
        /// <summary>
        /// Office 2007
        /// </summary>
        Office2007 = 12,
        /// <summary>
        /// Office 2010
        /// </summary>
        Office2010 = 14,
        /// <summary>
        /// Office 2013
        /// </summary>
        Office2013 = 15,
        /// <summary>
        /// Office 2016
        /// </summary>
        Office2016 = 16,
    }
}
