using Gml.Launcher.Models;

namespace Gml.Launcher.Core.Services;

/// <summary>
/// Looks up a player's rank
/// </summary>
public interface IPrivilegeService
{
    Task<PrivilegeInfo?> GetPrivilegeAsync(string userName, CancellationToken cancellationToken = default);
}
