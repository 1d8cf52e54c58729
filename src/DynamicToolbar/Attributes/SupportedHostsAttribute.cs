/*
 * Lists the Office hosts an action class supports. Discovery calls IsSupported to keep or drop the
 * class for the running host.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class SupportedHostsAttribute : Attribute
    {
        public bool Excel { get; set; }
        public bool Outlook { get; set; }
        public bool PowerPoint { get; set; }
        public bool Word { get; set; }

        /// <summary>
        /// Compares the current Add-in Express host type with the matching flag, so a class marked
        /// Word = true is kept only while running inside Word.
        /// </summary>
        public bool IsSupported()
        {
            switch (ADXAddinModule.CurrentInstance.HostType)
            {
                case ADXOfficeHostApp.ohaExcel:

                    return this.Excel;

                case ADXOfficeHostApp.ohaOutlook:

                    return this.Outlook;

                case ADXOfficeHostApp.ohaPowerPoint:

                    return this.PowerPoint;

                case ADXOfficeHostApp.ohaWord:

                    return this.Word;
            }

            // Any host type other than the four listed gives false.
            return false;
        }
    }
}
