using System.Reactive;
using System.Reactive.Threading.Tasks;
using Avalonia.Headless.XUnit;
using Gml.Client.Models;
using Gml.Launcher.Core.Services;
using Gml.Launcher.Core.Storage;
using Gml.Launcher.ViewModels;
using Gml.Launcher.ViewModels.Pages;
using ReactiveUI;
using Splat;

namespace Gml.Launcher.Tests;

public class AccountsSwitcherViewModelTests
{
    private static readonly AuthLauncherUser Steve = new() { Name = "Steve", Uuid = "u-1" };
    private static readonly AuthLauncherUser Alex = new() { Name = "Alex", Uuid = "u-2" };

    private static async Task<MainWindowViewModel> OpenWithSavedAccountsAsync()
    {
        // A host that refuses connections keeps these tests independent of any backend.
        TestApp.Configure(TestApp.ClosedPortHost());
        var accounts = Locator.Current.GetService<IAccountsService>()!;
        await accounts.SaveOrUpdateAccountAsync(Steve);
        await accounts.SaveOrUpdateAccountAsync(Alex);
        await accounts.SetActiveAccountAsync(Steve);

        var main = new MainWindowViewModel();
        // The main view model loads accounts asynchronously, so the test waits until the active
        // one is shown.
        await TestApp.WaitFor(() => main.AccountsSwitcher.SelectedAccount?.Uuid == Steve.Uuid);
        return main;
    }

    /// <summary>
    /// Commands are exposed as ICommand. The cast must match CreateFromTask&lt;AuthLauncherUser&gt;
    /// to await completion.
    /// </summary>
    private static Task Run(System.Windows.Input.ICommand command, AuthLauncherUser user) =>
        ((ReactiveCommand<AuthLauncherUser, Unit>)command).Execute(user).ToTask();

    private static Task<AuthLauncherUser?> StoredActiveAsync() =>
        Locator.Current.GetService<IStorageService>()!.GetAsync<AuthLauncherUser>("UserInfo");

    [AvaloniaFact]
    public async Task Switch_ChangesStoredActiveAccount()
    {
        var switcher = (await OpenWithSavedAccountsAsync()).AccountsSwitcher;

        // Accounts[1] is Alex because of the save order.
        await Run(switcher.SwitchAccountCommand, switcher.Accounts[1]);

        Assert.Equal(Alex.Uuid, (await StoredActiveAsync())?.Uuid);
        Assert.Equal(Alex.Uuid, switcher.SelectedAccount?.Uuid);
        Assert.True(switcher.CanSwitch);
    }

    [AvaloniaFact]
    public async Task Remove_ActiveMovesToRemaining_AndRemovingLastOpensSignIn()
    {
        var main = await OpenWithSavedAccountsAsync();
        var switcher = main.AccountsSwitcher;

        // Removing active Steve makes Alex, the first remaining account, active.
        await Run(switcher.RemoveAccountCommand, switcher.Accounts[0]);

        Assert.Equal(Alex.Uuid, (await StoredActiveAsync())?.Uuid);
        Assert.Equal([Alex.Uuid], switcher.Accounts.Select(a => a.Uuid));
        Assert.Equal(Alex.Uuid, switcher.SelectedAccount?.Uuid);
        Assert.False(main.IsSignInOpen);

        // Removing the last account leaves no active one. The non-cancellable sign-in is awaited
        // because navigation happens asynchronously.
        await Run(switcher.RemoveAccountCommand, switcher.Accounts[0]);

        Assert.Empty(switcher.Accounts);
        await TestApp.WaitFor(() => main.Router.GetCurrentViewModel() is LoginPageViewModel { CanCancel: false });
    }

    [AvaloniaFact]
    public async Task AddAccount_OpensSignInThatCancelsBackToSwitcher()
    {
        var main = await OpenWithSavedAccountsAsync();

        main.AccountsSwitcher.AddAccountCommand.Execute(null);
        await TestApp.WaitFor(() => main.IsSignInOpen);
        var page = Assert.IsType<LoginPageViewModel>(main.Router.GetCurrentViewModel());
        Assert.True(page.CanCancel);

        // Cancel clears the stack and leaves the selection untouched.
        page.CancelCommand.Execute(null);
        await TestApp.WaitFor(() => !main.IsSignInOpen);
        Assert.Equal(Steve.Uuid, main.AccountsSwitcher.SelectedAccount?.Uuid);
    }
}
