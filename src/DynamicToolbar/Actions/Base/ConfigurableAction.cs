/*
 * An action whose cache level and conditions come from XML settings. The constructor starts from
 * DefaultCacheLevel. Configure then reads "cachelevel", lets the subclass read its own settings
 * and finally sets the conditions. With null settings, the defaults and the existing conditions
 * stay unchanged.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base
{
  public abstract class ConfigurableAction : Action, IConfigurableAction
  {
    private ActionCacheLevel _cacheLevel;

    protected ConfigurableAction(string id)
      : base(id)
    {
      // Set here so that an action that is never configured still has a valid cache level.
      _cacheLevel = DefaultCacheLevel;
    }

    public override ActionCacheLevel CacheLevel => _cacheLevel;

    protected abstract ActionCacheLevel DefaultCacheLevel { get; }

    public void Configure(XmlSettingsReader settings)
    {
      if (settings != null)
      {
        // DefaultCacheLevel is passed as the fallback when the setting does not give a value.
        _cacheLevel = settings.GetEnumSetting("cachelevel", DefaultCacheLevel);

        LoadSettings(settings);
        SetConditions(settings.GetConditions());
      }
    }

    protected abstract void LoadSettings(XmlSettingsReader settings);
  }
}
