using System.Reactive.Linq;
using Gml.Launcher.ViewModels.Components;
using ReactiveUI;

namespace Gml.Launcher.ViewModels;

/// <summary>
/// Main window: the account switcher, or the sign-in page on its router
/// </summary>
public class MainWindowViewModel : ReactiveObject, IScreen
{
    private readonly ObservableAsPropertyHelper<bool> _isSignInOpen;

    public MainWindowViewModel()
    {
        AccountsSwitcher = new AccountsSwitcherViewModel(this);

        _isSignInOpen = Router.CurrentViewModel.Select(page => page is not null).ToProperty(this, x => x.IsSignInOpen);

        // Each time the sign-in page closes (and once at the start) the switcher reloads the saved
        // accounts, and opens the sign-in page again when none is active.
        Router.CurrentViewModel.Where(page => page is null).Subscribe(page => _ = AccountsSwitcher.LoadAsync());
    }

    public RoutingState Router { get; } = new();

    public AccountsSwitcherViewModel AccountsSwitcher { get; }

    public bool IsSignInOpen => _isSignInOpen.Value;
}
