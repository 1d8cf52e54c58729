/*
 * Works out which Office hosts the add-in supports by reading application names from an XML
 * settings file in a given directory. Each name is matched to an ADXOfficeHostApp flag, and the
 * matches are ORed together. A missing file, an empty or unparsable document, or names that match
 * nothing all fall back to Word alone.
 */
using AddinExpress.MSO;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Enum = System.Enum;

namespace galvato.MicrosoftOfficeAddin
{
    public static class OfficeAddinRegistrationHelper
    {
        private static readonly ADXOfficeHostApp DefaultHostApplications = ADXOfficeHostApp.ohaWord;

        public static ADXOfficeHostApp GetSupportedApplications(string baseDirectory)
        {
            // The file name is fixed; only the directory varies.
            string settingsFile = Path.Combine(baseDirectory, "galvato.MicrosoftOfficeAddinSettings.xml");

            // settings file must exist
            if (!File.Exists(settingsFile))
            {
                return DefaultHostApplications;
            }

            try
            {
                XmlDocument settings = new XmlDocument();
                settings.Load(settingsFile);
                if (settings.DocumentElement == null)
                {
                    return DefaultHostApplications;
                }
                // Reads only application elements that have a name attribute and sit under
                // supportedapplications directly below the root, for example
                // <root><supportedapplications><application
                // name="Excel"/></supportedapplications></root>.
                XmlNodeList applicationNodes = settings.DocumentElement.SelectNodes("supportedapplications/application[@name]");
                List<string> applications = new List<string>();
                foreach (XmlNode applicationNode in applicationNodes)
                {
                    // Duplicate names pass through, which does no harm because ORing the same flag
                    // twice changes nothing.
                    applications.Add(applicationNode.Attributes["name"].Value);
                }
                return GetSupportedApplications(applications.ToArray());
            }
            catch
            {
                // if settings could not be loaded, use the default ADXOfficeHostApp
                return DefaultHostApplications;
            }
        }

        public static ADXOfficeHostApp GetSupportedApplications(string[] applicationNames)
        {
            if (applicationNames == null || applicationNames.Length == 0)
            {
                return DefaultHostApplications;
            }

            // build a dictionary of the application names and their enum values
            Dictionary<string, ADXOfficeHostApp> applications = new Dictionary<string, ADXOfficeHostApp>(StringComparer.InvariantCultureIgnoreCase);
            // Keys are the enum names without their first three characters, so ohaWord becomes
            // "Word". Lookups ignore case, so "word" and "WORD" both match.
            foreach (ADXOfficeHostApp application in Enum.GetValues(typeof(ADXOfficeHostApp)))
            {
                if (application != ADXOfficeHostApp.ohaNone)
                {
                    applications.Add(application.ToString().Substring(3), application);
                }
            }

            // OR all applications
            ADXOfficeHostApp supportedApplications = ADXOfficeHostApp.ohaNone;
            foreach (string applicationName in applicationNames)
            {
                // Unknown names are skipped silently.
                if (applications.ContainsKey(applicationName))
                {
                    supportedApplications |= applications[applicationName];
                }
            }

            // ohaNone here means no name matched, so the default applies instead of registering
            // for no host.
            if (supportedApplications == ADXOfficeHostApp.ohaNone)
            {
                return DefaultHostApplications;
            }
            return supportedApplications;
        }
    }
}
