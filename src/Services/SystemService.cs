using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin.Services
{
    [ComVisible(true)]
    [OfficeAddinService("System")]
    public class SystemService : OfficeAddinServiceBase
    {
        /// <summary>
        /// Runs the server object at path with the action and parameter, through the presentation
        /// layer's transaction (its client commands and files are handled there).
        /// </summary>
        public void ExecuteObject(string path, string action, object parameter)
        {
            OfficeAddin.PresentationLayer.Execute(path, action, parameter);
        }
    }
}
