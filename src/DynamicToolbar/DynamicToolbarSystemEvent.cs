/*
 * Toolbar system events, each tagged with a SystemEvent attribute that holds its dotted string
 * name. Every name starts with "System.", and the members are declared in alphabetical order of
 * those strings.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    /// <summary>
    /// Members have no explicit values, so they are numbered 0 to 12 in the order declared;
    /// inserting a member in the middle shifts the number of every member after it.
    /// </summary>
    public enum DynamicToolbarSystemEvent
    {
        [SystemEvent("System.AfterInitialize")]
        AfterInitialize,
        [SystemEvent("System.AfterInsertDocument")]
        AfterInsertDocument,
        [SystemEvent("System.AfterModifyDocument")]
        AfterModifyDocument,
        [SystemEvent("System.AfterNewDocument")]
        AfterNewDocument,
        [SystemEvent("System.AfterPrint")]
        AfterPrint,
        [SystemEvent("System.BeforeModifyDocument")]
        BeforeModifyDocument,
        [SystemEvent("System.BeforePrint")]
        BeforePrint,
        /// <summary>
        /// For DynamicToolbar and Library members the prefix becomes its own segment:
        /// DynamicToolbarAfterAction maps to "System.DynamicToolbar.AfterAction", not
        /// "System.DynamicToolbarAfterAction".
        /// </summary>
        [SystemEvent("System.DynamicToolbar.AfterAction")]
        DynamicToolbarAfterAction,
        [SystemEvent("System.DynamicToolbar.BeforeAction")]
        DynamicToolbarBeforeAction,
        [SystemEvent("System.Library.AfterInsertContent")]
        LibraryAfterInsertContent,
        [SystemEvent("System.Library.BeforeInsertContent")]
        LibraryBeforeInsertContent,
        [SystemEvent("System.PrepareForModifyDocument")]
        PrepareForModifyDocument,
        [SystemEvent("System.PrepareForPrint")]
        PrepareForPrint
    }
}
