/*
 * Maps a ribbon id string, as used by Office ribbon definitions, to the matching ADXRibbons value
 * from Add-in Express. Only the ids listed in the switch are recognised, and any other input falls
 * back to the enum's default value. Callers therefore need their own check if they must tell a
 * recognised id from an unknown one.
 */
using AddinExpress.MSO;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    public static class DynamicToolbarValueConverter
    {
        /// <summary>
        /// Matching is ordinal and case-sensitive, so "microsoft.word.document" or an id with extra
        /// spaces goes to the default branch; a null id also goes there, since a null string
        /// matches no case label.
        /// </summary>
        public static ADXRibbons ToADXRibbons(string ribbonId)
        {
            switch (ribbonId)
            {
                // Each case follows one pattern: drop "Microsoft.", join the remaining segments
                // and prefix "msr", so "Microsoft.Outlook.Mail.Compose" becomes
                // msrOutlookMailCompose.
                case "Microsoft.Access.Database":
                    return ADXRibbons.msrAccessDatabase;

                case "Microsoft.Excel.Workbook":
                    return ADXRibbons.msrExcelWorkbook;

                case "Microsoft.InfoPath.Designer":
                    return ADXRibbons.msrInfoPathDesigner;

                case "Microsoft.InfoPath.Editor":
                    return ADXRibbons.msrInfoPathEditor;

                case "Microsoft.InfoPath.PrintPreview":
                    return ADXRibbons.msrInfoPathPrintPreview;

                case "Microsoft.OMS.MMS.Compose":
                    return ADXRibbons.msrOMSMMSCompose;

                case "Microsoft.OMS.MMS.Read":
                    return ADXRibbons.msrOMSMMSRead;

                case "Microsoft.OMS.SMS.Compose":
                    return ADXRibbons.msrOMSSMSCompose;

                case "Microsoft.OMS.SMS.Read":
                    return ADXRibbons.msrOMSSMSRead;

                case "Microsoft.Outlook.Appointment":
                    return ADXRibbons.msrOutlookAppointment;

                case "Microsoft.Outlook.Contact":
                    return ADXRibbons.msrOutlookContact;

                case "Microsoft.Outlook.DistributionList":
                    return ADXRibbons.msrOutlookDistributionList;

                case "Microsoft.Outlook.Explorer":
                    return ADXRibbons.msrOutlookExplorer;

                case "Microsoft.Outlook.Journal":
                    return ADXRibbons.msrOutlookJournal;

                case "Microsoft.Outlook.Mail.Compose":
                    return ADXRibbons.msrOutlookMailCompose;

                case "Microsoft.Outlook.Mail.Read":
                    return ADXRibbons.msrOutlookMailRead;

                case "Microsoft.Outlook.MeetingRequest.Read":
                    return ADXRibbons.msrOutlookMeetingRequestRead;

                case "Microsoft.Outlook.MeetingRequest.Send":
                    return ADXRibbons.msrOutlookMeetingRequestSend;

                case "Microsoft.Outlook.Post.Compose":
                    return ADXRibbons.msrOutlookPostCompose;

                case "Microsoft.Outlook.Post.Read":
                    return ADXRibbons.msrOutlookPostRead;

                case "Microsoft.Outlook.Report":
                    return ADXRibbons.msrOutlookReport;

                case "Microsoft.Outlook.Resend":
                    return ADXRibbons.msrOutlookResend;

                case "Microsoft.Outlook.Response.Compose":
                    return ADXRibbons.msrOutlookResponseCompose;

                case "Microsoft.Outlook.Response.CounterPropose":
                    return ADXRibbons.msrOutlookResponseCounterPropose;

                case "Microsoft.Outlook.Response.Read":
                    return ADXRibbons.msrOutlookResponseRead;

                case "Microsoft.Outlook.RSS":
                    return ADXRibbons.msrOutlookRSS;

                case "Microsoft.Outlook.Sharing.Compose":
                    return ADXRibbons.msrOutlookSharingCompose;

                case "Microsoft.Outlook.Sharing.Read":
                    return ADXRibbons.msrOutlookSharingRead;

                case "Microsoft.Outlook.Task":
                    return ADXRibbons.msrOutlookTask;

                case "Microsoft.PowerPoint.Presentation":
                    return ADXRibbons.msrPowerPointPresentation;

                case "Microsoft.Project.Project":
                    return ADXRibbons.msrProjectProject;

                case "Microsoft.Publisher.Publication":
                    return ADXRibbons.msrPublisherPublication;

                case "Microsoft.Visio.Drawing":
                    return ADXRibbons.msrVisioDrawing;

                case "Microsoft.Word.Document":
                    return ADXRibbons.msrWordDocument;

                // Returns the zero value of ADXRibbons rather than throwing, so this result cannot
                // be told apart from an enum member whose value is zero, if one exists.
                default:
                    return default(ADXRibbons);
            }
        }
    }
}
