namespace Gml.Launcher.Core.Services;

/// <summary>
/// Localized texts by key
/// </summary>
public interface ILocalizationService
{
    string GetString(string key);
}
