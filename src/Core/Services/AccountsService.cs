using Gml.Client.Models;
using Gml.Launcher.Core.Storage;

namespace Gml.Launcher.Core.Services
{
    /// <summary>
    /// Service for managing saved accounts
    /// </summary>
    public class AccountsService : IAccountsService
    {
        private IStorageService sv;

        public AccountsService(IStorageService storage)
        {
            sv = storage;
        }

        public async Task<List<AuthLauncherUser>> GetAccountsAsync()
        {
            // A null result from storage becomes a new empty list, so callers can always add to
            // it.
            return await sv.GetAsync<List<AuthLauncherUser>>("SavedAccounts") ?? [];
        }

        public async Task SaveOrUpdateAccountAsync(AuthLauncherUser account)
        {
            var a = await GetAccountsAsync();
            // Replacing every entry with the same Uuid keeps one entry per account, and the
            // updated one moves to the end.
            a.RemoveAll(c => c.Uuid == account.Uuid);

            a.Add(account);

            await sv.SetAsync("SavedAccounts", a);
        }

        public async Task RemoveAccountAsync(string uuid)
        {
            var a = await GetAccountsAsync();
            // Storage is rewritten only when an entry was removed.
            if (a.RemoveAll(c => c.Uuid == uuid) > 0)
            {
                await sv.SetAsync("SavedAccounts", a);
            }
        }

        public Task SetActiveAccountAsync(AuthLauncherUser account)
        {
            return sv.SetAsync("UserInfo", account);
        }
    }
}
