/*
 * Copies each custom document property's value onto the content type property that has the same
 * name, for Excel, Word or PowerPoint documents. Both collections come from DefaultDispatcher.
 * Properties with no matching content property, or whose content property is read-only, are
 * skipped. Any exception makes the action report false, and the COM collections are released in
 * every case.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using Microsoft.Office.Core;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word
{
    [ExecuteOnly]
    [SupportedHosts(Excel = true, Word = true, PowerPoint = true)]
    public class UpdateContentTypePropertiesAction : HostAction, ISystemAction
    {
        public UpdateContentTypePropertiesAction()
            : base("System.UpdateContentTypeProperties")
        {
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.UpdateContentTypeProperties;
            }
        }
        public override ActionCacheLevel CacheLevel
        {
            get
            {
                return ActionCacheLevel.None;
            }
        }

		protected override bool DoExecute(bool pressed)
		{
			DocumentProperties documentProperties = null;
			MetaProperties contentProperties = null;

			try
			{
				documentProperties = OfficeAddin.DefaultDispatcher.GetCustomDocumentProperties();
				contentProperties = OfficeAddin.DefaultDispatcher.GetContentTypeProperties();

				// If either collection is null, nothing is copied, yet the action still returns
				// true.
				if (documentProperties != null && contentProperties != null)
				{
					// Office COM collections are indexed from 1, so the loop runs from 1 to Count
					// inclusive. For example, with three properties it reads indexes 1, 2 and 3.
					for (int i = 1; i <= documentProperties.Count; i++)
					{
						var documentProperty = documentProperties[i];

						// The lookup is by the document property's name, and a null result means
						// there is no content property to update.
						var contentProperty = contentProperties[documentProperty.Name];
						if (contentProperty != null && !contentProperty.IsReadOnly)
						{
							contentProperty.Value = documentProperty.Value;
						}

						// Each per-item COM wrapper is released within its own iteration, so
						// references do not pile up until the loop ends.
						MarshalExtensions.TryReleaseComObject(contentProperty);
						MarshalExtensions.TryReleaseComObject(documentProperty);
					}
				}

				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				MarshalExtensions.TryReleaseComObject(contentProperties);
				MarshalExtensions.TryReleaseComObject(documentProperties);
			}	
		}

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.EditableSelection;
        }
    }
}
