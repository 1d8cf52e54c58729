/*
 * Toolbar action contract: read-only Id and CacheLevel, a settable Enabled flag, CanExecute, and
 * Execute, which takes a pressed flag and returns a bool.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IAction
    {
        ActionCacheLevel CacheLevel { get; }

        bool Enabled { get; set; }

        string Id { get; }

        bool CanExecute();

        bool Execute(bool pressed);
    }
}
