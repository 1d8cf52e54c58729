/*
 * Caches what the add-in knows about the host's active document: whether one exists, its
 * EdbsDocumentInfo metadata text, the parsed form, and the variables loaded from it. Update
 * refreshes the cache by switching the dispatcher to the host's active document and then back.
 * Reset clears every property and the variables; it runs on construction and whenever no document
 * is active.
 */
using galvato.DocumentBuilder;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using System;
using System.Collections.Generic;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    public class HostStateInfo
    {
        #region Fields

        private readonly OfficeAddin _officeAddin;
        private readonly FlattenedVariableList _variableList = new FlattenedVariableList();

        #endregion Fields

        #region Constructors

        public HostStateInfo(OfficeAddin officeAddin)
        {
            _officeAddin = officeAddin ?? throw new ArgumentNullException(nameof(officeAddin));
            Reset();
        }

        #endregion Constructors

        #region Properties

        public string DocumentInfo { get; private set; }
        public bool HasActiveDocument { get; private set; }
        public bool IsEdbsDocument { get; private set; }
        public ClientDocumentInfo ParsedDocumentInfo { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Values come from the list loaded by the last full Update and are cleared by Reset.
        /// </summary>
        public string GetVariable(string name)
        {
            return _variableList.GetVariable(name);
        }

        public IReadOnlyDictionary<string, string> GetVariables()
        {
            return _variableList.GetVariables();
        }

        public void Update(bool full)
        {
            // A null dispatcher also takes this branch, because a null result is not equal to
            // true.
            if (_officeAddin.DefaultDispatcher?.HasActiveDocument() != true)
            {
                Reset();
                return;
            }

            // The current work document is captured so the finally block can restore it, even
            // after the early returns below.
            object activeDocument = _officeAddin.DefaultDispatcher.GetWorkDocument();
            try
            {
                // Use the host's active document
                _officeAddin.DefaultDispatcher.SetWorkDocument();

                // With full false, the document is switched and restored but no property changes.
                if (full)
                {
                    Reset();
                    HasActiveDocument = true;
                    // Missing or blank metadata leaves HasActiveDocument true and IsEdbsDocument
                    // false.
                    if (!_officeAddin.DefaultDispatcher.HasMetaInformation("EdbsDocumentInfo"))
                        return;

                    string metaInformation = _officeAddin.DefaultDispatcher.ReadMetaInformation("EdbsDocumentInfo");
                    if (string.IsNullOrWhiteSpace(metaInformation))
                        return;

                    // This load sits outside the inner try, so an exception here propagates after
                    // the finally restores the work document.
                    _variableList.Load(metaInformation);

                    // If parsing throws, DocumentInfo keeps the raw text while ParsedDocumentInfo
                    // stays null and IsEdbsDocument stays false.
                    try
                    {
                        DocumentInfo = metaInformation;
                        ParsedDocumentInfo = new ClientDocumentInfo(metaInformation);
                        IsEdbsDocument = true;
                    }
                    catch
                    {
                        // Nothing to do here
                    }
                }
            }
            finally
            {
                // Only a non-null captured document is restored.
                if (activeDocument != null)
                {
                    // Switch back to the document that was requested initially
                    _officeAddin.DefaultDispatcher.SetWorkDocument(activeDocument);
                }
            }
        }

        private void Reset()
        {
            DocumentInfo = null;
            ParsedDocumentInfo = null;
            HasActiveDocument = false;
            IsEdbsDocument = false;
            _variableList.Clear();
        }

        #endregion Methods
    }
}
