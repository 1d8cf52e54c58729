// Stand-in for Office's shared library (Microsoft.Office.Core): the interfaces and enums the add-in names.
using System.Collections;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Base of Office's dispatch objects; the add-in's own Core declarations derive from it.
    /// </summary>
    public interface _IMsoDispObj
    {
    }

    /// <summary>
    /// Base of the accessible dispatch objects (command bar controls).
    /// </summary>
    public interface _IMsoOleAccDispObj : _IMsoDispObj
    {
    }

    /// <summary>
    /// The paths a file dialog returned.
    /// </summary>
    public interface FileDialogSelectedItems : _IMsoDispObj, IEnumerable
    {
    }

    /// <summary>
    /// Office's indexed property Application.FileDialog[type], as a collection indexed by dialog type.
    /// </summary>
    public interface FileDialogs
    {
        FileDialog this[MsoFileDialogType Type] { get; }
    }

    /// <summary>
    /// The host's built-in commands, addressed by their idMso; OnUpdate fires when the host's state changed.
    /// </summary>
    public interface CommandBars : _IMsoDispObj
    {
        event CommandBarsEvents_OnUpdateEventHandler OnUpdate;

        void ExecuteMso(string idMso);
        bool GetEnabledMso(string idMso);
        bool GetPressedMso(string idMso);
        bool GetVisibleMso(string idMso);
        string GetLabelMso(string idMso);
    }

    public delegate void CommandBarsEvents_OnUpdateEventHandler();

    /// <summary>
    /// The languages the host runs in; the indexer gives a language's LCID.
    /// </summary>
    public interface LanguageSettings : _IMsoDispObj
    {
        [IndexerName("LanguageID")]
        int this[MsoAppLanguageID Id] { get; }
    }

    /// <summary>
    /// A document's content-type (server) properties, indexed by name or 1-based position.
    /// </summary>
    public interface MetaProperties : _IMsoDispObj, IEnumerable
    {
        MetaProperty this[object Index] { get; }
    }

    public interface MetaProperty : _IMsoDispObj
    {
        string Name { get; }
        object Value { get; set; }
        bool IsReadOnly { get; }
    }

    /// <summary>
    /// The custom XML parts stored in a document.
    /// </summary>
    public interface CustomXMLParts : _IMsoDispObj, IEnumerable
    {
        CustomXMLPart Add(string XML = "");
        CustomXMLPart SelectByID(string Id);
    }

    public interface CustomXMLPart : _IMsoDispObj
    {
        string Id { get; }
        string XML { get; }
    }

    /// <summary>
    /// A shape's text as the newer text model sees it.
    /// </summary>
    public interface TextFrame2 : _IMsoDispObj
    {
        MsoTriState HasText { get; }
        TextRange2 TextRange { get; }
    }

    public interface TextRange2 : _IMsoDispObj
    {
        string Text { get; }

        /// <summary>
        /// Replaces FindWhat by ReplaceWhat after position After; returns the replaced range, or null.
        /// </summary>
        TextRange2 Replace(string FindWhat, string ReplaceWhat, int After = 0, MsoTriState MatchCase = MsoTriState.msoFalse, MsoTriState WholeWords = MsoTriState.msoFalse);
    }

    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoTriStateMixed = -2
    }

    public enum MsoDocProperties
    {
        msoPropertyTypeNumber = 1,
        msoPropertyTypeBoolean = 2,
        msoPropertyTypeDate = 3,
        msoPropertyTypeString = 4,
        msoPropertyTypeFloat = 5
    }

    public enum MsoFileDialogType
    {
        msoFileDialogOpen = 1,
        msoFileDialogSaveAs = 2,
        msoFileDialogFilePicker = 3,
        msoFileDialogFolderPicker = 4
    }

    public enum MsoSyncEventType
    {
    }

    public enum MsoAppLanguageID
    {
        msoLanguageIDUI = 2
    }

    /// <summary>
    /// Values are Windows LCIDs; the add-in casts them from CultureInfo.LCID.
    /// </summary>
    public enum MsoLanguageID
    {
    }

    public enum MsoAutoShapeType
    {
        msoShapeRectangle = 1
    }

    public enum MsoShapeType
    {
        msoShapeTypeMixed = -2,
        msoAutoShape = 1,
        msoCallout,
        msoChart,
        msoComment,
        msoFreeform,
        msoGroup,
        msoEmbeddedOLEObject,
        msoFormControl,
        msoLine,
        msoLinkedOLEObject,
        msoLinkedPicture,
        msoOLEControlObject,
        msoPicture,
        msoPlaceholder,
        msoTextEffect,
        msoMedia,
        msoTextBox,
        msoScriptAnchor,
        msoTable,
        msoCanvas,
        msoDiagram,
        msoInk,
        msoInkComment,
        msoSmartArt,
        msoWebVideo,
        msoContentApp,
        msoGraphic,
        msoLinkedGraphic,
        mso3DModel,
        msoLinked3DModel
    }

    public enum MsoThemeColorIndex
    {
        msoThemeColorMixed = -2,
        msoNotThemeColor = 0,
        msoThemeColorDark1,
        msoThemeColorLight1,
        msoThemeColorDark2,
        msoThemeColorLight2,
        msoThemeColorAccent1,
        msoThemeColorAccent2,
        msoThemeColorAccent3,
        msoThemeColorAccent4,
        msoThemeColorAccent5,
        msoThemeColorAccent6,
        msoThemeColorHyperlink,
        msoThemeColorFollowedHyperlink,
        msoThemeColorText1,
        msoThemeColorBackground1,
        msoThemeColorText2,
        msoThemeColorBackground2
    }
}
