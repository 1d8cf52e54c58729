/*
 * Drives a running Word instance for the add-in around one work document: bookmark, selection,
 * table, field, shape, style, variable, protection, macro and file operations, many of which
 * report success through Result instead of a return value. The Document getter checks its cached
 * COM reference and, when it has gone stale, finds the document again by the full name
 * SetWorkDocument recorded, or else takes the active document. BeginWork and EndWork bracket a
 * session that saves, changes and restores Word options and screen updating, and creating or
 * opening a document mid-session restarts it. Metadata is kept in document variables, split into
 * numbered parts when long.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.Extensions;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using _Application = Microsoft.Office.Interop.Word._Application;
using _Document = Microsoft.Office.Interop.Word._Document;
using Application = Microsoft.Office.Interop.Word.Application;
using Shape = Microsoft.Office.Interop.Word.Shape;

namespace galvato.MicrosoftOfficeAddin.OfficeWord
{
    /// <summary>
    /// Dispatcher whose members share the cached work document, the session flags and the boxed
    /// collapse constants below. Most members act on Document, while some act on the active
    /// document or on the application-wide selection instead.
    /// </summary>
    public class WordDispatcher : OfficeDispatcher, IDocumentBasedDispatcher
    {
        /// <summary>
        /// Cached work document. Read it through Document, which can replace it when the COM object
        /// has been closed.
        /// </summary>
        private _Document _document;
        /// <summary>
        /// Full name of the work document as last recorded by SetWorkDocument(object). The Document
        /// getter uses it to find the document again, and the Document setter does not change it.
        /// </summary>
        private string _documentFullName;
        /// <summary>
        /// True between BeginWork and EndWork. It guards both, so repeated calls save and restore
        /// Word settings only once per session.
        /// </summary>
        private bool fIsInitialized;
        /// <summary>
        /// Last outcome passed to Result by the void operations.
        /// </summary>
        private bool fLastResult;
        /// <summary>
        /// Set by NewDocument(FileInformation) so that EndWork clears the new document's attached
        /// template. It is reset in EndWork's finally block.
        /// </summary>
        private bool fMustDetachTemplate;
        /// <summary>
        /// Screen-updating value saved by BeginWork and put back by EndWork.
        /// </summary>
        private bool fPreviousWordScreenUpdating;
        private _Application fWordInstance;
        /// <summary>
        /// Screen-updating state the add-in wants. The LeaveThreadModal handler reapplies it after
        /// a modal dialog has forced updating on.
        /// </summary>
        private bool fWordScreenUpdating = true;
        /// <summary>
        /// SmartCutPaste option captured by BeginWork. It is null when the option could not be
        /// read, and in that case EndWork leaves the option alone.
        /// </summary>
        private bool? WordOptionSmartCutPaste;
        /// <summary>
        /// Collapse and section-start constants boxed once as object, so they can be passed by ref
        /// to the interop methods.
        /// </summary>
        public object wdCollapseEnd = WdCollapseDirection.wdCollapseEnd;
        public object wdCollapseStart = WdCollapseDirection.wdCollapseStart;
        public object wdSectionNewPage = WdSectionStart.wdSectionNewPage;

        public WordDispatcher(OfficeAddin officeAddin) : base(officeAddin)
        {
            fWordInstance = officeAddin.WordApplication;
            DbFieldHandler = new WordDbFieldHandler(officeAddin);

            // While a modal dialog runs on this thread, Word's screen updating is switched on. On
            // leaving, it is set back to fWordScreenUpdating, the value last assigned through
            // WordScreenUpdating. This is why that property caches its value instead of reading
            // Word's.
            System.Windows.Forms.Application.EnterThreadModal += (s, e) => { Application.ScreenUpdating = true; };
            System.Windows.Forms.Application.LeaveThreadModal += (s, e) => { Application.ScreenUpdating = fWordScreenUpdating; };
        }

        public _Document ActiveDocument
        {
            get
            {
                // With no open documents the active-document query is skipped and null is
                // returned. Any COM failure while reading the active document also yields null.
                if (DocumentCount == 0) return null;

                try
                {
                    return WordInstance.Application.ActiveDocument;
                }
                catch
                {
                    return null;
                }
            }
        }

        public Window ActiveWindow
        {
            get
            {
                // Returns null when there is no active document, so callers that check
                // ActiveWindow also cover the no-document case.
                if (ActiveDocument == null) return null;

                return WordInstance.Application.ActiveWindow;
            }
        }

        public Application Application
        {
            get { return WordInstance.Application; }
        }

        public override dynamic ApplicationAsDynamic
        {
            get { return Application; }
        }

        /// <summary>
        ///     Returns the Database Field Handler instance used by subclasses of the OfficeDispatcher.
        /// </summary>
        public WordDbFieldHandler DbFieldHandler { get; private set; }

        /// <summary>
        ///     Gets or sets the work document.
        /// </summary>
        public _Document Document
        {
            get
            {
                try
                {
                    // Reading Name on a document that has been closed raises a COM exception, and
                    // that exception is the signal to look the document up again.
                    if (_document != null) // Force COM exception when _document has been disposed
#pragma warning disable IDE0059 // Unnecessary assignment of a value
                        _ = _document.Name;
#pragma warning restore IDE0059 // Unnecessary assignment of a value
                }
                catch
                {
                    try
                    {
                        // Recovery takes the first open document whose full name matches the
                        // recorded name, compared case-insensitively. Lookup errors are ignored.
                        _document = Application.Documents.OfType<_Document>()
                            .Where(f => string.Compare(f.FullName, _documentFullName, true) == 0).FirstOrDefault();
                    }
                    catch
                    {
                    }

                    // If nothing matches, the active document becomes the work document, or null
                    // when none is open.
                    if (_document == null)
                        _document = ActiveDocument;
                }

                return _document;
            }
            set { _document = value; }
        }

        public bool WordScreenUpdating
        {
            get { return fWordScreenUpdating; }
            set
            {
                // The cached value is stored before Word is updated, so the modal-dialog handlers
                // set up in the constructor restore the value requested here.
                fWordScreenUpdating = value;
                Application.ScreenUpdating = value;
            }
        }

        protected int DocumentCount
        {
            get { return Application.Documents.Count; }
        }

        protected WdProtectionType ProtectionType
        {
            get
            {
                // No work document is reported as no protection, which DisableProtection and
                // SetDocumentOptions treat as already unprotected.
                if (Document == null) return WdProtectionType.wdNoProtection;

                return Document.ProtectionType;
            }
        }

        protected Selection Selection
        {
            get
            {
                // Application-wide selection, or null if Word throws when it is read.
                // WordSelection below uses the work document's window instead.
                try
                {
                    return Application.Selection;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///     Returns the Microsoft Word instance used by subclasses of the OfficeDispatcher.
        /// </summary>
        protected _Application WordInstance
        {
            get { return fWordInstance; }
        }

        /// <summary>
        ///     Calculates a theme color with the given tint or shade.
        /// </summary>
        /// <param name="tintAndShadePercentage">-100 .. 100</param>
        public static WdColor CalculateColor(MsoThemeColorIndex themeColorIndex, int tintAndShadePercentage)
        {
            #region tintShadePercentage clamping

            // Values outside -100..100 are clamped to the nearest limit.
            if (tintAndShadePercentage > 100) tintAndShadePercentage = 100;
            if (tintAndShadePercentage < -100) tintAndShadePercentage = -100;

            #endregion

            // The channel value falls linearly from 255 at 0 percent to 0 at plus or minus 100,
            // rounded with Math.Round's default midpoint rule (to even). Example: 25 gives 255 -
            // 63.75 = 191.25, rounded to 191. -50 gives 127.5, rounded to 128.
            int colorValue = (int)Math.Round(255 - 255 * (Math.Abs(tintAndShadePercentage) / 100.0), 0);

            // Non-negative percentages put 0xff in the second byte and the value in the low byte.
            // Negative ones put the value in the second byte and 0xff in the low byte. Continuing
            // the example, 25 gives 0xff00 | 191 = 0xffbf, and -50 gives (128 << 8) | 0xff =
            // 0x80ff.
            if (tintAndShadePercentage >= 0)
                colorValue = 0xff00 | colorValue;
            else
                colorValue = (colorValue << 8) | 0xff;

            // The upper 16 bits combine 0xd000 with the Word theme index shifted left by 8. The
            // lower 16 bits are the value computed above.
            return (WdColor)(((int)(0xd000 | ((int)ConvertThemeColor(themeColorIndex) << 8))) << 16 | colorValue);
        }

        /// <summary>
        /// Maps Office theme colour indexes to Word's, with Dark and Light mapping to the MainDark
        /// and MainLight members. Mixed, non-theme and unlisted values become wdNotThemeColor.
        /// </summary>
        public static WdThemeColorIndex ConvertThemeColor(MsoThemeColorIndex themeColorIndex)
        {
            switch (themeColorIndex)
            {
                case MsoThemeColorIndex.msoThemeColorAccent1:
                    return WdThemeColorIndex.wdThemeColorAccent1;
                case MsoThemeColorIndex.msoThemeColorAccent2:
                    return WdThemeColorIndex.wdThemeColorAccent2;
                case MsoThemeColorIndex.msoThemeColorAccent3:
                    return WdThemeColorIndex.wdThemeColorAccent3;
                case MsoThemeColorIndex.msoThemeColorAccent4:
                    return WdThemeColorIndex.wdThemeColorAccent4;
                case MsoThemeColorIndex.msoThemeColorAccent5:
                    return WdThemeColorIndex.wdThemeColorAccent5;
                case MsoThemeColorIndex.msoThemeColorAccent6:
                    return WdThemeColorIndex.wdThemeColorAccent6;
                case MsoThemeColorIndex.msoThemeColorBackground1:
                    return WdThemeColorIndex.wdThemeColorBackground1;
                case MsoThemeColorIndex.msoThemeColorBackground2:
                    return WdThemeColorIndex.wdThemeColorBackground2;
                case MsoThemeColorIndex.msoThemeColorDark1:
                    return WdThemeColorIndex.wdThemeColorMainDark1;
                case MsoThemeColorIndex.msoThemeColorDark2:
                    return WdThemeColorIndex.wdThemeColorMainDark2;
                case MsoThemeColorIndex.msoThemeColorFollowedHyperlink:
                    return WdThemeColorIndex.wdThemeColorHyperlinkFollowed;
                case MsoThemeColorIndex.msoThemeColorHyperlink:
                    return WdThemeColorIndex.wdThemeColorHyperlink;
                case MsoThemeColorIndex.msoThemeColorLight1:
                    return WdThemeColorIndex.wdThemeColorMainLight1;
                case MsoThemeColorIndex.msoThemeColorLight2:
                    return WdThemeColorIndex.wdThemeColorMainLight2;
                case MsoThemeColorIndex.msoThemeColorText1:
                    return WdThemeColorIndex.wdThemeColorText1;
                case MsoThemeColorIndex.msoThemeColorText2:
                    return WdThemeColorIndex.wdThemeColorText2;
                case MsoThemeColorIndex.msoThemeColorMixed:
                case MsoThemeColorIndex.msoNotThemeColor:
                default:
                    return WdThemeColorIndex.wdNotThemeColor;
            }
        }

        /// <summary>
        /// Finds the first open document whose custom property name equals value, ignoring case,
        /// and activates it. Each document becomes the work document in turn so that
        /// GetCustomDocumentProperty reads from it. The finally block restores the previous work
        /// document whether or not a match is found. A null property value counts as empty text.
        /// </summary>
        public override bool ActivateDocumentByProperty(string name, string value)
        {
            var savedWorkDocument = GetWorkDocument();

            try
            {
                foreach (Document cvComp in Application.Documents)
                {
                    SetWorkDocument(cvComp);
                    if (string.Compare((string)GetCustomDocumentProperty(name) ?? string.Empty, value, true) == 0)
                    {
                        cvComp.Activate();
                        return true;
                    }
                }
            }
            finally
            {
                SetWorkDocument(savedWorkDocument);
            }

            return false;
        }

        /// <summary>
        ///     Appends text to a bookmark.
        /// </summary>
        public void AddTextToBookmark(string bookmarkName, string text, bool insertAfter, string styleName,
            string subBookmarkName)
        {
            // range is collapsed and filled with the new text. textRange, a duplicate of the
            // original bookmark range, becomes the bookmark's new extent.
            var range = GetBookmarkRange(bookmarkName);
            var textRange = range.Duplicate;

            object collapse;
            if (insertAfter)
                collapse = wdCollapseEnd;
            else
                collapse = wdCollapseStart;
            // Collapsing to the end or start makes the Text assignment insert rather than replace.
            // After it, the range covers only the inserted text, so the style and sub-bookmark
            // apply to the new text alone.
            range.Collapse(ref collapse);
            range.Text = text;
            if (!string.IsNullOrEmpty(styleName))
            {
                collapse = ResolveStyleName(styleName);
                range.set_Style(ref collapse);
            }

            if (!string.IsNullOrEmpty(subBookmarkName))
                range.Bookmarks.Add(subBookmarkName, range);

            // When appending, the bookmark is widened to end after the new text.
            if (insertAfter)
            {
                textRange.End = range.End;
            }
            else if (!insertAfter)
            {
                // When prepending, other non-empty bookmarks that began where the new text went in
                // are moved to start after it. The target bookmark and the sub-bookmark are left
                // out of this.
                foreach (Bookmark bookmark in Document.Bookmarks)
                    if (bookmark.Start != bookmark.End && bookmark.Start == range.Start &&
                        string.Compare(bookmark.Name, bookmarkName, true) != 0 &&
                        string.Compare(bookmark.Name, subBookmarkName, true) != 0)
                        bookmark.Start = range.End;
            }

            // Adding a bookmark under an existing name moves it, so this redefines the target
            // bookmark over textRange.
            textRange.Bookmarks.Add(bookmarkName, textRange);
        }

        /// <summary>
        ///     Appends a file to the end of the current document.
        /// </summary>
        public void AppendDocument(FileInformation file)
        {
            // A null file does nothing.
            if (file == null) return;

            // The path to open comes from OfficeAddinSettings.GetCachedTemplate for the file.
            var fileName = OfficeAddinSettings.GetCachedTemplate(file);

            // fileFormat is one object slot reused for each by-ref argument: first the collapse
            // direction, then the break type, then the file name.
            object fileFormat = WdCollapseDirection.wdCollapseEnd;
            // Works on the active document, not on Document. A new-page section break is inserted
            // at its end, and the last section receives the appended content.
            var src = Application.ActiveDocument;
            var rng = src.Range();
            rng.Collapse(ref fileFormat);
            fileFormat = wdSectionNewPage;
            rng.InsertBreak(ref fileFormat);
            var sect = rng.Sections.Last;

            // Make sure that the header/footer are not linked to the previous section's header/footer
            foreach (WdHeaderFooterIndex field in Enum.GetValues(typeof(WdHeaderFooterIndex)))
            {
                // Unlinking before clearing keeps the deletion from emptying the previous
                // section's headers and footers, and gives the new section empty ones of its own.
                sect.Headers[field].LinkToPrevious = false;
                sect.Headers[field].Range.Delete();
                sect.Footers[field].LinkToPrevious = false;
                sect.Footers[field].Range.Delete();
            }

            // Page numbering starts again in the appended section.
            sect.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.RestartNumberingAtSection = true;

            // Open Document
            fileFormat = fileName;
            _Document currentDocument = null;
            try
            {
                // Main path: open the file hidden, copy its whole content through the clipboard
                // into the section, then clear the clipboard.
                currentDocument = _officeAddin.WordApplication.Documents.Open(ref fileFormat,
                    AddToRecentFiles: ref ParamFalse, Visible: ref ParamFalse);

                currentDocument.Range().Copy();
                sect.Range.Paste();
                Clipboard.Clear();
            }
            catch (Exception)
            {
                // If opening, copying or pasting throws, the file is inserted with
                // Range.InsertFile instead.
                sect.Range.InsertFile(fileName);
            }
            finally
            {
                // Closes the opened copy and clears the clipboard again, also when the paste
                // failed.
                if (currentDocument != null)
                {
                    Clipboard.Clear();
                    currentDocument.Close(ref ParamFalse);
                }
            }
        }

        public override void BeginWork()
        {
            // The base session starts on every call, but the Word settings below are saved only on
            // the first call of a session.
            base.BeginWork();

            if (fIsInitialized) return;

            // Null marks the option as not captured, so EndWork will not overwrite it.
            WordOptionSmartCutPaste = null;
            try
            {
                WordOptionSmartCutPaste = Application.Options.SmartCutPaste;
                // Word's smart cut-and-paste spacing adjustment stays off for the session.
                Application.Options.SmartCutPaste = false;
            }
            catch
            {
            }


            // Screen updating is saved and then turned off. EndWork restores the saved value.
            fPreviousWordScreenUpdating = WordScreenUpdating;
            WordScreenUpdating = false;

            fIsInitialized = true;
        }

        /// <summary>
        ///     Checks if the bookmark exists.
        /// </summary>
        public bool BookmarkExists(string name)
        {
            // Returns false when there is no work document. The outcome is also stored through
            // Result.
            var success = false;

            if (Document != null)
                success = Document.Bookmarks.Exists(name);

            return Result(success);
        }

        public override void CleanDynamicToolbarAddinList()
        {
            try
            {
                // Deletes add-in entries that live in the dynamic toolbar folder but are no longer
                // installed. Paths are compared case-insensitively, and any error ends the sweep
                // silently.
                foreach (AddIn addin in Application.AddIns)
                    if (string.Compare(addin.Path, OfficeAddinSettings.FolderDynamicToolbar, true) == 0 &&
                        !addin.Installed)
                        addin.Delete();
            }
            catch
            {
            }
        }

        /// <summary>
        ///     Clears a bookmark content and optionally keeps the bookmark.
        /// </summary>
        public void ClearBookmark(string name, bool keepBookmark)
        {
            // A missing bookmark records a false result and changes nothing.
            var bookmark = GetBookmark(name);

            if (bookmark == null)
            {
                Result(false);
                return;
            }

            // Field codes are displayed during the deletion. The earlier setting is put back in
            // finally, even if the deletion throws.
            var fPreviousShowFieldCodes = ActiveWindow.View.ShowFieldCodes;
            ActiveWindow.View.ShowFieldCodes = true;
            try
            {
                if (!bookmark.Empty)
                {
                    var textRange = bookmark.Range;

                    // Deleting the range removes the bookmark along with its content, so it is
                    // re-added on the collapsed range when it must stay.
                    textRange.Delete(ref DefaultValue, ref DefaultValue);
                    if (keepBookmark)
                        textRange.Bookmarks.Add(name, textRange);
                }
                else if (!keepBookmark)
                {
                    // An empty bookmark is removed only when it should not be kept.
                    // DeleteBookmark's own result is then overwritten by the final Result(true).
                    DeleteBookmark(name);
                }
            }
            finally
            {
                ActiveWindow.View.ShowFieldCodes = fPreviousShowFieldCodes;
            }

            Result(true);
        }

        public WdColor ConvertColor(string color)
        {
            // Blank input means automatic colour.
            if (string.IsNullOrWhiteSpace(color))
                return WdColor.wdColorAutomatic;

            // A plain integer is taken as a raw WdColor value.
            if (int.TryParse(color, out var intColor))
                return (WdColor)intColor;
            
            var themeColor = color;
            var colorPercent = 0;
            // Otherwise the text is a theme name with an optional tint after one comma. Example:
            // "accent2,40" gives theme Accent2 with tint 40, which CalculateColor turns into 255 -
            // 102 = 153 for the low byte. A non-numeric tint counts as 0, and text with more than
            // one comma is used whole as the name.
            var colorSpec = color.Split(',');
            if (colorSpec.Length == 2)
            {
                themeColor = colorSpec[0];
                if (!int.TryParse(colorSpec[1], out colorPercent))
                    colorPercent = 0;
            }

            // Unknown theme names end up as Accent1 through ConvertThemeColorIndex.
            return CalculateColor(ConvertThemeColorIndex(themeColor), colorPercent);
        }

        public WdLanguageID ConvertLanguage(string culture)
        {
            // Uses the culture's LCID as the Word language id. An unknown culture name makes the
            // CultureInfo constructor throw.
            return (WdLanguageID)new CultureInfo(culture).LCID;
        }

        public MsoThemeColorIndex ConvertThemeColorIndex(string color)
        {
            // Matching is case-insensitive through ToLower. Background and text names are not
            // recognised, and anything unmatched falls back to Accent1.
            switch (color.ToLower())
            {
                case "accent1":
                    return MsoThemeColorIndex.msoThemeColorAccent1;
                case "accent2":
                    return MsoThemeColorIndex.msoThemeColorAccent2;
                case "accent3":
                    return MsoThemeColorIndex.msoThemeColorAccent3;
                case "accent4":
                    return MsoThemeColorIndex.msoThemeColorAccent4;
                case "accent5":
                    return MsoThemeColorIndex.msoThemeColorAccent5;
                case "accent6":
                    return MsoThemeColorIndex.msoThemeColorAccent6;
                case "dark1":
                    return MsoThemeColorIndex.msoThemeColorDark1;
                case "dark2":
                    return MsoThemeColorIndex.msoThemeColorDark2;
                case "followedhyperlink":
                    return MsoThemeColorIndex.msoThemeColorFollowedHyperlink;
                case "hyperlink":
                    return MsoThemeColorIndex.msoThemeColorHyperlink;
                case "light1":
                    return MsoThemeColorIndex.msoThemeColorLight1;
                case "light2":
                    return MsoThemeColorIndex.msoThemeColorLight2;
                default:
                    return MsoThemeColorIndex.msoThemeColorAccent1;
            }
        }


        /// <summary>
        ///     Creates a bookmark out of the selection.
        /// </summary>
        public void CreateBookmark(string name)
        {
            // Without a selection nothing happens, and no result is recorded.
            if (Selection == null) return;

            Selection.Bookmarks.Add(name);
        }


        /// <summary>
        ///     Creates a new default document using the DefaultDocument macro or application settings.
        /// </summary>
        public override void CreateDefaultDocument()
        {
            try
            {
                // Runs the presentation layer's DefaultDocument command through the add-in, then
                // adopts whatever document is active as the work document.
                _officeAddin.ExecuteFunc(() => _officeAddin.PresentationLayer.Execute("\\DefaultDocument", null, null, true));
                SetWorkDocument();
            }
            catch
            {
                // Any failure of that command falls back to a blank document built from Word's
                // defaults.
                NewDocument();
            }
        }

        /// <summary>
        ///     Sets the print view and the zoom percentage from the toolbar options
        /// </summary>
        public override void DefaultView()
        {
            // Skipped when no documents are open or while a protected-view window is active.
            if (DocumentCount == 0) return;

            if (ActiveProtectedViewWindow != null) return;

            ActiveWindow.View.Type = WdViewType.wdPrintView;

            // A zoom option of -1 leaves the zoom unchanged. Other values go through SetZoom,
            // which clamps them to 10..500.
            var zoomPercentage = OfficeAddin.Instance.DynamicToolbar.Options.WordZoomPercentage;
            if (zoomPercentage != -1) SetZoom(zoomPercentage);
        }

        /// <summary>
        ///     Deletes a selected item count unit location to the left or right of the selection.
        /// </summary>
        /// <param name="unit" EnumType="Microsoft.Office.Interop.Word.WdUnits"></param>
        public void Delete(int unit, [DefaultValue(1)] int count)
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            // unit is cast to WdUnits and count is passed as given. Word's Selection.Delete
            // deletes forward for a positive count and backward for a negative one.
            object oUnit = (WdUnits)unit;
            object oCount = count;
            Selection.Delete(ref oUnit, ref oCount);

            Result(true);
        }

        /// <summary>
        ///     Deletes a bookmark.
        /// </summary>
        public void DeleteBookmark(string name)
        {
            var bookmark = GetBookmark(name);

            if (bookmark == null)
            {
                Result(false);
                return;
            }

            bookmark.Delete();

            Result(true);
        }

        /// <summary>
        ///     Deletes the current selection
        /// </summary>
        public void DeleteSelection()
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            Selection.Delete(ref DefaultValue, ref DefaultValue);

            Result(true);
        }

        public void DeleteShape(string name)
        {
            // Deletes every shape named exactly name, whether it sits in the main body or in the
            // first section's primary header.
            foreach (Shape s in GetShapesByName(name, TextMatch.Exact))
                s.Delete();
        }

        /// <summary>
        ///     Deletes the selected table.
        /// </summary>
        public void DeleteTable()
        {
            // Uses the range of the application selection.
            DeleteTableByRange(Selection.Range);
        }

        /// <summary>
        ///     Deletes the table that contains the bookmark.
        /// </summary>
        public void DeleteTableByBookmark(string name, [DefaultValue(true)] bool keepBookmark)
        {
            // Deleting the table can take the bookmark with it. With keepBookmark set, the
            // bookmark is re-added on the range returned by DeleteTableByRange. Otherwise
            // DeleteBookmark removes whatever remains and records its own result.
            var range = DeleteTableByRange(GetBookmarkRange(name));
            if (range != null)
            {
                if (keepBookmark)
                    range.Bookmarks.Add(name, range);
                else
                    DeleteBookmark(name);
            }
        }

        /// <summary>
        ///     Delete the table row where the selection is
        /// </summary>
        public void DeleteTableRow()
        {
            DeleteTableRowByRange(Selection.Range);
        }

        /// <summary>
        ///     Deletes the table row that contains the bookmark.
        /// </summary>
        public void DeleteTableRowByBookmark(string name)
        {
            // Records a false result when the bookmark is missing or is not inside a table.
            DeleteTableRowByRange(GetBookmarkRange(name));
        }

        public bool DisableProtection()
        {
            // An empty password is passed, which fits documents protected without one.
            return DisableProtection(string.Empty);
        }

        public bool DisableProtection(string password)
        {
            // A document that is already unprotected, or no work document at all, counts as
            // success without calling Unprotect.
            if (ProtectionType == WdProtectionType.wdNoProtection) return true;

            try
            {
                object passwd = password;
                Document.Unprotect(ref passwd);

                return true;
            }
            catch
            {
                // A wrong password or any other Unprotect failure returns false instead of
                // throwing.
                return false;
            }
        }

        /// <summary>
        ///     Stops the track changes functionality on the current document.
        /// </summary>
        public void DisableTrackRevisions()
        {
            if (Document != null)
                Document.TrackRevisions = false;
        }

        /// <summary>
        ///     Enables the document protection.
        /// </summary>
        public bool EnableProtection(WdProtectionType protectionType, bool keepValues, string password)
        {
            if (Document == null) return false;

            try
            {
                object missing = Type.Missing;
                // keepValues is passed as Protect's NoReset argument, so form field values are
                // kept rather than reset.
                object oNoReset = keepValues;

                // A null password becomes empty text.
                object pwd = (password != null) ? password : string.Empty;
                Document.Protect(protectionType, ref oNoReset, ref pwd, ref missing, ref missing);

                return true;
            }
            catch
            {
                // Any Protect failure is reported as false.
                return false;
            }
        }

        /// <summary>
        ///     Starts the track changes functionality on the current document.
        /// </summary>
        public void EnableTrackRevisions()
        {
            if (Document != null)
                Document.TrackRevisions = true;
        }

        /// <summary>
        ///     Uninitializes the WordDispatcher.
        /// </summary>
        public override void EndWork()
        {
            // The base session ends on every call. Word settings are restored only when BeginWork
            // initialised them.
            base.EndWork();

            if (!fIsInitialized) return;

            try
            {
                // Restore word settings
                try
                {
                    // Restores the SmartCutPaste value captured by BeginWork. Failures here are
                    // ignored.
                    if (WordOptionSmartCutPaste != null) Application.Options.SmartCutPaste = WordOptionSmartCutPaste.Value;
                }
                catch
                {
                }
                if (DocumentCount > 0)
                {
                    // With documents open, the default view and zoom are applied again. After
                    // NewDocument(FileInformation), the attached template of the work document is
                    // also cleared.
                    DefaultView();

                    if (fMustDetachTemplate)
                    {
                        object nullTemplate = null;
                        if (Document != null)
                            Document.set_AttachedTemplate(ref nullTemplate);
                    }
                }
            }
            finally
            {
                // Runs even if restoring fails, so the next BeginWork starts a fresh session and
                // screen updating returns to its value from before the session.
                fMustDetachTemplate = false;
                fIsInitialized = false;
                WordScreenUpdating = fPreviousWordScreenUpdating;
            }
        }

        public override DocumentProperties GetActiveCustomDocumentProperties()
        {
            // Reads from the active document, unlike GetCustomDocumentProperties, which reads from
            // the work document.
            if (ActiveDocument == null) return null;
            return ActiveDocument.CustomDocumentProperties as DocumentProperties;
        }
        
        public string GetActiveDocumentAsBase64(ExportFormat exportFormat)
        {
            // The exported file goes to a random temp path. finally deletes it after its bytes are
            // read.
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Document activeDocument = null;
            Document ooxmlDocument = null;
            Documents documents = null;
            try
            {
                activeDocument = Application.ActiveDocument;

                switch (exportFormat)
                {
                    case ExportFormat.Office:
                        // Office export: the active document's flat WordOpenXML is written to a
                        // second temp file, and a hidden document is created from it with
                        // Documents.Add. That document is saved to fileName in SaveAs2's default
                        // format and closed. The XML file is deleted in the inner finally.
                        var ooxmlFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                        try
                        {
                            File.WriteAllText(ooxmlFileName, activeDocument.WordOpenXML);
                            documents = Application.Documents;
                            ooxmlDocument = documents.Add(ooxmlFileName, Visible: false);
                            ((_Document)ooxmlDocument).SaveAs2(fileName, AddToRecentFiles: MsoTriState.msoFalse);
                            ((_Document)ooxmlDocument).Close();
                        }
                        finally
                        {
                            File.Delete(ooxmlFileName);
                        }
                        break;
                    case ExportFormat.Pdf:
                    case ExportFormat.PdfA:
                        var isPdfA = exportFormat == ExportFormat.PdfA;
                        // Exports the whole document as PDF optimised for print. The final
                        // argument requests ISO 19005-1 (PDF/A) output only when PdfA was asked
                        // for.
                        activeDocument.ExportAsFixedFormat(fileName, WdExportFormat.wdExportFormatPDF, false,
                            WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange.wdExportAllDocument, 1, 1,
                            WdExportItem.wdExportDocumentContent, false, true,
                            WdExportCreateBookmarks.wdExportCreateNoBookmarks, true, true, isPdfA);
                        break;
                }

                // Any other format value writes no file, so ReadAllBytes throws before the cleanup
                // in finally runs.
                return Convert.ToBase64String(File.ReadAllBytes(fileName));
            }
            finally
            {
                // COM references are released in finally, whichever path was taken.
                documents.TryReleaseComObject();
                ooxmlDocument.TryReleaseComObject();
                activeDocument.TryReleaseComObject();
                File.Delete(fileName);
            }
        }

        public string GetActiveDocumentFileName()
        {
            Document activeDocument = null;
            try
            {
                // Returns the name without its folder; GetActiveDocumentFilePath returns the full
                // path. Both release the COM reference afterwards.
                activeDocument = Application.ActiveDocument;
                return activeDocument.Name;
            }
            finally
            {
                activeDocument.TryReleaseComObject();
            }
        }

        public string GetActiveDocumentFilePath()
        {
            Document activeDocument = null;
            try
            {
                activeDocument = Application.ActiveDocument;
                return activeDocument.FullName;
            }
            finally
            {
                activeDocument.TryReleaseComObject();
            }
        }

        /// <summary>
        ///     Returns the name of the activate printer.
        /// </summary>
        /// <returns>Returns the name of the activate printer</returns>
        public string GetActivePrinter()
        {
            return Application.ActivePrinter;
        }

        /// <summary>
        ///     Gets the parent frame or host frame that contains the Word Document Window associated with the Document.
        /// </summary>
        public override object GetActiveTaskPaneHost()
        {
            try
            {
                _Document doc = ActiveDocument;
                // Uses the active document's own window. The fallback ActiveWindow is itself null
                // when there is no active document, so the result is then null.
                var tph = doc != null ? doc.ActiveWindow : ActiveWindow;

                OfficeAddinLogger.Logger.Information($"GetActiveTaskPaneHost = {tph?.Caption ?? "null"}");

                return tph;
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as no host.
                OfficeAddinLogger.Logger.Error($"GetActiveTaskPaneHost Exception: {ex.Message}");

                return null;
            }
        }

        /// <summary>
        ///     Gets the value for a Bookmark.
        /// </summary>
        public string GetBookmarkText(string bookmarkName)
        {
            // Null when the name is empty or the bookmark does not exist.
            return GetBookmarkRange(bookmarkName)?.Text;
        }

        /// <summary>
        ///     Returns the local name of the built-in style with the name, e.g. "heading1"; other names
        ///     are returned as given.
        /// </summary>
        public string GetBuiltInStyleName(string name)
        {
            // Goes through GetStyleName. A name recognised by WordBuiltInStyles gives that style's
            // local name in the work document, and anything else passes through ResolveStyleName.
            return GetStyleName(name, Document);
        }

        public override DocumentProperties GetBuiltInDocumentProperties()
        {
            if (Document == null) return null;

            return Document.BuiltInDocumentProperties as DocumentProperties;
        }

        public override CommandBars GetCommandBars()
        {
            return Application.CommandBars;
        }


        public override MetaProperties GetContentTypeProperties()
        {
            return Document?.ContentTypeProperties;
        }

        /// <summary>
        ///     Returns the CustomDocumentProperties object that contains all the custom document properties that have been updated
        ///     or deleted since the document was last saved.
        /// </summary>
        public override DocumentProperties GetCustomDocumentProperties()
        {
            if (Document == null) return null;
            return Document.CustomDocumentProperties as DocumentProperties;
        }

        public override string GetCustomXmlPartById(string id)
        {
            // An unknown id gives empty text rather than null.
            var xmlpart = Document.CustomXMLParts.SelectByID(id);
            if (xmlpart != null)
                return xmlpart.XML;

            return string.Empty;
        }


        /// <summary>
        ///     Returns the Document file name.
        /// </summary>
        public override string GetDocumentFileName()
        {
            // Returns the full path, or null without a work document. GetDocumentName returns
            // empty text in that case instead.
            if (Document != null)
                return Document.FullName;

            return null;
        }

        public string GetDocumentInformation()
        {
            // Stored as a single document variable, paired with SetDocumentInformation.
            return GetVariableValue("eDbsDocumentInfo");
        }

        /// <summary>
        ///     Returns the Document name.
        /// </summary>
        public override string GetDocumentName()
        {
            if (Document != null)
                return Document.Name;

            return string.Empty;
        }

        public override string GetDynamicToolbarLoadedAddins()
        {
            try
            {
                var loaded = new List<string>();
                // Lists the templates loaded from the dynamic toolbar folder, one per line.
                foreach (Template template in Application.Templates)
                    if (string.Compare(template.Path, OfficeAddinSettings.FolderDynamicToolbar, true) == 0)
                    {
                        // The version is looked up in the template's custom properties under three
                        // names in turn, and the first non-blank one wins. With version 3.1 the
                        // entry reads "Name (v3.1)". Without any version, only the cleaned name is
                        // listed.
                        dynamic version = GetCustomDocumentProperty("Version", template.CustomDocumentProperties);
                        if (string.IsNullOrWhiteSpace(version))
                            version = GetCustomDocumentProperty("TemplateVersion", template.CustomDocumentProperties);
                        if (string.IsNullOrWhiteSpace(version))
                            version = GetCustomDocumentProperty("SystemVersion", template.CustomDocumentProperties);

                        var templateName = _officeAddin.DynamicToolbar.GetCleanAddinName(template.Name);
                        if (string.IsNullOrWhiteSpace(version))
                            loaded.Add(templateName);
                        else
                            loaded.Add(string.Format("{0} (v{1})", templateName, version));
                    }

                return string.Join(Environment.NewLine, loaded.ToArray());
            }
            catch
            {
                // Any error yields empty text rather than a partial list.
                return string.Empty;
            }
        }

        public Microsoft.Office.Core.FileDialog GetFileDialog(MsoFileDialogType dialogType)
        {
            return Application.FileDialog[dialogType];
        }

        public string GetOoXml()
        {
            var range = WordSelectionRange();
            // Without a selection in the work document's window, the XML of the whole work
            // document is returned.
            if (range == null) return Document.WordOpenXML;
            return range.WordOpenXML;
        }

        /// <summary>
        ///     Gets the print dialog.
        /// </summary>
        public Dialog GetPrintDialog()
        {
            // Null without a work document. Otherwise returns Word's File Print dialog, not yet
            // shown.
            if (Document == null) return null;

            return Application.Dialogs[WdWordDialog.wdDialogFilePrint];
        }

        public override byte[] GetSelection()
        {
            var range = WordSelectionRange();

            // Returns an empty array when the work document has no selection.
            if (range == null) return new byte[0];

            // From Office2007 on, the selection's WordOpenXML is returned as UTF-16 bytes.
            if (OfficeVersion >= OfficeVersion.Office2007)
                return Encoding.Unicode.GetBytes(range.WordOpenXML);

            string fileName = string.Empty;
            try
            {
                object oMissing = Type.Missing;
                // Earlier versions: the formatted selection is copied into a new document, which
                // is saved to a random temp file in its default format and closed. The file's
                // bytes are returned, and finally deletes the file.
                var dstDoc = (_Document)Application.Documents.Add(ref DefaultValue, ref DefaultValue, ref DefaultValue, ref ParamFalse);

                dstDoc.Range(ref oMissing, ref oMissing).FormattedText = range.FormattedText;
                fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                object oFileName = fileName;
                dstDoc.SaveAs(ref oFileName, ref DefaultValue, ref DefaultValue, ref DefaultValue, ref ParamFalse,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing);
                dstDoc.Close(ref oMissing, ref oMissing, ref oMissing);

                return File.ReadAllBytes(fileName);
            }
            finally
            {
                if (!string.IsNullOrEmpty(fileName))
                    File.Delete(fileName);
            }
        }

        public string GetSelectionStyleName()
        {
            if (Selection == null) return null;

            try
            {
                // Returns the local name of the selection's style. Null if there is no selection
                // or the style cannot be read as a Style.
                return (Selection.get_Style() as Style).NameLocal;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        ///     Returns the style of the work document with the (resolved) name, or null.
        /// </summary>
        public Style GetStyle(string name)
        {
            if (Document == null) return null;

            // The name is resolved first, where a leading @ means a built-in style. It is then
            // matched against local style names, ignoring case.
            var styleName = ResolveStyleName(name);
            return Document.Styles.OfType<Style>()
                .FirstOrDefault(s => string.Equals(s.NameLocal, styleName, StringComparison.OrdinalIgnoreCase));
        }

        public string GetStyleName(string name)
        {
            return GetStyleName(name, Document);
        }

        /// <summary>
        ///     Gets the value of a variable.
        /// </summary>
        public string GetVariableValue(string name)
        {
            var var = GetVariable(name);
            // A missing variable reads as empty text, so callers cannot tell it apart from an
            // empty value. VariableExists makes that distinction.
            if (var == null)
                return string.Empty;

            return var.Value;
        }

        public void GotoBookmark(string bookmarkName)
        {
            var range = GetBookmarkRange(bookmarkName);

            if (range == null)
            {
                Result(false);
                return;
            }

            // Selects the whole bookmark range and records the outcome.
            range.Select();

            Result(true);
        }

        public void GotoEndOfBookmark(string name)
        {
            if (BookmarkExists(name))
            {
                GotoBookmark(name);
                // After GotoBookmark the selection is the bookmark range, so collapsing puts the
                // cursor after its last character. A missing bookmark leaves the selection
                // unchanged.
                Selection.Collapse(ref wdCollapseEnd);
            }
        }

        public void GotoStartOfBookmark(string name)
        {
            if (BookmarkExists(name))
            {
                GotoBookmark(name);
                // As above, but the cursor ends up before the bookmark's first character.
                Selection.Collapse(ref wdCollapseStart);
            }
        }

        public override bool HasActiveDocument()
        {
            return ActiveDocument != null;
        }

        public override bool HasActiveWindow()
        {
            return ActiveWindow != null;
        }

        /// <summary>
        ///     Gets a boolean indicating whether the active document has any index, TOA, TOC or TOF field.
        /// </summary>
        public bool HasIndexes()
        {
            if (Document == null) return false;

            // The non-short-circuit | queries all four collections even once one is found to be
            // non-empty.
            return Document.TablesOfAuthorities.Count > 0 | Document.TablesOfContents.Count > 0 |
                   Document.TablesOfFigures.Count > 0 | Document.Indexes.Count > 0;
        }

        public override bool HasMetaInformation(string name)
        {
            // Checks only the first variable. Split values written by WriteMetaInformation keep
            // the bare name for their first part.
            return VariableExists(name);
        }

        /// <summary>
        ///     Returns a boolean value indicating whether the application has opened documents.
        /// </summary>
        public bool HasOpenDocuments()
        {
            return Application.Documents.Count > 0;
        }

        /// <summary>
        ///     Returns information about the text at the cursor position.
        /// </summary>
        public object Information(WdInformation information)
        {
            return Information(Selection.Range, information);
        }

        /// <summary>
        ///     Returns information about the specified text.
        /// </summary>
        public object Information(Range range, WdInformation information)
        {
            // Null for a null range. Otherwise returns Word's Information value for the requested
            // item, boxed as object.
            if (range == null) return null;

            return range.Information[information];
        }

        /// <summary>
        ///     Inserts a document in the active document.
        /// </summary>
        public void InsertDocument(FileInformation file, string tag, DynamicContentInformation dci)
        {
            // A null file does nothing.
            if (file == null) return;

            // With no document open, a default one is created first. The active document then
            // becomes the work document.
            if (Application.Documents.Count == 0)
                CreateDefaultDocument();

            SetWorkDocument();

            // A tag names a bookmark, and the cursor is placed at that bookmark's end.
            if (!string.IsNullOrEmpty(tag))
                SelectBookmark(tag);

            // The default view is applied only when the cursor is in the main text story, not in
            // headers, footers or other stories.
            if (Selection.StoryType == WdStoryType.wdMainTextStory)
                DefaultView();

            // Moves the cursor out of any content control so the file does not land inside it.
            ValidateInsertionPoint(false);

            if (dci != null && dci.InsertParagraphBefore) Application.Selection.TypeParagraph();

            var fileName = OfficeAddinSettings.GetCachedTemplate(file);

            // Inserts the cached copy of the file at the cursor. The optional paragraph marks
            // before and after come from the dynamic content information.
            Application.Selection.InsertFile(fileName);

            if (dci != null && dci.InsertParagraphAfter) Application.Selection.TypeParagraph();

            // If after picture paragraph exists then remove it
            if (Application.Selection.Paragraphs.Last.Range.Characters.Count == 1)
            {
                // The test above catches a trailing paragraph that holds only its paragraph mark.
                // Inside a table, the character before the last one is deleted; elsewhere, the
                // selection is deleted. If the end of the selection did not move, the cursor steps
                // one character left.
                var prev = Application.Selection.Paragraphs.Last.Previous();
                var selEnd = Application.Selection.End;
                if (Application.Selection.Information[WdInformation.wdWithInTable])
                    Application.Selection.Characters.Last.Previous().Delete();
                else
                    Application.Selection.Delete();
                if (selEnd == Application.Selection.End)
                    Application.Selection.MoveLeft();
                // When the paragraph before was also empty, a fixed marker bookmark is placed at
                // the selection.
                if (prev != null && prev.Range.Characters.Count == 1) Application.Selection.Bookmarks.Add("galvato_pgblock");
            }
        }

        public void InsertDocument(FileInformation file, string tag)
        {
            InsertDocument(file, tag, (DynamicContentInformation)null);
        }

        /// <summary>
        ///     Inserts a document at a bookmark (tag should be the tag) using serialized dynamic content information.
        /// </summary>
        public void InsertDocument(FileInformation file, string tag, string data)
        {
            DynamicContentInformation dci = null;
            try
            {
                // Malformed data is ignored and the insert goes ahead without dynamic content
                // information, so no extra paragraph marks are typed.
                dci = DynamicSerializer.DeserializeObject<DynamicContentInformation>(data);
            }
            catch
            {
            }

            InsertDocument(file, tag, dci);
        }

        /// <summary>
        ///     Inserts a dynamic content at a bookmark (tag should be the tag).
        /// </summary>
        public void InsertDynamicContent(FileInformation file, string tag, string data)
        {
            if (file == null) return;

            // Unlike InsertDocument, this refuses empty data with a message box.
            if (string.IsNullOrEmpty(data))
            {
                MessageBox.Show("InsertDynamic: data cannot not be empty");
                return;
            }

            if (Application.Documents.Count == 0)
                CreateDefaultDocument();

            SetWorkDocument();

            if (!string.IsNullOrEmpty(tag))
                SelectBookmark(tag);

            // Deserialisation errors here are not caught. If the cursor is in a content control,
            // its outermost control is reused and refilled. The cursor is then not moved out of
            // it, and no paragraph marks are added around it.
            var dci = DynamicSerializer.DeserializeObject<DynamicContentInformation>(data);
            var ctrl = GetContentControl(dci);

            ValidateInsertionPoint(ctrl != null);

            if (ctrl == null && dci != null && dci.InsertParagraphBefore)
                Application.Selection.TypeParagraph();

            var fileName = OfficeAddinSettings.GetCachedTemplate(file);

            // Fills the control, new or reused, with the file and stores the serialised
            // information in document variables.
            InsertContentControl(ctrl, dci, fileName);

            if (ctrl == null && dci != null && dci.InsertParagraphAfter)
            {
                // After a new control, a paragraph goes after it. MoveOutsideContentControl
                // already types one paragraph mark past the control's end, and one more is typed
                // here.
                ctrl = GetContentControl(Application.Selection.Range);
                if (ctrl != null)
                    MoveOutsideContentControl(ctrl.Range);
                Application.Selection.TypeParagraph();
            }
        }

        /// <summary>
        ///     Inserts a word field at the current location.
        /// </summary>
        public void InsertField(int fieldType, string text, bool preserveFormatting)
        {
            // Field codes keep their default display.
            InsertFieldInternal(fieldType, text, preserveFormatting, false);
        }

        /// <summary>
        ///     Inserts a free field at the current position.
        /// </summary>
        public void InsertFreeField(string text)
        {
            // An empty field type makes text the entire field code.
            InsertField((int)WdFieldType.wdFieldEmpty, text, false);
        }

        public void InsertInlineShape(byte[] imageData, double width, double height, bool lockAspectRatio)
        {
            if (Document == null) return;
            // Empty data inserts nothing.
            if (imageData.Length == 0) return;

            // Word inserts pictures from a file path, so the bytes go through a random temp file
            // that finally deletes.
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                File.WriteAllBytes(fileName, imageData);
                InsertInlineShape(fileName, width, height, lockAspectRatio);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        /// <summary>
        ///     Inserts a paragraph mark at the selection.
        /// </summary>
        public void InsertParagraph()
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            Selection.TypeParagraph();

            Result(true);
        }

        /// <summary>
        ///     Inserts a text at the selection.
        /// </summary>
        public void InsertText(string text, string styleName, string bookmarkName)
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            // Null text types nothing but still counts as success.
            Selection.TypeText(text ?? string.Empty);

            // After TypeText the selection is an insertion point after the typed text. Its range
            // is collapsed to that point and its start moved back by the text's length, so the
            // range covers exactly the new text. Example: "Hello" moves the start back 5
            // characters.
            var range = Selection.Range;
#pragma warning disable IDE0059 // Unnecessary assignment of a value
            range.Collapse(ref wdCollapseEnd);
#pragma warning restore IDE0059 // Unnecessary assignment of a value

            object wdCharacter = WdUnits.wdCharacter;
            object lenght = -(text ?? string.Empty).Length;
            range.MoveStart(ref wdCharacter, ref lenght);

            // The bookmark is added over the typed text, and then the resolved style is applied to
            // it.
            if (!string.IsNullOrEmpty(bookmarkName))
                range.Bookmarks.Add(bookmarkName);

            if (!string.IsNullOrEmpty(styleName))
            {
                wdCharacter = ResolveStyleName(styleName);
                range.set_Style(ref wdCharacter);
            }

            Result(true);
        }

        /// <summary>
        ///     Inserts a watermark at the beginning of the current word document.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public void InsertWatermark(string text, string fontName, float fontSize, int position, byte red, byte green,
            byte blue)
        {
            // Always throws NotSupportedException.
            throw new NotSupportedException("MicrosoftWordDispatcher: InsertWatermark not implemented.");
        }

        /// <summary>
        ///     Inserts XML contents in the active document.
        /// </summary>
        public void InsertXml(string xmlData)
        {
            // Goes through the add-in's Word dispatcher to the active document. InsertXML on the
            // whole-document range replaces the document's content with the XML.
            var doc = _officeAddin.WordDispatcher.ActiveDocument;
            dynamic range = doc.Range();
            range.InsertXml(xmlData);
        }

        public void InsertXmlOnSelection(string xml)
        {
            object wdCollapse;
            // Without a selection, the XML is inserted at the end of the active document.
            // Otherwise it goes in at the selection.
            if (Selection == null)
            {
                wdCollapse = WdCollapseDirection.wdCollapseEnd;
                var range = Application.ActiveDocument.Range();
                range.Collapse(ref wdCollapse);
                range.InsertXML(xml);
            }
            else
            {
                Selection.InsertXML(xml);
            }
        }

        public bool IsActiveDocumentSaved()
        {
            Document activeDocument = null;
            try
            {
                activeDocument = Application.ActiveDocument;
                // Saved is false when there are unsaved changes. The COM reference is released
                // afterwards.
                return activeDocument.Saved;
            }
            finally
            {
                activeDocument.TryReleaseComObject();
            }
        }

        /// <summary>
        ///     Checks if the Addin is already loaded.
        /// </summary>
        public bool IsAddinLoaded(string path, out AddIn foundAddin)
        {
            // An add-in matches when its folder and file name, combined, equal path ignoring case
            // and it is installed. Registered but uninstalled entries do not count.
            foreach (AddIn addin in Application.AddIns)
                if (string.Compare(Path.Combine(addin.Path, addin.Name), path, true) == 0 && addin.Installed)
                {
                    foundAddin = addin;
                    return true;
                }

            foundAddin = null;
            return false;
        }

        public override bool IsProtectedDocument(bool checkSelection)
        {
            if (Document == null) return false;

            try
            {
                // Unprotected documents are never reported as protected.
                if (Document.ProtectionType == WdProtectionType.wdNoProtection) return false;

                // For form-field protection with checkSelection set, the answer is whether the
                // first section of the selection is actually protected for forms, so unprotected
                // sections count as editable.
                if (checkSelection && Document.ProtectionType == WdProtectionType.wdAllowOnlyFormFields)
                    return Document.ActiveWindow.Selection.Sections.First.ProtectedForForms;

                return true;
            }
            catch
            {
            }

            // COM errors count as not protected.
            return false;
        }

        public override bool IsReadOnlyDocument()
        {
            if (Document == null) return false;

            try
            {
                return Document.ReadOnly;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        ///     Loads Addin's in the Application.
        /// </summary>
        public override string[] LoadAddins(string[] addins)
        {
            var notLoadedAddins = new List<string>();

            AddIn existingAddin;
            foreach (var addin in addins)
                try
                {
                    // Add-ins already installed are skipped, and the others are added and
                    // installed. Failures are collected by file name and returned, so an empty
                    // array means every add-in loaded.
                    if (!IsAddinLoaded(addin, out existingAddin))
                        Application.AddIns.Add(addin, true);
                }
                catch
                {
                    notLoadedAddins.Add(Path.GetFileName(addin));
                }

            return notLoadedAddins.ToArray();
        }

        /// <summary>
        ///     Merges edited Word documents into a single Word document.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public void Merge()
        {
            // Always throws NotSupportedException.
            throw new NotSupportedException("MicrosoftWordDispatcher: Merge is not implemented.");
        }

        /// <summary>
        ///     Moves the active window or pane down a specified number of lines, paragraphs, or windows.
        ///     If a selection is active, or if the SelContract() method has just been called, the selection is cancelled and the
        ///     insertion point is collapsed.
        /// </summary>
        /// <param name="unit" EnumType="Microsoft.Office.Interop.Word.WdUnits"></param>
        public void MoveDown(int unit, [DefaultValue(1)] int count, [DefaultValue(false)] bool extendSelection)
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            // Exceptions from Word are caught and recorded as a false result instead of
            // propagating.
            object oUnit = unit;
            object oCount = (WdUnits)count;
            object oExtendSelection = extendSelection;
            try
            {
                Selection.MoveDown(ref oUnit, ref oCount, ref oExtendSelection);
                Result(true);
            }
            catch
            {
                Result(false);
            }
        }

        /// <summary>
        ///     Collapses a selection to its start point, and then moves the collapsed selection a specified number of unit
        ///     locations to the left.
        /// </summary>
        /// <param name="unit" EnumType="Microsoft.Office.Interop.Word.WdUnits"></param>
        public void MoveLeft(int unit, [DefaultValue(1)] int count, [DefaultValue(false)] bool extendSelection)
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            // A Word failure ends in Result(false); after the null check the method does not
            // throw.
            object oUnit = unit;
            object oCount = (WdUnits)count;
            object oExtendSelection = extendSelection;
            try
            {
                Selection.MoveLeft(ref oUnit, ref oCount, ref oExtendSelection);
                Result(true);
            }
            catch
            {
                Result(false);
            }
        }


        /// <summary>
        ///     Collapses the selection to its ending point, then moves the collapsed selection a specified number of unit
        ///     locations to the right
        /// </summary>
        /// <param name="unit" EnumType="Microsoft.Office.Interop.Word.WdUnits"></param>
        public void MoveRight(int unit, [DefaultValue(1)] int count, [DefaultValue(false)] bool extendSelection)
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            // Same error handling as MoveLeft: any Word exception is stored as a false result.
            object oUnit = unit;
            object oCount = (WdUnits)count;
            object oExtendSelection = extendSelection;
            try
            {
                Selection.MoveRight(ref oUnit, ref oCount, ref oExtendSelection);
                Result(true);
            }
            catch
            {
                Result(false);
            }
        }

        /// <summary>
        ///     Moves the active window or pane up a specified number of lines, paragraphs, or windows. If a selection is active,
        ///     or if the SelContract() method has just been called, the selection is cancelled and the insertion point is
        ///     collapsed
        /// </summary>
        /// <param name="unit" EnumType="Microsoft.Office.Interop.Word.WdUnits"></param>
        public void MoveUp(int unit, [DefaultValue(1)] int count, [DefaultValue(false)] bool extendSelection)
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            // Word exceptions are caught and recorded through Result, as in the other Move
            // methods.
            object oUnit = unit;
            object oCount = (WdUnits)count;
            object oExtendSelection = extendSelection;
            try
            {
                Selection.MoveUp(ref oUnit, ref oCount, ref oExtendSelection);
                Result(true);
            }
            catch
            {
                Result(false);
            }
        }

        /// <summary>
        ///     Creates a new blank document based on the specified user template.
        /// </summary>
        public override void New(string fileName)
        {
            // An empty or null template path is rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");

            object oFileName = fileName;
            object oMissing = Type.Missing;
            // The new document becomes the work document directly, and _documentFullName keeps its
            // previous value.
            Document = Application.Documents.Add(ref oFileName, ref oMissing, ref oMissing, ref oMissing);
        }

        /// <summary>
        ///     Creates a new blank document using the setting from the word document.
        /// </summary>
        public override void New()
        {
            NewDocument();
        }

        /// <summary>
        ///     Creates a new document based on a attached template.
        /// </summary>
        public override void New(FileInformation file)
        {
            NewDocument(file);
        }

        /// <summary>
        ///     Creates a new blank document.
        /// </summary>
        public void NewDocument()
        {
            // A running session is ended and begun again. The previous document's view, template
            // detach and Word options are handled before the switch, and screen updating stays
            // suspended.
            if (fIsInitialized)
            {
                EndWork();
                BeginWork();
            }

            // A blank document built from Word's defaults becomes the work document.
            Document = Application.Documents.Add(ref DefaultValue, ref DefaultValue, ref DefaultValue, ref DefaultValue);
        }

        /// <summary>
        ///     Creates a new document based on a the attached template.
        /// </summary>
        public void NewDocument(FileInformation file)
        {
            if (fIsInitialized)
            {
                EndWork();
                BeginWork();
            }

            // A null file gives a blank document, and the template is not marked for detaching.
            if (file == null)
            {
                object missing = Type.Missing;
                Document = Application.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                return;
            }

            // Creates the document from the cached template copy. When the Office2010 version
            // check passes, the compatibility mode is set to the value shown.
            object fileName = OfficeAddinSettings.GetCachedTemplate(file);
            Document = Application.Documents.Add(ref fileName, ref DefaultValue, ref DefaultValue, ref DefaultValue);
            if (IsOfficeVersion(OfficeVersion.Office2010, true)) ((dynamic)Document).SetCompatibilityMode(65535);
            // EndWork will then set this document's attached template to null.
            fMustDetachTemplate = true;
        }

        /// <summary>
        ///     Extends a selection forward to the end of the next specified unit.
        /// </summary>
        public void Next(int unit, [DefaultValue(1)] int count)
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            // The unit returned by Selection.Next is selected. Any exception, including one raised
            // by a null result, ends in Result(false).
            object oUnit = (WdUnits)unit;
            object oCount = count;
            try
            {
                Selection.Next(ref oUnit, ref oCount).Select();
                Result(true);
            }
            catch
            {
                Result(false);
            }
        }

        /// <summary>
        ///     Moves inside current table cell or the next cell in the current table, row by row, depending on cursor position in
        ///     active document.
        ///     If the last cell in the table is current, a new row is added to the table.
        /// </summary>
        public void NextCell()
        {
            // Moves right by one cell without extending the selection.
            MoveRight((int)WdUnits.wdCell, 1, false);
        }

        /// <summary>
        ///     Opens the document including addins on startup.
        /// </summary>
        public override void OpenDocument(FileInformation file)
        {
            // The session is restarted before the null check, so even a null file ends it and
            // begins it again.
            if (fIsInitialized)
            {
                EndWork();
                BeginWork();
            }

            if (file == null) return;

            object fileName = OfficeAddinSettings.GetCachedTemplate(file);
            // The cached copy is opened with Word's default options and becomes the work document.
            Document = Application.Documents.Open(ref fileName, ref DefaultValue, ref DefaultValue, ref DefaultValue,
                ref DefaultValue, ref DefaultValue, ref DefaultValue, ref DefaultValue, ref DefaultValue,
                ref DefaultValue, ref DefaultValue, ref DefaultValue, ref DefaultValue, ref DefaultValue,
                ref DefaultValue, ref DefaultValue);
        }

        /// <summary>
        ///     Pastes and formats the clipboard content as simple text at the selection.
        /// </summary>
        public bool PasteAsPlainText()
        {
            if (Document == null) return false;

            // Pastes into the application selection, which is not necessarily in the work
            // document's window.
            Selection.PasteAndFormat(WdRecoveryType.wdFormatPlainText);
            return true;
        }

        /// <summary>
        ///     Extends a selection a specified number of item locations backward.
        /// </summary>
        public void Previous(int unit, [DefaultValue(1)] int count)
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            object oUnit = (WdUnits)unit;
            object oCount = count;
            try
            {
                // Mirror of Next, moving backward.
                Selection.Previous(ref oUnit, ref oCount).Select();
                Result(true);
            }
            catch
            {
                Result(false);
            }
        }

        /// <summary>
        ///     Prints the active document
        /// </summary>
        public void PrintDocument()
        {
            // Prints the work document with Word's default print options.
            Document.PrintOut();
        }

        /// <summary>
        ///     Quits Microsoft Word.
        /// </summary>
        public override void Quit()
        {
            ((_Application)Application).Quit();
        }

        /// <summary>
        ///     Returns the variable value by combining multiple variables.
        /// </summary>
        public override string ReadMetaInformation(string name)
        {
            var value = GetVariableValue(name);

            // Reads back the parts written by WriteMetaInformation: the base name, then name2,
            // name3 and so on until one is missing. Example: parts Info, Info2 and Info3 are
            // joined in that order, and a gap at Info2 stops the read before Info3.
            for (var i = 2; VariableExists(string.Format("{0}{1}", name, i)); ++i)
                value += GetVariableValue(string.Format("{0}{1}", name, i));

            return value;
        }

        /// <summary>
        ///     Replaces a Bookmark content text, keeps the Bookmark, uses the Bookmark range.
        /// </summary>
        public void ReplaceBookmark(string name, string value)
        {
            // Null is rejected with an exception before any lookup. Missing bookmarks and Word
            // errors are recorded as a false result.
            if (value == null)
                throw new Exception(string.Format("Value cannot be null for Bookmark {0}", name));

            try
            {
                // Does the Bookmark exist test
                if (!BookmarkExists(name))
                {
                    Result(false);
                    return;
                }

                // Get the Bookmark
                var bookmark = GetBookmark(name);

                // Get the Bookmark range
                var textRange = bookmark.Range;

                // An empty bookmark receives the text and is re-added. An empty value leaves it as
                // it is.
                if (bookmark.Empty)
                {
                    if (value != string.Empty)
                    {
                        textRange.Text = value;
                        textRange.Bookmarks.Add(name);
                    }
                }
                else
                {
                    // Fields in the range are unlinked, which turns them into their current result
                    // text before the replacement.
                    foreach (Field fld in textRange.Fields)
                        fld.Unlink();

                    object unit = WdUnits.wdCharacter;
                    object abs = -1;
                    // Every character except the last is replaced. Collapsing after the new text
                    // and deleting then removes that kept last character, leaving the new text
                    // where the bookmark was.
                    textRange.MoveEnd(ref unit, ref abs);
                    textRange.Text = value;

                    unit = WdCollapseDirection.wdCollapseEnd;
                    textRange.Collapse(ref unit);
                    textRange.Delete(ref DefaultValue, ref DefaultValue);

                    // With an empty value, the bookmark is re-added at the collapsed point.
                    if (value == string.Empty)
                        textRange.Bookmarks.Add(name, ref DefaultValue);
                }

                Result(true);
            }
            catch
            {
                Result(false);
            }
        }

        /// <summary>
        ///     Resets the font settings in the current selection.
        /// </summary>
        public void ResetFontSettings()
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            // Removes manual character formatting from the selection.
            Selection.Font.Reset();
        }

        /// <summary>
        ///     Resets the paragraph settings in the current selection.
        /// </summary>
        public void ResetParagraphSettings()
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            // Removes manual paragraph formatting from the selection.
            Selection.ParagraphFormat.Reset();
        }

        public void ResetTableByBookmark(string bookmark, int keepRowsCount)
        {
            try
            {
                var range = GetBookmarkRange(bookmark);
                if (range != null)
                {
                    // Works on the first table of the bookmark range, starting from the first row
                    // the range touches.
                    var table = range.Tables[1];
                    var row = range.Rows.First;
                    var cell = range.Cells[1];

                    if (table != null && row != null && cell != null)
                    {
                        var startRowIndex = row.Index;
                        // Rows are visited from the last one upward, so deleting a row does not
                        // shift rows still to be visited. Counting from the start row, rows past
                        // keepRowsCount are deleted and the rest have formatting and text cleared.
                        // A keepRowsCount of 0 or less clears rows without deleting any. Example:
                        // 10 rows, start row 3 and keep 2 deletes rows 10 to 5 and clears rows 4
                        // and 3.
                        for (var i = table.Rows.Count; i >= startRowIndex; i--)
                        {
                            var r = table.Rows[i];
                            if (keepRowsCount > 0 && (i - startRowIndex + 1) > keepRowsCount)
                            {
                                r.Delete();
                            }
                            else
                            {
                                foreach (Cell cl in r.Cells)
                                {
                                    cl.Range.ParagraphFormat.Reset();
                                    cl.Range.Font.Reset();
                                    cl.Range.Text = "";
                                }
                            }
                        }

                        // Rows are added when fewer than keepRowsCount remain from the start row.
                        // Example: a 3-row table with start row 3 and keep 4 has 1 row there, so 3
                        // rows are added.
                        var rowsLeft = keepRowsCount - ((table.Rows.Count - startRowIndex + 1));
                        for (var j = 0; j < rowsLeft; j++)
                            table.Rows.Add();

                        // The bookmark is re-created as an insertion point at the start of the
                        // first cell.
                        var rng = cell.Range;
                        rng.Collapse(ref wdCollapseStart);
                        rng.Bookmarks.Add(bookmark);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user in a message box.
                MessageBox.Show(ex.ToString());
            }
        }

        public void ResetTextBoxByBookmark(string bookmark)
        {
            try
            {
                var range = GetBookmarkRange(bookmark);
                if (range != null)
                {
                    // WholeStory widens the range to the entire story that holds the bookmark,
                    // such as a text box's text. That story is reset, emptied and bookmarked again
                    // at its start. Errors are ignored.
                    range.WholeStory();
                    range.ParagraphFormat.Reset();
                    range.Font.Reset();
                    range.Delete();
                    range.Collapse(ref wdCollapseStart);
                    Document.Bookmarks.Add(bookmark, range);
                }
            }
            catch { }
        }

        /// <summary>
        ///     Resolves style name to style name used in word.
        /// </summary>
        public string ResolveStyleName(string styleName)
        {
            // A leading @ marks a built-in style name. "@heading1" goes to GetBuiltInStyleName,
            // which returns that style's local name when recognised and "heading1" otherwise.
            // Names without @ are returned unchanged.
            if (!string.IsNullOrEmpty(styleName) && styleName.StartsWith("@"))
                return GetBuiltInStyleName(styleName.Substring(1));

            return styleName;
        }

        public void RestoreDocumentOptions(DocumentOptionValues values)
        {
            // Undoes SetDocumentOptions using the flags it stored in values. Track revisions is
            // switched back on, and protection is reapplied with form values kept.
            if ((values.Options & DocumentOptions.TrackRevisions) == DocumentOptions.TrackRevisions)
                EnableTrackRevisions();

            // The password comes from values when it was supplied as a property. Otherwise it is
            // read again from the document's meta information.
            if ((values.Options & DocumentOptions.Protection) == DocumentOptions.Protection)
                EnableProtection(values.ProtectionType, true,
                    (values.ProtectionPasswordType == ProtectionPasswordType.Property)
                        ? values.ProtectionPassword
                        : ReadMetaInformation("eDBSDocumentProtectionPassword"));
        }

        /// <summary>
        ///     Runs a macro.
        /// </summary>
        public override object RunMacro(string macroName, params object[] args)
        {
            // When the base check refuses the macro, false is returned without running it.
            if (!(bool)base.RunMacro(macroName, args))
                return false;

            // Application.Run takes a fixed list of 30 optional arguments. args are copied into 30
            // slots and the remaining slots are filled with DefaultValue; arguments beyond 30 are
            // dropped.
            var paramValues = new object[30];
            for (var i = 0; i < paramValues.Length; ++i)
                if (args != null && i < args.Length)
                    paramValues[i] = args[i];
                else
                    paramValues[i] = DefaultValue;

            try
            {
                return RunMacroInt(macroName, paramValues);
            }
            catch (COMException e)
            when (e.Message.IndexOf("DISP_E_MEMBERNOTFOUND", StringComparison.OrdinalIgnoreCase) > 0)
            {
                // We reload the addins to (hopefully) find the macro.
                OfficeAddin.Instance.UnloadAddins();
                // When the COM message contains DISP_E_MEMBERNOTFOUND after its first character,
                // add-ins are unloaded and loaded again and the macro is run once more. A second
                // failure propagates, and a successful retry raises a warning event.
                OfficeAddin.Instance.LoadAddins();

                var result = RunMacroInt(macroName, paramValues);

                OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.OfficeWordWarningRunMacroExceptionResolvedByReloadAddins);

                return result;
            }
        }

        /// <summary>
        ///     Runs a macro. Returns null when the macro fails.
        /// </summary>
        public object SafeRunMacro(string macroName, params object[] args)
        {
            try
            {
                // Any exception, including one from the retry inside RunMacro, gives null.
                return RunMacro(macroName, args);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        ///     Saves changes to the active document without prompting the user for a filename.
        /// </summary>
        public override bool Save()
        {
            if (Document == null) return false;

            try
            {
                // Save errors give false, and so does a missing work document.
                Document.Save();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        ///     Saves the active document with a new name.
        /// </summary>
        public void SaveAs(string fileName, string format, bool embedTrueTypeFonts)
        {
            if (Document == null) return;

            try
            {
                object oFileName = fileName;
                // The format text is converted by FileSaveFormatConverter. Only the file name,
                // format and TrueType embedding are set; the other SaveAs2 options keep Word's
                // defaults.
                object oFileFormat = FileSaveFormatConverter.ToWordSaveFormat(format);
                object oTrueTypeFonts = embedTrueTypeFonts;
                object oMissing = Type.Missing;

                Document.SaveAs2(ref oFileName, ref oFileFormat, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oTrueTypeFonts, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing);
            }
            catch (Exception ex)
            {
                // Save errors go to the event helper together with the file name and are not
                // rethrown.
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionSavingFile, ex, fileName, ex.Message);
            }
        }

        /// <summary>
        ///     Saves the active document using the specified filename, embed option and file format.
        /// </summary>
        public void SaveAs2(string filePath, string format, SaveAs2Options saveAsOptions)
        {
            if (Document == null) return;

            try
            {
                // Named-argument form of the same save. Only the EmbedTrueTypeFonts flag of
                // saveAsOptions is read.
                var embedTrueTypeFonts = saveAsOptions.HasFlag(SaveAs2Options.EmbedTrueTypeFonts);
                var saveFormat = FileSaveFormatConverter.ToWordSaveFormat(format);
                Document.SaveAs2(filePath, saveFormat, EmbedTrueTypeFonts: embedTrueTypeFonts);
            }
            catch (Exception ex)
            {
                OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionSavingFile, ex, filePath, ex.Message);
            }
        }

        public bool SeekView(WdSeekView seekView)
        {
            if (ActiveWindow == null) return false;

            // Switches the active window's view to the given story, such as a header. Returns
            // false only when there is no active window.
            ActiveWindow.View.SeekView = seekView;
            return true;
        }

        public override string SelectedText()
        {
            try
            {
                if (Selection == null)
                    return string.Empty;

                // Returns the selection's WordOpenXML, not plain text. Errors and a missing
                // selection give empty text.
                return Selection.WordOpenXML;
            }
            catch
            {
                return string.Empty;
            }
        }

        public void SetBuiltinStyleLanguage(WdBuiltinStyle styleId, WdLanguageID language)
        {
            var style = GetBuiltinStyle(styleId);
            // Skipped without a work document.
            if (style != null)
                style.LanguageID = language;
        }

        public void SetCellBorderByBookmark(string bookmarkName, CellBorder cellBorder, WdColor color,
            WdLineStyle lineStyle, WdLineWidth lineWidth)
        {
            // Selects the bookmark, then returns unless the selection contains table cells.
            GotoBookmark(bookmarkName);
            if (Selection == null || Selection.Cells.Count == 0) return;

            // Each CellBorder flag set in cellBorder maps to one Word border of the selected
            // cells. wdLineStyleNone hides those borders; any other style shows them with the
            // given colour, style and width.
            foreach (CellBorder cb in Enum.GetValues(typeof(CellBorder)))
                if (cellBorder.HasFlag(cb))
                {
                    var border = Selection.Cells.Borders[ConvertBorderType(cb)];
                    border.Visible = (lineStyle != WdLineStyle.wdLineStyleNone);
                    if (border.Visible)
                    {
                        border.Color = color;
                        border.LineStyle = lineStyle;
                        border.LineWidth = lineWidth;
                    }
                }
        }

        public void SetCellBorderByBookmark(string bookmarkName, int cellBorder, string color, int lineWidth,
            int lineStyle)
        {
            // Converts the loose values, including colour text through ConvertColor, and passes
            // them in the typed overload's order.
            SetCellBorderByBookmark(bookmarkName, (CellBorder)cellBorder, ConvertColor(color), (WdLineStyle)lineStyle,
                (WdLineWidth)lineWidth);
        }

        public void SetDocumentInformation(string documentInfo)
        {
            // Counterpart of GetDocumentInformation.
            SetVariableValue("eDbsDocumentInfo", documentInfo);
        }

        /// <summary>
        ///     Temporary disables the document protection and removes the track changes.
        /// </summary>
        public bool SetDocumentOptions(DocumentOptions options, OfficeAddinEventId eventId, ref DocumentOptionValues values)
        {
            // No explicit password is given, so it is read from the document's meta information.
            return SetDocumentOptions(options, eventId, ref values, string.Empty, ProtectionPasswordType.MetaInformation);
        }

        public bool SetDocumentOptions(DocumentOptions options, OfficeAddinEventId eventId,
            ref DocumentOptionValues values, string protectionPassword,
            ProtectionPasswordType protectionPasswordType)
        {
            if (Document == null) return false;

            // The view is switched to print view during the changes and restored in finally,
            // including on the early returns.
            var fPreviousView = Document.ActiveWindow.View.Type;
            Document.ActiveWindow.View.Type = WdViewType.wdPrintView;

            try
            {
                // Check if the document is protected.
                var documentProtectionType = ProtectionType;
                var isProtected = documentProtectionType != WdProtectionType.wdNoProtection;

                // Protection is lifted only when asked for, with the password read from meta
                // information when that source is chosen. On success, the old protection type and
                // password are written into values so RestoreDocumentOptions can re-protect. If
                // unprotecting fails, the method returns false at once.
                if ((options & DocumentOptions.Protection) == DocumentOptions.Protection && isProtected)
                {
                    if (protectionPasswordType == ProtectionPasswordType.MetaInformation)
                        protectionPassword = ReadMetaInformation("eDBSDocumentProtectionPassword");

                    if (DisableProtection(protectionPassword))
                    {
                        values.Options = values.Options | DocumentOptions.Protection;
                        values.ProtectionType = documentProtectionType;
                        values.ProtectionPassword = protectionPassword;
                        values.ProtectionPasswordType = protectionPasswordType;

                        isProtected = false;
                    }
                    else
                        return false;
                }

                // A document that stays protected, because lifting protection was not requested,
                // makes the call return false.
                if (isProtected) return false;

                // Track revisions is turned off only when requested and currently on, and only
                // then flagged in values. RestoreDocumentOptions therefore does not switch it on
                // for documents that never had it.
                if ((options & DocumentOptions.TrackRevisions) == DocumentOptions.TrackRevisions &&
                    Document.TrackRevisions)
                {
                    DisableTrackRevisions();
                    values.Options = values.Options | DocumentOptions.TrackRevisions;
                }
            }
            catch (Exception ex)
            {
                // Errors go to the event helper under the caller's event id and yield false.
                OfficeAddinEventHelper.HandleException(eventId, ex);
                return false;
            }
            finally
            {
                // set back to original view
                Document.ActiveWindow.View.Type = (WdViewType)fPreviousView;
            }

            return true;
        }

        public override void SetOutputLanguage(string culture)
        {
            // Sets the language of the Normal style from the culture name.
            SetBuiltinStyleLanguage(WdBuiltinStyle.wdStyleNormal, ConvertLanguage(culture));
        }

        public bool SetPaperSettings(int firstPageTray, int otherPagesTray)
        {
            // Section index 0 means the whole document.
            return SetPaperSettings(0, firstPageTray, otherPagesTray);
        }

        public bool SetPaperSettings(int sectionIndex, int firstPageTray, int otherPagesTray)
        {
            if (Document == null) return false;

            if (sectionIndex <= 0)
            {
                // If either document-level tray reads 9999999, each section is set separately. The
                // && stops calling SetPaperSettings after the first section that fails.
                if ((int)Document.PageSetup.FirstPageTray == 9999999 || (int)Document.PageSetup.OtherPagesTray == 9999999)
                {
                    var success = true;
                    foreach (Section section in Document.Sections)
                        success = success && SetPaperSettings(section.PageSetup, firstPageTray, otherPagesTray);

                    return success;
                }

                return SetPaperSettings(Document.PageSetup, firstPageTray, otherPagesTray);
            }

            // Section indexes are 1-based, so an index past the count returns false.
            if (sectionIndex > Document.Sections.Count) return false;

            return SetPaperSettings(Document.Sections[sectionIndex].PageSetup, firstPageTray, otherPagesTray);
        }

        public void SetShapeImageFill(byte[] imageData, string name)
        {
            if (Document == null) return;
            if (imageData.Length == 0) return;

            // As with InsertInlineShape, the bytes are staged in a random temp file that finally
            // deletes.
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                File.WriteAllBytes(fileName, imageData);
                SetShapeImageFill(fileName, name);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        public void SetShapeVisibility(bool visible, string name)
        {
            // Applies to every exact-name match in the body and in the first section's primary
            // header.
            foreach (Shape s in GetShapesByName(name, TextMatch.Exact))
                s.Visible = BoolToOfficeBool(visible);
        }

        public void SetStyle(string styleName)
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            // The resolved name is applied to the application selection.
            object style = ResolveStyleName(styleName);
            Selection.set_Style(ref style);

            Result(true);
        }

        public void SetVariableValue(string name, string value)
        {
            // GetVariable matches names ignoring case, so an existing variable that differs only
            // in case is updated rather than added.
            var var = GetVariable(name);
            if (var == null)
            {
                object oValue = value;
                Document.Variables.Add(name, ref oValue);
            }
            else
            {
                var.Value = value;
            }
        }

        /// <summary>
        ///     Sets the current workdocument
        /// </summary>
        public override void SetWorkDocument()
        {
            // Adopts the active document and records its full name for later recovery.
            SetWorkDocument(ActiveDocument);
        }

        public bool SetZoom(int zoomPercentage)
        {
            if (ActiveWindow == null) return false;

            // Example: 5 becomes 10 and 800 becomes 500.
            if (zoomPercentage < 10)
                zoomPercentage = 10;
            else if (zoomPercentage > 500) zoomPercentage = 500;

            try
            {
                ActiveWindow.View.Zoom.Percentage = zoomPercentage;
            }
            catch
            {
            }

            // Returns true even if Word rejects the zoom.
            return true;
        }

        public bool ToggleContinuePreviousList()
        {
            if (Document == null) return false;

            // Check if the current paragraph is part of a list
            if (Selection.Range.ListFormat.ListTemplate != null)
            {
                // For a paragraph in a list, the same template is applied again.
                // ContinuePreviousList is set when the paragraph's number is 1, so a list starting
                // at 1 joins the previous list and any other number starts a new one. Paragraphs
                // outside a list give false.
                Selection.Range.ListFormat.ApplyListTemplate(Selection.Range.ListFormat.ListTemplate,
                    Selection.Range.ListFormat.ListValue == 1, Type.Missing, Type.Missing);
                return true;
            }

            return false;
        }

        public void TrimBookmarkEnd(string name, string characters, int count)
        {
            var range = GetBookmarkRange(name);

            if (range == null) return;

            // Missing or empty bookmarks are left alone.
            var rangeLength = range.End - range.Start;
            if (rangeLength == 0) return;

            // Field codes are shown during trimming, and the previous display setting is restored
            // in finally.
            var fPreviousShowFieldCodes = ActiveWindow.View.ShowFieldCodes;
            ActiveWindow.View.ShowFieldCodes = true;
            try
            {
                range.Collapse(ref wdCollapseEnd);

                object oWhat = characters;
                // A count of 0 allows the whole range to be trimmed; otherwise at most |count|
                // characters are. The count is negative so MoveStartWhile walks backward from the
                // end, returning a negative number of characters passed. Example: bookmark "abc  "
                // with characters " " and count 0 gives -5, of which 2 characters are passed, so
                // startIndex is -2.
                object oCount = count == 0 ? -rangeLength : -Math.Abs(count);

                var startIndex = range.MoveStartWhile(ref oWhat, ref oCount);
                if (startIndex < 0)
                {
                    object oMissing = Type.Missing;

                    // Start a Replace
                    var replace = range.Find;

                    // Paragraph marks among the trimmed characters are removed with a replace-all
                    // before the range is deleted.
                    object oFindText = "\r";
                    object oReplaceWith = string.Empty;
                    object oReplace = WdReplace.wdReplaceAll;
                    replace.Execute2007(ref oFindText, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing, ref oReplaceWith, ref oReplace, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);

                    range.Delete(ref oMissing, ref oMissing);

                    // When every character was trimmed, the bookmark is gone, so it is re-added at
                    // the collapsed point.
                    if (startIndex == -rangeLength)
                        range.Bookmarks.Add(name, ref oMissing);
                }
            }
            finally
            {
                ActiveWindow.View.ShowFieldCodes = fPreviousShowFieldCodes;
            }
        }

        public void TrimBookmarkStart(string name, string trimChars, int count)
        {
            var range = GetBookmarkRange(name);
            if (range == null) return;

            var rangeLength = range.End - range.Start;
            if (rangeLength == 0) return;

            var fPreviousShowFieldCodes = ActiveWindow.View.ShowFieldCodes;
            ActiveWindow.View.ShowFieldCodes = true;
            try
            {
                range.Collapse(ref wdCollapseStart);

                object oWhat = trimChars;
                // Mirror of TrimBookmarkEnd working from the start. A positive count moves the end
                // forward over trimChars, and the characters passed are deleted; no paragraph-mark
                // replacement happens here. Example: "  abc" with " " gives endIndex 2.
                object oCount = (count == 0) ? rangeLength : Math.Abs(count);

                var endIndex = range.MoveEndWhile(ref oWhat, ref oCount);
                if (endIndex > 0)
                {
                    object oMissing = Type.Missing;
                    range.Delete(ref oMissing, ref oMissing);
                    // Re-adds the bookmark when all of its characters were trimmed.
                    if (endIndex == rangeLength)
                        range.Bookmarks.Add(name, ref oMissing);
                }
            }
            finally
            {
                ActiveWindow.View.ShowFieldCodes = fPreviousShowFieldCodes;
            }
        }

        public bool TryGetContainingStoryRange(Range range, out Range storyRange)
        {
            storyRange = null;
            try
            {
                // Walks every story and its linked ranges through NextStoryRange, testing whether
                // range lies inside each one. The break leaves only the inner loop, so later
                // stories are still tested and storyRange holds the last containing range found.
                // Errors end the search, and the result reports whether any range was found.
                foreach (Range r in range.Document.StoryRanges)
                {
                    for (var sr = r; sr != null; sr = sr.NextStoryRange)
                    {
                        if (range.InRange(sr))
                        {
                            storyRange = sr;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            return storyRange != null;
        }

        /// <summary>
        ///     Unloads additional addins.
        /// </summary>
        public override string[] UnloadAddins(string[] addins)
        {
            var notUnloadedAddins = new List<string>();

            AddIn existingAddin;
            foreach (var addin in addins)
                try
                {
                    // Loaded add-ins are uninstalled but stay registered. Failures are returned by
                    // file name.
                    if (IsAddinLoaded(addin, out existingAddin))
                        existingAddin.Installed = false;
                }
                catch
                {
                    notUnloadedAddins.Add(Path.GetFileName(addin));
                }

            return notUnloadedAddins.ToArray();
        }

        public bool VariableExists(string name)
        {
            return GetVariable(name) != null;
        }

        /// <summary>
        ///     Writes a Custom XML part to the document and optional assign a custom document property.
        /// </summary>
        public override void WriteCustomXmlPart(string xml, string propertyName = null)
        {
            // Adds the XML to the work document's custom XML parts. The new part's id is stored in
            // the named custom property, so it can be read back with GetCustomXmlPartById.
            var xmlPart = Document.CustomXMLParts.Add(xml);

            if (!string.IsNullOrEmpty(propertyName))
                SetCustomDocumentProperty(propertyName, xmlPart.Id);
        }

        /// <summary>
        ///     Writes a variable to the document to store a metadata.
        /// </summary>
        public override void WriteMetaInformation(string name, string value)
        {
            // An empty name writes nothing and also skips the base call.
            if (string.IsNullOrEmpty(name)) return;

            // Every variable whose name starts with name, compared case-sensitively, is deleted
            // first. This clears earlier numbered parts and also any variable whose name merely
            // begins with it.
            try
            {
                // Remove previous information
                foreach (Variable v in Document.Variables)
                    if (v.Name.StartsWith(name))
                        v.Delete();

                // Fits in a single variable
                if (value.Length < 32768)
                {
                    // Values under 32768 characters are stored in one variable named name.
                    SetVariableValue(name, value);
                    return;
                }

                // Split in parts of 32768 characters
                var count = 1;
                var part = string.Empty;
                // Longer values are split into 32768-character parts named name, name2, name3,
                // which ReadMetaInformation reads back. Example: 70000 characters give name
                // (0..32767), name2 (32768..65535) and name3 with the last 4464 characters.
                // Exactly 32768 characters take this loop once and land in name.
                for (var idx = 0; idx < value.Length; idx += 32768)
                {
                    if (idx + 32768 < value.Length) part = value.Substring(idx, 32768);
                    else part = value.Substring(idx);

                    SetVariableValue(string.Format("{0}{1}", name, count > 1 ? count.ToString() : string.Empty), part);
                    count = count + 1;
                }
            }
            finally
            {
                // The base class is told about the value even when writing the variables fails.
                base.WriteMetaInformation(name, value);
            }
        }

        internal static Window GetWindow(_Document document)
        {
            if (document == null) return null;

            return document.ActiveWindow;
        }

        internal static IntPtr GetWindowHandle(_Document document)
        {
            var window = GetWindow(document);

            // Reads hWnd late-bound from the document's active window. Returns zero when the
            // document is null.
            if (window != null)
                return (IntPtr)((dynamic)window).hWnd;

            return IntPtr.Zero;
        }

        internal void EndCustomUndoRecord()
        {
            // Runs only when the Office2010 version check passes. It pairs with
            // StartCustomUndoRecord so that the changes between the two calls undo as one step.
            if (IsOfficeVersion(OfficeVersion.Office2010, true))
            {
                dynamic undo = ((dynamic)Application).UndoRecord;
                undo.EndCustomRecord();
            }
        }

        internal override object GetActiveDocument()
        {
            return ActiveDocument;
        }

        internal override LanguageSettings GetHostLanguageSettings()
        {
            return fWordInstance.LanguageSettings;
        }

        internal Shape GetShapeByBookmark(string name)
        {
            // A shape matches when a bookmark in its text frame has the name, ignoring case.
            bool isValidShape(Shape shape)
            {
                foreach (Bookmark bookmark in shape.TextFrame.TextRange.Bookmarks)
                    if (string.Equals(bookmark.Name, name, StringComparison.OrdinalIgnoreCase))
                        return true;

                return false;
            }

            // Returns null early when the work document has no such bookmark.
            if (!BookmarkExists(name)) return null;

            // Searches body shapes first, then shapes in the first section's primary header. The
            // first match wins.
            foreach (Shape shape in Document.Shapes)
                if (isValidShape(shape))
                    return shape;

            foreach (Shape shape in Document.Sections.First.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Shapes)
                if (isValidShape(shape))
                    return shape;

            return null;
        }

        internal Shape[] GetShapesByName(string name, TextMatch textMatch)
        {
            // Returns an empty array without a work document.
            if (Document == null)
                return Array.Empty<Shape>();

            var result = new List<Shape>();
            result.AddRange(Document.Shapes.OfType<Shape>());
            result.AddRange(Document.Sections.First.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Shapes
                .OfType<Shape>());

            // Filters by shape name with the requested text match. Shapes in other headers or
            // sections are not included.
            return result.WhereTextMatches(a => a.Name, name, textMatch).ToArray();
        }

        internal override dynamic GetTheme()
        {
            if (Document == null) return null;

            // Returns the work document's DocumentTheme, read late-bound.
            return ((dynamic)Document).DocumentTheme;
        }

        internal override object GetWorkDocument()
        {
            return Document;
        }

        /// <summary>
        ///     Inserts an inline shape using the specified image filename.
        /// </summary>
        /// <param name="fileName">Image file name</param>
        /// <param name="width">Inline shape width</param>
        /// <param name="height">Inline shape height</param>
        /// <param name="lockAspectRatio">Flag, is lock aspect ratio</param>
        /// <returns>The inserted inline shape or Null if file cannot be found</returns>
        internal InlineShape InsertInlineShape(string fileName, double width, double height, bool lockAspectRatio)
        {
            // Returns null when the image file is missing.
            if (!File.Exists(fileName)) return null;

            // Inserts at the selection of the work document's window.
            var currentRange = Document.ActiveWindow.Selection.Range;
            if (IsOfficeVersion(OfficeVersion.Office2007, false))
            {
                // In the Office2007 case, the insertion point is held in a temporary bookmark
                // while DefaultView changes the view. It is then found again and selected, and the
                // bookmark is removed.
                currentRange.Bookmarks.Add("tempInsertInlineShape");
                DefaultView();
                currentRange = GetBookmarkRange("tempInsertInlineShape");
                currentRange.Select();
                DeleteBookmark("tempInsertInlineShape");
            }

            var inlineShapes = currentRange.InlineShapes;
            // Inserts the picture inline, with ParamFalse and ParamTrue as the link and
            // save-with-document arguments.
            InlineShape iShape = inlineShapes.AddPicture(fileName, ref ParamFalse, ref ParamTrue);
            iShape.LockAspectRatio = BoolToOfficeBool(lockAspectRatio);

            // Non-positive sizes mean the size was not given and are marked as -1.
            if (width <= 0) width = -1;
            if (height <= 0) height = -1;

            // Update with missing width/height based on the ratio
            if (lockAspectRatio && (height == -1 ^ width == -1))
            {
                // With the aspect ratio locked and exactly one size given, the other follows from
                // the inserted picture's proportions. Example: a 200 x 100 picture with width 50
                // gets height 50 / 200 * 100 = 25.
                if (height == -1)
                    height = width / iShape.Width * iShape.Height;
                else
                    width = (height / iShape.Height) * iShape.Width;
            }

            // Only given sizes are applied. With neither given, the picture keeps its own size.
            if (height > -1) iShape.Height = (float)(height);
            if (width > -1) iShape.Width = (float)(width);

            return iShape;
        }

        internal void SetShapeImageFill(string fileName, string name)
        {
            // Fills every shape with the exact name using the picture file.
            foreach (Shape s in GetShapesByName(name, TextMatch.Exact))
                s.Fill.UserPicture(fileName);
        }

        internal override void SetWorkDocument(object document)
        {
            try
            {
                // Null means the active document, and an object that is not a Word document gives
                // null. The full name is recorded for the Document getter's recovery, and errors
                // are ignored.
                Document = document == null ? ActiveDocument : document as _Document;
                _documentFullName = Document != null ? Document.FullName : null;
            }
            catch
            {
            }
        }

        internal void StartCustomUndoRecord(string description)
        {
            // description becomes the name of the undo entry. A call to EndCustomUndoRecord must
            // follow.
            if (IsOfficeVersion(OfficeVersion.Office2010, true))
            {
                dynamic undo = ((dynamic)Application).UndoRecord;
                undo.StartCustomRecord(description);
            }
        }

        protected Bookmark GetBookmark(string name)
        {
            // Null without a work document. The lookup itself is done by
            // WordExtensions.GetBookmark.
            if (Document == null) return null;

            return OfficeOutlook.WordExtensions.GetBookmark(Document.Bookmarks, name);
        }

        protected Style GetBuiltinStyle(WdBuiltinStyle styleId)
        {
            if (Document == null) return null;

            return Document.Styles[styleId];
        }

        protected Range GetBookmarkRange(string bookmarkName)
        {
            // Empty names and missing bookmarks give null, which most callers treat as failure.
            if (string.IsNullOrEmpty(bookmarkName)) return null;

            var bookmark = GetBookmark(bookmarkName);
            if (bookmark == null) return null;

            return bookmark.Range;
        }

        /// <summary>
        ///     Returns the variable of the work document with the name, or null.
        /// </summary>
        protected Variable GetVariable(string name)
        {
            if (Document == null) return null;

            // Linear search ignoring case that returns the first match.
            return Document.Variables.OfType<Variable>()
                .FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        protected void InsertFieldInternal(int fieldType, string text, bool preserveFormatting, bool forceShowCodes)
        {
            if (Selection == null)
            {
                Result(false);
                return;
            }

            object wdFieldType = (WdFieldType)fieldType;

            var oText = (object)text;
            var oPresFormatting = (object)preserveFormatting;

            // The field goes in at the selection's range. preserveFormatting maps to Word's
            // PreserveFormatting argument.
            var field = Selection.Fields.Add(Selection.Range, ref wdFieldType, ref oText, ref oPresFormatting);

            // ShowCodes is set only when forced; otherwise Word's display setting applies.
            if (forceShowCodes) field.ShowCodes = forceShowCodes;

            Result(true);
        }

        /// <summary>
        ///     Set the last result value.
        /// </summary>
        protected bool Result(bool value)
        {
            // Stores the value and returns it, so callers can record an outcome and return it in
            // one expression, as BookmarkExists does.
            fLastResult = value;
            return value;
        }

        private WdBorderType ConvertBorderType(CellBorder border)
        {
            switch (border)
            {
                case CellBorder.Bottom:
                    return WdBorderType.wdBorderBottom;
                case CellBorder.DiagonalDown:
                    return WdBorderType.wdBorderDiagonalDown;
                case CellBorder.DiagonalUp:
                    return WdBorderType.wdBorderDiagonalUp;
                case CellBorder.Horizontal:
                    return WdBorderType.wdBorderHorizontal;
                case CellBorder.Left:
                    return WdBorderType.wdBorderLeft;
                case CellBorder.Right:
                    return WdBorderType.wdBorderRight;
                case CellBorder.Top:
                    return WdBorderType.wdBorderTop;
                case CellBorder.Vertical:
                    return WdBorderType.wdBorderVertical;
            }

            // Values not listed, including combined flags, throw ArgumentOutOfRangeException.
            throw new ArgumentOutOfRangeException("border");
        }

        private Range DeleteTableByRange(Range range)
        {
            if (range == null)
            {
                Result(false);
                return range;
            }

            // newRange is a copy of the input whose limits are pushed past tables that stick out
            // of it, using positions read before each table is deleted.
            var newRange = range.Duplicate;
            foreach (Table tbl in range.Tables)
            {
                // A table that starts before the range moves the copy's start to that table's end.
                // A table that ends after the range moves the copy's end to the table's end.
                if (tbl.Range.Start < range.Start)
                    newRange.Start = tbl.Range.End;

                if (tbl.Range.End > range.End)
                    newRange.End = tbl.Range.End;

                tbl.Delete();
            }

            // The returned range is where DeleteTableByBookmark re-adds the bookmark.
            Result(true);
            return newRange;
        }

        private void DeleteTableRowByRange(Range range)
        {
            // Records a false result without deleting anything when the range is null or not
            // inside a table.
            if (range == null || !Convert.ToBoolean(Information(range, WdInformation.wdWithInTable)))
            {
                Result(false);
                return;
            }

            // Deletes every table row the range touches.
            range.Rows.Delete();

            Result(true);
        }

        /// <summary>
        ///     The outermost content control around the selection, which dynamic content refills;
        ///     null without dynamic content information.
        /// </summary>
        private ContentControl GetContentControl(DynamicContentInformation dci)
        {
            if (dci == null) return null;

            // Looks only at the application selection.
            return GetContentControl(Application.Selection.Range);
        }

        private ContentControl GetContentControl(Range range)
        {
            ContentControl ctrl = null;

            if (range != null && range.ParentContentControl != null)
            {
                // Climbs ParentContentControl up to the outermost control, so nested controls are
                // refilled as a whole.
                ctrl = range.ParentContentControl;
                while (ctrl.ParentContentControl != null) ctrl = ctrl.ParentContentControl;
            }

            return ctrl;
        }

        /// <summary>
        ///     Inserts a content control for a the dynamic content in the current selection.
        /// </summary>
        private void InsertContentControl(ContentControl ctrl, DynamicContentInformation dci, string filename)
        {
            if (ctrl == null)
            {
                // A new rich text control is created at the selection, and its id is stored in the
                // dynamic content information.
                ctrl = Application.Selection.ContentControls.Add(WdContentControlType.wdContentControlRichText);
                dci.ContentId = ctrl.ID;
            }

            // An empty title becomes a single space.
            ctrl.Title = string.IsNullOrEmpty(dci.Title) ? " " : dci.Title;

            // Both locks are lifted so the content can be edited. The contents lock is restored in
            // finally, and the control lock after the variables are written.
            ctrl.LockContents = false;
            ctrl.LockContentControl = false;

            try
            {
                // Remove existing tables to avoid stacked tables
                while (ctrl.Range.Tables.Count > 0)
                    ctrl.Range.Tables[1].Delete();

                // first select the entire range before inserting data file, otherwise it won't be found within the control.
                ctrl.Range.Select();
                Application.Selection.TypeParagraph();

                Application.Selection.InsertFile(filename);

                // Remove extra parapgraph mark after inserting file
                ctrl.Range.Characters.Last.Delete();

                // Apply the style and list format of the next paragraph to the first paragraph
                try
                {
                    // The first paragraph takes the style, and the list template if there is one,
                    // of the paragraph after it, unless that paragraph is in a table. The first
                    // character is then deleted, and errors in this step are ignored.
                    var firstPara = ctrl.Range.Paragraphs.First.Range;
                    var nextPara = firstPara.Next(WdUnits.wdParagraph);
                    if (nextPara != null)
                        if (!(bool)nextPara.Information[WdInformation.wdWithInTable])
                        {
                            var style = nextPara.get_Style() as Style;
                            ctrl.Range.Paragraphs.First.Range.set_Style(style);

                            if (nextPara.ListParagraphs.Count > 0)
                            {
                                var temp = nextPara.ListFormat.ListTemplate;
                                ctrl.Range.Paragraphs.First.Range.ListFormat.ApplyListTemplate(temp);
                            }
                        }

                    // Removing extra empty startiog text in the host
                    ctrl.Range.Characters.First.Delete();
                }
                catch
                {
                }
            }
            finally
            {
                // The contents lock follows the dynamic content information even if filling
                // failed.
                ctrl.LockContents = dci.LockContents;
            }

            // Always save information about the dynamic content
            var value = DynamicSerializer.SerializeObject(dci);
            // Two variables link the content. One, keyed by document id, holds the serialised
            // information; the other, keyed by control id, holds the document id. Both names start
            // with the same fixed prefix.
            SetVariableValue("galvato" + dci.DocumentId, value);
            SetVariableValue("galvatocontrol" + ctrl.ID, dci.DocumentId);

            ctrl.LockContentControl = dci.LockContentControl;
        }

        private void MoveOutsideContentControl(Range range)
        {
            if (range == null) return;

            // The cursor moves to the end of the control's range, steps one character right and
            // starts a new paragraph there.
            Selection.Start = Selection.End = range.End;
            Selection.MoveRight(WdUnits.wdCharacter, 1);
            Selection.TypeParagraph();
        }

        private object RunMacroInt(string macroName, object[] paramValues)
        {
            // Each slot is passed by reference, as the interop signature of Application.Run
            // requires.
            return Application.Run(macroName, ref paramValues[0], ref paramValues[1], ref paramValues[2],
                ref paramValues[3], ref paramValues[4], ref paramValues[5], ref paramValues[6], ref paramValues[7],
                ref paramValues[8], ref paramValues[9], ref paramValues[10], ref paramValues[11], ref paramValues[12],
                ref paramValues[13], ref paramValues[14], ref paramValues[15], ref paramValues[16], ref paramValues[17],
                ref paramValues[18], ref paramValues[19], ref paramValues[20], ref paramValues[21], ref paramValues[22],
                ref paramValues[23], ref paramValues[24], ref paramValues[25], ref paramValues[26], ref paramValues[27],
                ref paramValues[28], ref paramValues[29]);
        }

        private void SelectBookmark(string name)
        {
            var bookmarkRange = GetBookmarkRange(name);
            if (bookmarkRange != null)
            {
                // Collapsing to the end makes later inserts go after the bookmark's content
                // instead of replacing it.
                bookmarkRange.Collapse(ref wdCollapseEnd);
                bookmarkRange.Select();
            }
        }

        private bool SetPaperSettings(PageSetup pageSetup, int firstPageTray, int otherPagesTray)
        {
            // A null page setup throws. Tray values that Word rejects give false.
            if (pageSetup == null) throw new ArgumentNullException("pageSetup");

            try
            {
                pageSetup.FirstPageTray = (WdPaperTray)firstPageTray;
                pageSetup.OtherPagesTray = (WdPaperTray)otherPagesTray;
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        ///     Built-in style names (see WordBuiltInStyles) give the style's local name in the document,
        ///     other names are resolved as style names.
        /// </summary>
        private string GetStyleName(string name, _Document document)
        {
            // Built-in names recognised by WordBuiltInStyles need a document to read the local
            // name from. Otherwise the name goes through ResolveStyleName.
            if (document != null && WordBuiltInStyles.TryParse(name, out var styleId))
                return document.Styles[(WdBuiltinStyle)styleId].NameLocal;

            return ResolveStyleName(name);
        }

        /// <summary>
        ///     Moves the selection out of a content control, so that inserted content does not land
        ///     inside it, unless the content refills that control.
        /// </summary>
        private void ValidateInsertionPoint(bool isContentControlReused)
        {
            // Nothing moves when the control is being reused or when there is no selection.
            if (isContentControlReused || Selection == null) return;

            var ctrl = GetContentControl(Selection.Range);
            if (ctrl != null)
                MoveOutsideContentControl(ctrl.Range);
        }

        private Selection WordSelection()
        {
            if (Document == null) return null;
            // This is the selection in the work document's window, which can differ from
            // Application.Selection when another document is active.
            return Document.ActiveWindow.Selection;
        }

        private Range WordSelectionRange()
        {
            var selection = WordSelection();

            if (selection == null) return null;

            return selection.Range;
        }
    }
}
