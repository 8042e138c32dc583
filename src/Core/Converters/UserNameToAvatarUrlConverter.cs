using System.Globalization;
using Avalonia.Data.Converters;
using Gml.Client.Interfaces;
using Gml.Launcher.Core.Exceptions;
using Splat;

namespace Gml.Launcher.Core.Converters;

/// <summary>
/// A user name to the address of its avatar on the backend
/// </summary>
public class UserNameToAvatarUrlConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Non-string values, null included, give null, so no address is bound.
        if (value is not string name)
            return null;

        // The manager is resolved on every conversion and throws if services were never
        // configured.
        var manager = Locator.Current.GetService<IGmlClientManager>() ?? throw new ServiceNotFoundException(typeof(IGmlClientManager));
        // Escaping keeps the name in one path segment, e.g. "a b" gives "avatars/a%20b". If
        // HostUri lacks a trailing slash, relative resolution replaces its last segment.
        return new Uri(manager.HostUri, "avatars/" + Uri.EscapeDataString(name)).ToString();
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
