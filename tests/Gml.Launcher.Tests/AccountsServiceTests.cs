using Gml.Client.Models;
using Gml.Launcher.Core.Services;
using Gml.Launcher.Core.Storage;

namespace Gml.Launcher.Tests;

public class AccountsServiceTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own temp folder. The inner
    /// folder does not exist yet, so the first write must create it.
    /// </summary>
    private readonly string _file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Gml.Launcher", "storage.json");

    [Fact]
    public async Task SaveSameUuidTwice_KeepsOneEntry_UpdatedOneLast()
    {
        var service = new AccountsService(new LocalStorageService(_file));
        await service.SaveOrUpdateAccountAsync(new AuthLauncherUser { Name = "Old", Uuid = "u-1" });
        await service.SaveOrUpdateAccountAsync(new AuthLauncherUser { Name = "Alex", Uuid = "u-2" });

        // The same Uuid replaces the old entry and moves it last: the order becomes u-2, u-1.
        await service.SaveOrUpdateAccountAsync(new AuthLauncherUser { Name = "New", Uuid = "u-1" });

        Assert.Equal(["Alex", "New"], (await service.GetAccountsAsync()).Select(a => a.Name));
    }

    [Fact]
    public async Task RemoveUnknownUuid_LeavesFileAsItWas()
    {
        var service = new AccountsService(new LocalStorageService(_file));
        await service.SaveOrUpdateAccountAsync(new AuthLauncherUser { Name = "Steve", Uuid = "u-1" });
        // Both the timestamp and the content are checked, because an unknown Uuid must not cause a
        // write at all.
        var before = File.GetLastWriteTimeUtc(_file);
        var content = await File.ReadAllTextAsync(_file);

        await service.RemoveAccountAsync("unknown");

        Assert.Equal(before, File.GetLastWriteTimeUtc(_file));
        Assert.Equal(content, await File.ReadAllTextAsync(_file));
    }

    [Fact]
    public async Task SavedAccounts_AreReadBackByNewStorageOnSameFile()
    {
        var steve = new AuthLauncherUser { Name = "Steve", Uuid = "u-1" };
        var first = new AccountsService(new LocalStorageService(_file));
        await first.SaveOrUpdateAccountAsync(steve);
        await first.SetActiveAccountAsync(steve);

        // A new storage on the same file proves the data reached disk, not just memory.
        var storage = new LocalStorageService(_file);
        var accounts = await new AccountsService(storage).GetAccountsAsync();

        Assert.Equal("Steve", Assert.Single(accounts).Name);
        Assert.Equal("u-1", (await storage.GetAsync<AuthLauncherUser>("UserInfo"))?.Uuid);
    }
}
