/*
 * Describes what is selected in the active Office window as SelectionInfo entries carrying a name,
 * a description and a SelectionType. GetSelectionInfo picks a reader per host. The Word reader
 * reports inline and floating shapes, the PowerPoint reader reports selected slides or shapes, and
 * the Excel reader reports nothing. One mapping from MsoShapeType to SelectionType serves both
 * Word and PowerPoint shapes. The result is empty when there is no active window, for other hosts,
 * and for selection kinds the readers do not handle.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace galvato.MicrosoftOfficeAddin.OfficeShared;

public class SelectionHelper
{
    private readonly OfficeAddin _officeAddin;

    public SelectionHelper(OfficeAddin officeAddin) => _officeAddin = officeAddin;

    public SelectionCollection GetSelectionInfo()
    {
        var selectionCollection = new SelectionCollection();

        // Without an active window, no host selection is queried and the empty collection is
        // returned.
        if (!_officeAddin.DefaultDispatcher.HasActiveWindow()) return selectionCollection;

        // Any host other than the three listed leaves the collection empty.
        switch (_officeAddin.AddinModule.HostType)
        {
            case AddinExpress.MSO.ADXOfficeHostApp.ohaExcel:
                selectionCollection.AddRange(GetSelectionExcel());
                break;
            case AddinExpress.MSO.ADXOfficeHostApp.ohaWord:
                selectionCollection.AddRange(GetSelectionInfoWord());
                break;
            case AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint:
                selectionCollection.AddRange(GetSelectionInfoPowerPoint());
                break;
        }

        return selectionCollection;
    }

    /// <summary>
    /// Sorts shape kinds into coarse categories. Drawn shapes, freeforms, canvases, lines, ink,
    /// text boxes and placeholders count as Office. Pictures, graphics, OLE objects and 3D models
    /// each share a category with their linked forms. Kinds listed as Unsupported stay Unsupported,
    /// and any kind not named at all falls to Unknown.
    /// </summary>
    private SelectionType ConvertMsoShapeType(MsoShapeType shapeType) =>
        shapeType switch
        {
            MsoShapeType.msoAutoShape => SelectionType.Office,
            MsoShapeType.msoCallout => SelectionType.Unsupported,
            MsoShapeType.msoCanvas => SelectionType.Office,
            MsoShapeType.msoChart => SelectionType.Chart,
            MsoShapeType.msoComment => SelectionType.Unsupported,
            MsoShapeType.msoContentApp => SelectionType.Unsupported,
            MsoShapeType.msoDiagram => SelectionType.Unsupported,
            MsoShapeType.msoEmbeddedOLEObject => SelectionType.Ole,
            MsoShapeType.msoFormControl => SelectionType.Unsupported,
            MsoShapeType.msoFreeform => SelectionType.Office,
            MsoShapeType.msoGraphic => SelectionType.Graphic,
            MsoShapeType.msoGroup => SelectionType.Group,
            MsoShapeType.mso3DModel => SelectionType.ThreeD,
            MsoShapeType.msoInk => SelectionType.Office,
            MsoShapeType.msoInkComment => SelectionType.Office,
            MsoShapeType.msoLine => SelectionType.Office,
            MsoShapeType.msoLinkedGraphic => SelectionType.Graphic,
            MsoShapeType.msoLinkedOLEObject => SelectionType.Ole,
            MsoShapeType.msoLinkedPicture => SelectionType.Picture,
            MsoShapeType.msoMedia => SelectionType.Media,
            MsoShapeType.msoPicture => SelectionType.Picture,
            MsoShapeType.msoShapeTypeMixed => SelectionType.Unsupported,
            MsoShapeType.msoOLEControlObject => SelectionType.Ole,
            MsoShapeType.msoPlaceholder => SelectionType.Office,
            MsoShapeType.msoScriptAnchor => SelectionType.Unsupported,
            MsoShapeType.msoLinked3DModel => SelectionType.ThreeD,
            MsoShapeType.msoSmartArt => SelectionType.SmartArt,
            MsoShapeType.msoTable => SelectionType.Table,
            MsoShapeType.msoTextBox => SelectionType.Office,
            MsoShapeType.msoTextEffect => SelectionType.Unsupported,
            MsoShapeType.msoWebVideo => SelectionType.Unsupported,
            _ => SelectionType.Unknown
        };

    /// <summary>
    /// Returns an empty list, so an Excel selection produces no entries.
    /// </summary>
    private IEnumerable<SelectionInfo> GetSelectionExcel() => new List<SelectionInfo>();

    /// <summary>
    /// Inline shapes get no name and are always typed as Picture, whatever they contain.
    /// </summary>
    private SelectionInfo GetSelectionInfo(Microsoft.Office.Interop.Word.InlineShape inlineShape) =>
        new()
        {
            Description = inlineShape.AlternativeText,
            Type = SelectionType.Picture
        };

    private SelectionInfo GetSelectionInfo(Microsoft.Office.Interop.Word.Shape shape) =>
        new()
        {
            Description = shape.AlternativeText,
            Name = shape.Name,
            Type = ConvertMsoShapeType(shape.Type)
        };

    private SelectionInfo GetSelectionInfo(Microsoft.Office.Interop.PowerPoint.Slide slide)
    {
        // Looks on the slide's notes page for the first body placeholder and uses its text as the
        // description; when none is found, the description stays null.
        var placeholder =
            _officeAddin.PowerPointDispatcher.FindFirstPlaceholder(
                Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderBody,
                slide.NotesPage.Shapes);

        return new SelectionInfo
        {
            Name = _officeAddin.PowerPointDispatcher.GetTitle(slide),
            Description = placeholder?.TextFrame2.TextRange.Text,
            Type = SelectionType.Slide
        };
    }

    private SelectionInfo GetSelectionInfo(Microsoft.Office.Interop.PowerPoint.Shape shape)
    {
        MsoShapeType? placeholderType = null;

        // For a placeholder, the contained shape kind is mapped instead, so a placeholder holding
        // a chart maps to Chart rather than Office.
        if (shape.Type == MsoShapeType.msoPlaceholder)
            placeholderType = shape.PlaceholderFormat.ContainedType;

        return new SelectionInfo
        {
            Description = shape.AlternativeText,
            Name = shape.Name,
            Type = ConvertMsoShapeType(placeholderType ?? shape.Type)
        };
    }

    private IEnumerable<SelectionInfo> GetSelectionInfoPowerPoint()
    {
        var result = new List<SelectionInfo>();

        // A null active window yields the empty list without reading the selection.
        if (_officeAddin.PowerPointApplication.ActiveWindow is not null)
            switch (_officeAddin.PowerPointApplication.ActiveWindow.Selection.Type)
            {
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionNone:
                    break;
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionSlides:
                {
                    // Adds one entry per selected slide, in the order the slide range enumerates
                    // them.
                    foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in _officeAddin.PowerPointApplication
                                 .ActiveWindow.Selection.SlideRange)
                        result.Add(GetSelectionInfo(slide));
                    break;
                }
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionShapes:
                {
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in _officeAddin.PowerPointApplication
                                 .ActiveWindow.Selection.ShapeRange)
                        result.Add(GetSelectionInfo(shape));
                    break;
                }
                case Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionText:
                    // A text selection returns an empty result, the same as an empty selection or
                    // any unlisted selection type.
                    return [];
            }

        return result;
    }

    private IEnumerable<SelectionInfo> GetSelectionInfoWord()
    {
        var result = new List<SelectionInfo>();
        // Only inline-shape and shape selections are read; any other selection, such as text,
        // gives an empty list.
        switch (_officeAddin.WordApplication.Selection.Type)
        {
            case Microsoft.Office.Interop.Word.WdSelectionType.wdSelectionInlineShape:
            case Microsoft.Office.Interop.Word.WdSelectionType.wdSelectionShape:
                // For either selection type both collections are read, inline shapes first and
                // then floating shapes, so one list can mix both kinds.
                foreach (Microsoft.Office.Interop.Word.InlineShape shape in _officeAddin.WordApplication.Selection
                             .InlineShapes) result.Add(GetSelectionInfo(shape));

                foreach (Microsoft.Office.Interop.Word.Shape shape in _officeAddin.WordApplication.Selection
                             .ShapeRange) result.Add(GetSelectionInfo(shape));

                break;
        }

        return result;
    }
}
