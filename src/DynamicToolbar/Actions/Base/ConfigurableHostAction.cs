/*
 * The HostAction counterpart of ConfigurableAction. The cache level starts at DefaultCacheLevel
 * and can be overridden by the "cachelevel" setting. Configure then calls LoadSettings and
 * SetConditions, in that order. Null settings change nothing.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base
{
  public abstract class ConfigurableHostAction : HostAction, IConfigurableAction
  {
    private ActionCacheLevel _cacheLevel;

    protected ConfigurableHostAction(string id)
      : base(id)
    {
      // Gives unconfigured actions a cache level before Configure runs, if it runs at all.
      _cacheLevel = DefaultCacheLevel;
    }

    public override ActionCacheLevel CacheLevel => _cacheLevel;

    protected abstract ActionCacheLevel DefaultCacheLevel { get; }

    public void Configure(XmlSettingsReader settings)
    {
      if (settings != null)
      {
        // Falls back to DefaultCacheLevel when "cachelevel" gives nothing.
        _cacheLevel = settings.GetEnumSetting("cachelevel", DefaultCacheLevel);

        LoadSettings(settings);
        SetConditions(settings.GetConditions());
      }
    }

    protected abstract void LoadSettings(XmlSettingsReader settings);
  }
}
