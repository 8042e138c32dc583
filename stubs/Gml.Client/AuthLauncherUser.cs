// Stand-in for the backend client library's signed-in user: the members the launcher reads.
namespace Gml.Client.Models;

/// <summary>
/// A signed-in launcher account.
/// </summary>
public class AuthLauncherUser
{
    public string Name { get; set; } = string.Empty;
    public string Uuid { get; set; } = string.Empty;
}
