/*
 * A COM-visible caption and value pair, representing one labelled entry.
 */
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{

    [ComVisible(true)]
    public class VersionInformationVersion
    {
        public string Caption { get; set; }
        public string Value { get; set; }
    }

}
