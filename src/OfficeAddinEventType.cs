namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Office add-in event type
    /// </summary>
    public enum OfficeAddinEventType
    {
        /// <summary>
        /// Information
        /// </summary>
        Information = 0,
        /// <summary>
        /// Warning
        /// </summary>
        Warning = 1,
        /// <summary>
        /// Error
        /// </summary>
        Error = 2,
        /// <summary>
        /// Exception
        /// </summary>
        Exception = 3,
        /// <summary>
        /// None
        /// </summary>
        None = 1000,
    }
}
