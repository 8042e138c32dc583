using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using Gml.Client.Models;
using Gml.Launcher.Core.Exceptions;
using Gml.Launcher.Core.Services;
using Gml.Launcher.Core.Storage;
using Gml.Launcher.ViewModels.Pages;
using ReactiveUI;
using Splat;

namespace Gml.Launcher.ViewModels.Components;

/// <summary>
/// Saved accounts: switch, remove, add
/// </summary>
public class AccountsSwitcherViewModel : ReactiveObject
{
    private readonly IScreen _screen;
    private readonly IAccountsService _accountsService;
    private readonly IStorageService _storage;
    private IReadOnlyList<AuthLauncherUser> _accounts = [];
    private AuthLauncherUser? _selectedAccount;
    private bool _canSwitch = true;

    /// <summary>
    /// A service not passed in is taken from the locator. If neither supplies it,
    /// ServiceNotFoundException is thrown.
    /// </summary>
    public AccountsSwitcherViewModel(IScreen screen, IAccountsService? accountsService = null, IStorageService? storage = null)
    {
        _screen = screen;
        _accountsService = accountsService ?? Locator.Current.GetService<IAccountsService>() ?? throw new ServiceNotFoundException(typeof(IAccountsService));
        _storage = storage ?? Locator.Current.GetService<IStorageService>() ?? throw new ServiceNotFoundException(typeof(IStorageService));

        SwitchAccountCommand = ReactiveCommand.CreateFromTask<AuthLauncherUser>(SwitchAccountAsync);
        RemoveAccountCommand = ReactiveCommand.CreateFromTask<AuthLauncherUser>(RemoveAccountAsync);
        // Only completion of the navigation matters, so its result is mapped to Unit. This sign-in
        // page can be cancelled.
        AddAccountCommand = ReactiveCommand.CreateFromObservable(() =>
            _screen.Router.Navigate.Execute(new LoginPageViewModel(_screen, canCancel: true)).Select(_ => Unit.Default));
    }

    public IReadOnlyList<AuthLauncherUser> Accounts
    {
        get => _accounts;
        set => this.RaiseAndSetIfChanged(ref _accounts, value);
    }

    /// <summary>
    /// The active account, or null when none of the saved ones is active
    /// </summary>
    public AuthLauncherUser? SelectedAccount
    {
        get => _selectedAccount;
        set => this.RaiseAndSetIfChanged(ref _selectedAccount, value);
    }

    /// <summary>
    /// False while a switch or removal runs. The finally blocks restore it even when the service
    /// throws.
    /// </summary>
    public bool CanSwitch
    {
        get => _canSwitch;
        set => this.RaiseAndSetIfChanged(ref _canSwitch, value);
    }

    public ICommand SwitchAccountCommand { get; }
    public ICommand RemoveAccountCommand { get; }
    public ICommand AddAccountCommand { get; }

    /// <summary>
    /// Reloads the saved accounts; with no active one, opens the sign-in page, which cannot be cancelled.
    /// </summary>
    public async Task LoadAsync()
    {
        var accounts = await _accountsService.GetAccountsAsync();
        // The active account is matched by Uuid, not by reference, because storage deserializes a
        // fresh object.
        var active = await _storage.GetAsync<AuthLauncherUser>("UserInfo");

        Accounts = accounts;
        // The list resets its selection when its items change, so the selection is set after them.
        SelectedAccount = accounts.FirstOrDefault(a => a.Uuid == active?.Uuid);

        // Execute is lazy and does nothing until subscribed. With no active account, sign-in opens
        // and cannot be cancelled.
        if (SelectedAccount is null)
            _screen.Router.Navigate.Execute(new LoginPageViewModel(_screen, canCancel: false)).Subscribe();
    }

    private async Task SwitchAccountAsync(AuthLauncherUser account)
    {
        CanSwitch = false;
        try
        {
            await _accountsService.SetActiveAccountAsync(account);
            SelectedAccount = account;
        }
        finally
        {
            CanSwitch = true;
        }
    }

    private async Task RemoveAccountAsync(AuthLauncherUser account)
    {
        CanSwitch = false;
        try
        {
            await _accountsService.RemoveAccountAsync(account.Uuid);
            // Read before the reload, so it still tells whether the removed account was the active
            // one.
            var active = await _storage.GetAsync<AuthLauncherUser>("UserInfo");
            var remaining = Accounts.Where(a => a.Uuid != account.Uuid).ToList();
            // Only when the active account is removed and others remain does the first remaining
            // one become active, e.g. removing active Steve from [Steve, Alex] activates Alex.
            // Removing the last leaves none, so LoadAsync opens sign-in.
            if (active?.Uuid == account.Uuid && remaining.Count > 0)
                await _accountsService.SetActiveAccountAsync(remaining[0]);

            // Reloaded from the service rather than edited in place, so the list matches what is
            // stored.
            await LoadAsync();
        }
        finally
        {
            CanSwitch = true;
        }
    }
}
