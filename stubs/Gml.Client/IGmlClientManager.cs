// Stand-in for the backend client library's manager interface: the members the launcher calls.
using Gml.Client.Models;

namespace Gml.Client.Interfaces;

/// <summary>
/// Talks to the launcher's backend.
/// </summary>
public interface IGmlClientManager
{
    Uri HostUri { get; }

    Task<AuthResult> SignInAsync(string login, string password, string? twoFactorCode = null);
}
