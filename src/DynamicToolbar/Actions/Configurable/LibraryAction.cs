/*
 * Opens a library window, as a web browser action, pointed at a URL for a content type and an
 * optional library or category. The constructor fixes the window name and size limits. Settings
 * can override the library options, and a configured Url overrides the built URL entirely. Before
 * opening, the base checks must pass and the selection must be editable.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    [ExecuteOnly]
    public class LibraryAction : WebBrowserAction
    {
        public LibraryAction(string id) : base(id)
        {
            // Window defaults: a 1265×700 window that cannot shrink below 450×350.
            AllowLibraryChange = true;
            MultiSelect = false;
            Name = "LibraryWindow";
            Width = 1265;
            Height = 700;
            MinWidth = 450;
            MinHeight = 350;
        }

        public bool AllowLibraryChange { get; set; } = true;
        public string CustomHandler { get; set; }
        public string ContentType { get; set; } = "images";
        public System.Guid LibraryId { get; set; } = System.Guid.Empty;
        public bool MultiSelect { get; set; }
        public System.Guid CategoryId { get; set; } = System.Guid.Empty;

        protected override bool BeforeAction()
        {
            // Both conditions must hold. The && skips the selection check when the base check
            // fails.
            return base.BeforeAction() && OfficeAddin.IsEditableSelection();
        }

        public override string GetPreparedUrl()
        {
            // A blank Url means the URL is built from the library properties; any non-blank Url is
            // returned unchanged.
            if (string.IsNullOrWhiteSpace(Url))
            {
                // Path is Office/{ContentType}, with the library id appended when set. Example:
                // with LibraryId empty and a CategoryId set, the path stays Office/images and
                // categoryId becomes a query parameter. With both set, the library id goes into
                // the path and categoryId is left out. A customHandler parameter is added only
                // when CustomHandler is non-blank.
                return ServiceLayer.CreateFluentUrlBuilder()
                                   .AddPath("Office")
                                   .AddPath(ContentType)
                                   .AddPathWithCondition(LibraryId != System.Guid.Empty, $"{LibraryId:D}")
                                   .AddQueryParam("multiSelect", MultiSelect)
                                   .AddQueryParam("allowLibraryChange", AllowLibraryChange)
                                   .AddQueryParamWithCondition(LibraryId == System.Guid.Empty && CategoryId != System.Guid.Empty,
                                                               "categoryId", $"{CategoryId:D}")
                                   .AddQueryParamWithCondition(!string.IsNullOrWhiteSpace(CustomHandler), "customHandler", CustomHandler)
                                   .BuildUrl();
            }

            return Url;
        }

        public const string StoreResult = "StoreResult";

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // Base settings load first; then each key below falls back to the current value, so
            // the constructor and initializer defaults survive when a key is absent.
            base.LoadSettings(settings);

            AllowLibraryChange = settings.GetBoolSetting("allowlibrarychange", AllowLibraryChange);
            CategoryId = settings.GetGuidSetting("categoryid", CategoryId);
            ContentType = settings.GetStringSetting("contenttype", ContentType);
            LibraryId = settings.GetGuidSetting("libraryid", LibraryId);
            MultiSelect = settings.GetBoolSetting("multiselect", MultiSelect);
        }
    }
}
