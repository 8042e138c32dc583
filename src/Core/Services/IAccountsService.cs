using Gml.Client.Models;

namespace Gml.Launcher.Core.Services;

/// <summary>
/// Saved accounts and the active one
/// </summary>
public interface IAccountsService
{
    Task<List<AuthLauncherUser>> GetAccountsAsync();
    Task SaveOrUpdateAccountAsync(AuthLauncherUser account);
    Task RemoveAccountAsync(string uuid);
    Task SetActiveAccountAsync(AuthLauncherUser account);
}
