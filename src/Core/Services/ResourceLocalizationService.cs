/*
 * Looks up localized strings in the assembly's resource table, using the culture set on the
 * resources class.
 */
using Avalonia;
namespace Gml.Launcher.Core.Services;

/// <summary>
/// Resource-based localization service
/// </summary>
public class ResourceLocalizationService : ILocalizationService
{
    public string GetString(string key)
    {
        if (Application.Current == null)
        {
            // No lookup happens while no Avalonia application is running.
            throw new ArgumentException($"Key '{key}' not found in resources");
        }

        // A key missing from the resources raises an exception instead of returning null.
        return TryGetLocalizedString(key) ??
               throw new Exception("Resource \"" + key + "\" not found");
    }

    private static string? TryGetLocalizedString(string key)
    {
        return Assets.Resources.Resources.ResourceManager.GetString(key, Assets.Resources.Resources.Culture);
    }
}
