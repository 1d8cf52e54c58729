namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Office add-in event identifier
    /// </summary>
    public enum OfficeAddinHostEvent
    {
        /// <summary>
        /// Occurs when any sheet is activated.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeExcelEvent.SheetActivate")]
        ExcelSheetActivate,
        /// <summary>
        /// Occurs when a workbook window is activated.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeExcelEvent.WindowActivate")]
        ExcelWindowActivate,
        /// <summary>
        /// Occurs when a workbook window is deactivated.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeExcelEvent.WindowDeactivate")]
        ExcelWindowDeactivate,
        /// <summary>
        /// Occurs when the active explorer is activated.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeOutlookEvent.ExplorerActivate")]
        OutlookExplorerActivate,
        /// <summary>
        /// Occurs when a explorer is closed.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeOutlookEvent.ExplorerClose")]
        OutlookExplorerClose,
        /// <summary>
        /// Occurs when the explorer deactivates a currently active explorer.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeOutlookEvent.ExplorerDeactivate")]
        OutlookExplorerDeactivate,
        /// <summary>
        /// Occurs when a new folder has been shown in the explorer.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeOutlookEvent.ExplorerFolderSwitch")]
        OutlookExplorerFolderSwitch,
        /// <summary>
        /// Occurs when the selection of the active explorer has changed.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeOutlookEvent.ExplorerSelectionChange")]
        OutlookExplorerSelectionChange,
        /// <summary>
        /// Occurs when an inspector is activated.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeOutlookEvent.InspectorActivate")]
        OutlookInspectorActivate,
        /// <summary>
        /// Occurs when an inspector is closed.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeOutlookEvent.InspectorClose")]
        OutlookInspectorClose,
        /// <summary>
        /// Occurs when an inspector has been deactivated, typically because another inspector has been activated.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeOutlookEvent.InspectorDeactivate")]
        OutlookInspectorDeactivate,
        /// <summary>
        /// Occurs when an item is being sent from an inspector window.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeOutlookEvent.ItemSend")]
        OutlookItemSend,
        /// <summary>
        /// Occurs when a new inspector is displayed.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeOutlookEvent.NewInspector")]
        OutlookNewInspector,
        /// <summary>
        /// Occurs when a new presentation is created.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficePowerPointEvent.AfterNewPresentation")]
        PowerPointAfterNewPresentation,
        /// <summary>
        /// Occurs when an existing presentation is opened.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficePowerPointEvent.AfterPresentationOpen")]
        PowerPointAfterPresentationOpen,
        /// <summary>
        /// Occurs when the command bars change.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficePowerPointEvent.CommandBarsUpdate")]
        PowerPointCommandBarsUpdate,
        /// <summary>
        /// Occurs when a new slide is selected.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficePowerPointEvent.SlideSelectionChanged")]
        PowerPointSlideSelectionChanged,
        /// <summary>
        /// Occurs when a slide show is terminated.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficePowerPointEvent.SlideShowEnd")]
        PowerPointSlideShowEnd,
        /// <summary>
        /// Occurs when a new presentation window is activated.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficePowerPointEvent.WindowActivate")]
        PowerPointWindowActivate,
        /// <summary>
        /// Occurs when a new presentation window is deactivated.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficePowerPointEvent.WindowDeactivate")]
        PowerPointWindowDeactivate,
        /// <summary>
        /// Occurs just before a document is printed.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeWordEvent.DocumentBeforePrint")]
        WordDocumentBeforePrint,
        /// <summary>
        /// Occurs when any document in the Documents collection has changed.
        /// </summary>
        [OfficeAddinHostEventInfo("OfficeWordEvent.DocumentChange")]
        WordDocumentChange,
    }
}
