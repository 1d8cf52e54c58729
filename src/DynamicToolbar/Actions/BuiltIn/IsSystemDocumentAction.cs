using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
    /// <summary>
    /// Action for system document test.
    /// </summary>
    public class IsSystemDocumentAction : HostAction, ISystemAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsSystemDocumentAction"/> class.
        /// </summary>
        public IsSystemDocumentAction() : base("System.IsSystemDocument")
        {
        }

        /// <summary>
        /// Gets the system action type.
        /// </summary>
        public SystemActionType ActionType 
        { 
            get { return SystemActionType.IsSystemDocument; } 
        }

        /// <summary>
        /// Gets a action cache level.
        /// </summary>
        public override ActionCacheLevel CacheLevel
        {
            // Cached per document, because whether a document is a system document does not change
            // while it stays open, unlike the per-run checks.
            get { return ActionCacheLevel.Document; }
        }

        /// <inheritdoc />
        protected override bool DoExecute(bool pressed)
        {
            HostStateInfo hostState = OfficeAddin.DynamicToolbar.HostStateInfo;
            // Documents not produced by the system are rejected before their parsed project info
            // is read.
            if (hostState.IsEdbsDocument == false) return false;

            // An empty project name counts as local. Otherwise the name must equal the local
            // project name, ignoring case, so documents from other projects are excluded.
            return 
                string.IsNullOrWhiteSpace(hostState.ParsedDocumentInfo.ProjectName) ||
                string.Compare(hostState.ParsedDocumentInfo.ProjectName, OfficeAddin.DynamicToolbar.LocalProjectName, true) == 0;
        }

        /// <inheritdoc />
        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }
    } 
} 
