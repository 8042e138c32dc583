/*
 * Keeps the list of saved user accounts under the "SavedAccounts" storage key and the current
 * account under "UserInfo". Every change reads the whole list, edits it in memory, then writes the
 * full list back.
 */
using Gml.Client.Models;
using Gml.Launcher.Core.Storage;

namespace Gml.Launcher.Core.Services
{
    /// <summary>
    /// Service for managing saved accounts
    /// </summary>
    public class AccountsService : IAccountsService
    {
        private IStorageService _storage;

        public AccountsService(IStorageService storage)
        {
            _storage = storage;
        }

        public async Task<List<AuthLauncherUser>> GetAccountsAsync()
        {
            // When nothing is stored, a new empty list is returned, so callers can change the
            // result directly.
            return await _storage.GetAsync<List<AuthLauncherUser>>("SavedAccounts") ?? [];
        }

        public async Task SaveOrUpdateAccountAsync(AuthLauncherUser account)
        {
            var accounts = await GetAccountsAsync();
            // Removing any entry with the same Uuid first makes this an upsert: the account ends
            // up in the list once, at the end.
            accounts.RemoveAll(c => c.Uuid == account.Uuid);

            accounts.Add(account);

            await _storage.SetAsync("SavedAccounts", accounts);
        }

        public async Task RemoveAccountAsync(string uuid)
        {
            var accounts = await GetAccountsAsync();
            // Storage is written only when at least one entry matched the uuid.
            if (accounts.RemoveAll(c => c.Uuid == uuid) > 0)
            {
                await _storage.SetAsync("SavedAccounts", accounts);
            }
        }

        public Task SetActiveAccountAsync(AuthLauncherUser account)
        {
            return _storage.SetAsync("UserInfo", account);
        }
    }
}
