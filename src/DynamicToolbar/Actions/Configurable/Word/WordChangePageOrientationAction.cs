/*
 * Toggles page orientation at the cursor by inserting a next-page section break and switching the
 * selection's PageSetup between portrait and landscape. DoExecute first asks CanChangeOrientation
 * whether the insertion point lies between the AllowFrom and AllowTo positions. If it does not, it
 * raises a feature-unavailable warning and returns false. Otherwise it inserts the break and flips
 * the orientation. It can then copy margins from MasterSection, apply the tri-state header and
 * footer options and scroll back to the cursor, and it finishes by running the follow-up action
 * for the new orientation. COM objects obtained along the way are released in finally blocks.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using Microsoft.Office.Interop.Word;
using System;
using System.Linq;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;

/// <summary>
/// Changes the orientation of a document at the point of a range.
/// </summary>
[SupportedHosts(Word = true)]
[ExecuteOnly]
public class WordChangePageOrientationAction(string id) : ConfigurableHostAction(id)
{
  // Public Properties

  public bool AdjustMargins { get; set; } = true;

  /// <summary>
  /// The default gives the selector two candidates, section 1 and table of contents 1; its function
  /// orders the resolved candidates by range end and takes the first, so the one ending earliest
  /// wins, and FirstOrDefault yields null when there are none.
  /// </summary>
  public DocumentPosition AllowFrom { get; set; } = new DocumentPositionSelector(ranges => ranges.OrderBy(r => r.Range.End).FirstOrDefault(), new DocumentPositionSection(1), new DocumentPositionTableOfContents(1));

  public DocumentPosition AllowTo { get; set; } = new DocumentPositionSection(0);

  /// <summary>
  /// Unlike the other tri-state options this one defaults to false, so it is written on every run
  /// unless the setting clears it.
  /// </summary>
  public bool? DifferentFirstPageHeaderFooter { get; set; } = false;

  /// <summary>
  /// A null value in this or any other LinkToPrevious option means that header or footer is left
  /// untouched, because ApplyLinkToPrevious returns early.
  /// </summary>
  public bool? FooterEvenPagesLinkToPrevious { get; set; }

  public bool? FooterFirstPageLinkToPrevious { get; set; }

  public bool? FooterPrimaryLinkToPrevious { get; set; }

  public bool? HeaderEvenPagesLinkToPrevious { get; set; }

  public bool? HeaderFirstPageLinkToPrevious { get; set; }

  public bool? HeaderPrimaryLinkToPrevious { get; set; }

  public DocumentPosition MasterSection { get; set; } = new DocumentPositionSection(1);

  public bool? OddAndEvenPagesHeaderFooter { get; set; }

  public string OnLandscapeAction { get; set; }

  public string OnPortraitAction { get; set; }

  protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

  protected override bool DoExecute(bool pressed)
  {
    Selection         selection = null;
    Document          document  = null;
    Range             range     = null;
    PageSetup         pageSetup = null;
    try
    {
      selection      = OfficeAddin.WordApplication.Selection;
      document       = selection.Document;
      range          = selection.Range;
      // docRange holds the same COM object as range, so collapsing it collapses range itself to
      // the start of the selection; the allowed-range check and the break below both use that
      // insertion point.
      var docRange = range;
      object direction = WdCollapseDirection.wdCollapseStart;
      docRange.Collapse(ref direction);
      if (CanChangeOrientation(document, range))
      {
        pageSetup = range.PageSetup;
        // The new orientation is the opposite of the current one: landscape becomes portrait, and
        // anything else becomes landscape.
        var orientation = pageSetup.Orientation == WdOrientation.wdOrientLandscape ? WdOrientation.wdOrientPortrait : WdOrientation.wdOrientLandscape;
        docRange = range;
        // The object variable is reused because the interop call takes its argument by reference;
        // the break is inserted at the collapsed insertion point.
        direction = WdBreakType.wdSectionBreakNextPage;
        docRange.InsertBreak(ref direction);
        pageSetup.Orientation = orientation;
        if (AdjustMargins)
          AdjustMarginSettings(document, pageSetup);

        // The PageSetup header and footer flags are integers in the interop model, so the bool is
        // converted with BoolToOfficeInt.
        if (DifferentFirstPageHeaderFooter.HasValue)
          pageSetup.DifferentFirstPageHeaderFooter = OfficeAddin.DefaultDispatcher.BoolToOfficeInt(DifferentFirstPageHeaderFooter.Value);

        if (OddAndEvenPagesHeaderFooter.HasValue)
          pageSetup.OddAndEvenPagesHeaderFooter = OfficeAddin.DefaultDispatcher.BoolToOfficeInt(OddAndEvenPagesHeaderFooter.Value);

        // Each call touches one header or footer of the first section in range, in a fixed order:
        // headers first, then footers.
        ApplyLinkToPrevious(range, WdHeaderFooterIndex.wdHeaderFooterEvenPages, true,  HeaderEvenPagesLinkToPrevious);
        ApplyLinkToPrevious(range, WdHeaderFooterIndex.wdHeaderFooterFirstPage, true,  HeaderFirstPageLinkToPrevious);
        ApplyLinkToPrevious(range, WdHeaderFooterIndex.wdHeaderFooterPrimary,   true,  HeaderPrimaryLinkToPrevious);
        ApplyLinkToPrevious(range, WdHeaderFooterIndex.wdHeaderFooterEvenPages, false, FooterEvenPagesLinkToPrevious);
        ApplyLinkToPrevious(range, WdHeaderFooterIndex.wdHeaderFooterFirstPage, false, FooterFirstPageLinkToPrevious);
        ApplyLinkToPrevious(range, WdHeaderFooterIndex.wdHeaderFooterPrimary,   false, FooterPrimaryLinkToPrevious);
        
        // This runs after the configured options, so the first-page header of the range's first
        // section always ends up unlinked, whatever HeaderFirstPageLinkToPrevious says.
        var firstHeader = range.Sections.First.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage];
        firstHeader.LinkToPrevious = false;
        
        GotoSelection(document, range);

        // The action is picked by the orientation just set: for example, a portrait page becomes
        // landscape, so OnLandscapeAction runs.
        var actionId = orientation == WdOrientation.wdOrientPortrait ? OnPortraitAction : OnLandscapeAction;
        OfficeAddin.DynamicToolbar.ExecuteActionValue(actionId);

        return true;
      }

      // Reached only when the insertion point is outside the allowed range; control then leaves
      // through finally and returns false.
      OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemWarningFeatureUnavailable);
    }
    finally
    {
       // Objects are released in the reverse of the order they were obtained.
       MarshalExtensions.TryReleaseComObject(pageSetup);
       MarshalExtensions.TryReleaseComObject(range);
       MarshalExtensions.TryReleaseComObject(document);
       MarshalExtensions.TryReleaseComObject(selection);
    }

    return false;
  }

  protected override ActionRequirement GetRequirements()
  {
    return ActionRequirement.EditableSelection;
  }

  protected override void LoadSettings(XmlSettingsReader settings)
  {
    // Each setting falls back to the current property value when absent, except the two follow-up
    // actions, which have no fallback.
    AdjustMargins                    = settings.GetBoolSetting("adjustmargins", AdjustMargins);
    AllowFrom                        = settings.GetDocumentPositionSetting("allowfrom", AllowFrom);
    AllowTo                          = settings.GetDocumentPositionSetting("allowto", AllowTo);
    DifferentFirstPageHeaderFooter   = settings.GetTriStateSetting("differentfirstpageheaderfooter", DifferentFirstPageHeaderFooter);
    FooterEvenPagesLinkToPrevious    = settings.GetTriStateSetting("footerevenpageslinktoprevious", FooterEvenPagesLinkToPrevious);
    FooterFirstPageLinkToPrevious    = settings.GetTriStateSetting("footerfirstpagelinktoprevious", FooterFirstPageLinkToPrevious);
    FooterPrimaryLinkToPrevious      = settings.GetTriStateSetting("footerprimarylinktoprevious", FooterPrimaryLinkToPrevious);
    HeaderEvenPagesLinkToPrevious    = settings.GetTriStateSetting("headerevenpageslinktoprevious", HeaderEvenPagesLinkToPrevious);
    HeaderFirstPageLinkToPrevious    = settings.GetTriStateSetting("headerfirstpagelinktoprevious", HeaderFirstPageLinkToPrevious);
    HeaderPrimaryLinkToPrevious      = settings.GetTriStateSetting("headerprimarylinktoprevious", HeaderPrimaryLinkToPrevious);
    MasterSection                    = settings.GetDocumentPositionSetting("mastersection", MasterSection);
    OddAndEvenPagesHeaderFooter      = settings.GetTriStateSetting("oddandevenpagesheaderfooter", OddAndEvenPagesHeaderFooter);
    OnLandscapeAction                = settings.GetActionSetting("onlandscapeaction", ActionType.Execute);
    OnPortraitAction                 = settings.GetActionSetting("onportraitaction", ActionType.Execute);
  }

  /// <summary>
  /// Copies the four page margins from the first section of MasterSection's range onto the given
  /// PageSetup; if that position does not resolve, the margins are left as they are.
  /// </summary>
  private void AdjustMarginSettings(Document document, PageSetup pageSetup)
  {
    Range     range     = null;
    Sections  sections  = null;
    Section   section   = null;
    PageSetup sourceSetup = null;
    try
    {
      if (MasterSection.TryGetRange(document, out range, out _))
      {
        sections  = range.Sections;
        section   = sections.First;
        sourceSetup    = section.PageSetup;
        pageSetup.LeftMargin   = sourceSetup.LeftMargin;
        pageSetup.RightMargin  = sourceSetup.RightMargin;
        pageSetup.TopMargin    = sourceSetup.TopMargin;
        pageSetup.BottomMargin = sourceSetup.BottomMargin;
      }
    }
    finally
    {
      MarshalExtensions.TryReleaseComObject(sourceSetup);
      MarshalExtensions.TryReleaseComObject(section);
      MarshalExtensions.TryReleaseComObject(sections);
      MarshalExtensions.TryReleaseComObject(range);
    }
  }
    
  /// <summary>
  /// Sets LinkToPrevious on one header or footer of the first section in range; isHeader selects
  /// Headers or Footers, and a null state means no change.
  /// </summary>
  private void ApplyLinkToPrevious(Range range, WdHeaderFooterIndex headerFooterIndex, bool isHeader, bool? state)
  {
    if (!state.HasValue)
      return;
        
    Sections           sections = null;
    Section            section = null;
    HeadersFooters     headersFooters = null;
    HeaderFooter       headerFooter = null;
    try
    {
      sections       = range.Sections;
      section        = sections.First;
      headersFooters = isHeader ? section.Headers : section.Footers;
      headerFooter   = headersFooters[headerFooterIndex];
      headerFooter.LinkToPrevious = state.Value;
    }
    finally
    {
      MarshalExtensions.TryReleaseComObject(headerFooter);
      MarshalExtensions.TryReleaseComObject(headersFooters);
      MarshalExtensions.TryReleaseComObject(section);
      MarshalExtensions.TryReleaseComObject(sections);
    }
  }
  
  /// <summary>
  /// Both positions must resolve to a single range, and the cursor must lie inside it; if either
  /// step fails, the orientation is not changed.
  /// </summary>
  private bool CanChangeOrientation(Document document, Range cursorPosition)
  {
    return DocumentPosition.TryGetRange(document, AllowFrom, AllowTo, out var allowedRange) && cursorPosition.InRange(allowedRange);
  }

  /// <summary>
  /// Scrolls the document window so that the start of the range is shown, then selects the range,
  /// which puts the cursor back at the insertion point.
  /// </summary>
  private void GotoSelection(Document document, Range cursorPosition)
  {
    Window window = null;
    try
    {
      window = document.ActiveWindow;
      object start = true;
      window.ScrollIntoView(cursorPosition, ref start);
      cursorPosition.Select();
    }
    finally
    {
      MarshalExtensions.TryReleaseComObject(window);
    }
  }
}
