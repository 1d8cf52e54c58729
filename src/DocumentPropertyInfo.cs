/*
 * Takes a read-only snapshot of an Office document property. The factory copies the link flag,
 * link source, name, type and value from the COM property into private-set properties, so later
 * reads touch only managed values.
 */
using Microsoft.Office.Core;
using System.Diagnostics;

namespace galvato.MicrosoftOfficeAddin
{
    [DebuggerDisplay("{Name}")]
    internal class DocumentPropertyInfo
    {
        #region Constructors

        /// <summary>
        /// Protected, so outside subclasses an instance can only be made through
        /// FromDocumentProperty.
        /// </summary>
        protected DocumentPropertyInfo()
        {
        }

        #endregion Constructors

        #region Properties

        public string LinkSource { get; private set; }
        public bool LinkToContent { get; private set; }
        public string Name { get; private set; }
        public MsoDocProperties Type { get; private set; }
        public object Value { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Each getter on the argument is read once here; a null argument throws before any object
        /// is returned.
        /// </summary>
        public static DocumentPropertyInfo FromDocumentProperty(DocumentProperty documentProperty)
        {
            return new DocumentPropertyInfo()
            {
                LinkToContent = documentProperty.LinkToContent,
                LinkSource = documentProperty.LinkSource,
                Name = documentProperty.Name,
                Type = documentProperty.Type,
                Value = documentProperty.Value
            };
        }

        #endregion Methods
    }
}
