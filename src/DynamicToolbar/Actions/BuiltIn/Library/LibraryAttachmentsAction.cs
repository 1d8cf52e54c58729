/*
 * Defines an execute-only system action, identified as System.Library.Attachments, that builds on
 * the LibraryAction base with its content type set to Attachments. It needs an active document
 * before it can run.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Library
{
    /// <summary>
    /// Library Attachments action.
    /// </summary>
    [ExecuteOnly]
    public class LibraryAttachmentsAction : LibraryAction, ISystemAction, IDefaultImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LibraryAttachmentsAction"/> class.
        /// </summary>
        public LibraryAttachmentsAction() : base("System.Library.Attachments")
        {
            // ContentType is inherited and is set in the constructor body, which runs only after
            // the base constructor has finished.
            ContentType = "Attachments";
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType
        {
            get { return SystemActionType.LibraryAttachments; }
        }

        /// <inheritdoc />
        public override ActionCacheLevel CacheLevel
        {
            // No cache level, unlike the Run or Document levels used by the test actions.
            get { return ActionCacheLevel.None; }
        }

        /// <inheritdoc />
        public string DefaultImage
        {
            get { return "LibraryAttachments"; }
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            // Declares that an active document is needed before this action can run.
            return ActionRequirement.ActiveDocument;
        }
    }
} 
