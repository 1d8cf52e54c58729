using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin.Services
{
    /// <summary>
    /// Base of the add-in's services: OfficeAddin.GetService hands them out by type, and
    /// AddinModule.GetService (for the host's macros) by the name their OfficeAddinService
    /// attribute gives. One instance of each per add-in.
    /// </summary>
    [ComVisible(true)]
    public abstract class OfficeAddinServiceBase
    {
        protected OfficeAddin OfficeAddin => OfficeAddin.Instance;
    }
}
