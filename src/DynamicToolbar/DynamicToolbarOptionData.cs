/*
 * Holds one immutable toolbar option: a required Id, which throws ArgumentNullException when null,
 * plus a Value and an EnabledAction that may each be null.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
	internal class DynamicToolbarOptionData
	{
		public DynamicToolbarOptionData(string id,
		                                string value,
		                                string enabledAction)
		{
			this.Id = id ?? throw new System.ArgumentNullException(nameof(id));
			this.Value = value;
			this.EnabledAction = enabledAction;
		}

		public string EnabledAction
		{
			get;
		}

		public string Id
		{
			get;
		}

		public string Value
		{
			get;
		}
	}
}
