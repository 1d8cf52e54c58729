using System;

namespace galvato.MicrosoftOfficeAddin.OfficePowerPoint
{
    /// <summary>
    /// Conditions PowerPointDispatcher.CheckEnvironment tests; several can be combined.
    /// </summary>
    [Flags]
    public enum PowerPointEnvironmentCheck
    {
        ActiveWindow = 1,
        ActivePresentation = 2,
        HasSlide = 4,
        NoSlideShow = 8,
        SlideView = 16
    }
}
