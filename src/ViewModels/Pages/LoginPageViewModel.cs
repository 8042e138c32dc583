using System.Net.Http;
using System.Reactive.Linq;
using System.Windows.Input;
using Gml.Client.Interfaces;
using Gml.Launcher.Core.Exceptions;
using Gml.Launcher.Core.Services;
using ReactiveUI;
using Splat;

namespace Gml.Launcher.ViewModels.Pages;

/// <summary>
/// Sign-in page with a two-factor step
/// </summary>
public class LoginPageViewModel : ReactiveObject, IRoutableViewModel
{
    private readonly IGmlClientManager _manager;
    private readonly IAccountsService _accountsService;
    private readonly ILocalizationService _localizationService;
    private readonly ObservableAsPropertyHelper<bool> _canLogin;
    private string _login = string.Empty;
    private string _password = string.Empty;
    private string _twoFactorCode = string.Empty;
    private bool _isProcessing;
    private bool _isTwoFactorRequired;
    private IReadOnlyList<string> _errors = [];

    public LoginPageViewModel(IScreen hostScreen, bool canCancel, IGmlClientManager? manager = null,
        IAccountsService? accountsService = null, ILocalizationService? localizationService = null)
    {
        HostScreen = hostScreen;
        CanCancel = canCancel;
        _manager = manager ?? Locator.Current.GetService<IGmlClientManager>() ?? throw new ServiceNotFoundException(typeof(IGmlClientManager));
        _accountsService = accountsService ?? Locator.Current.GetService<IAccountsService>() ?? throw new ServiceNotFoundException(typeof(IAccountsService));
        _localizationService = localizationService ?? Locator.Current.GetService<ILocalizationService>() ?? throw new ServiceNotFoundException(typeof(ILocalizationService));

        // Both fields must hold a non-whitespace character, so "  " counts as empty.
        _canLogin = this.WhenAnyValue(x => x.Login, x => x.Password,
                (login, password) => !string.IsNullOrWhiteSpace(login) && !string.IsNullOrWhiteSpace(password))
            .ToProperty(this, x => x.CanLogin);

        // The first step sends a null code. The second sends whatever is typed into TwoFactorCode.
        LoginCommand = ReactiveCommand.CreateFromTask(() => SignInAsync(null));
        VerifyTwoFactorCommand = ReactiveCommand.CreateFromTask(() => SignInAsync(TwoFactorCode));
        // Enabled only when the page was opened with canCancel, fixed for the page's lifetime.
        CancelCommand = ReactiveCommand.Create(Close, Observable.Return(canCancel));
    }

    public string UrlPathSegment => "login";
    public IScreen HostScreen { get; }

    public string Login
    {
        get => _login;
        set => this.RaiseAndSetIfChanged(ref _login, value);
    }

    public string Password
    {
        get => _password;
        set => this.RaiseAndSetIfChanged(ref _password, value);
    }

    public string TwoFactorCode
    {
        get => _twoFactorCode;
        set => this.RaiseAndSetIfChanged(ref _twoFactorCode, value);
    }

    public bool CanLogin => _canLogin.Value;

    public bool CanCancel { get; }

    /// <summary>
    /// IsNotProcessing has no field, so its change is raised by hand with every change of
    /// IsProcessing.
    /// </summary>
    public bool IsProcessing
    {
        get => _isProcessing;
        set
        {
            this.RaiseAndSetIfChanged(ref _isProcessing, value);
            this.RaisePropertyChanged(nameof(IsNotProcessing));
        }
    }

    public bool IsNotProcessing => !IsProcessing;

    public bool IsTwoFactorRequired
    {
        get => _isTwoFactorRequired;
        set => this.RaiseAndSetIfChanged(ref _isTwoFactorRequired, value);
    }

    /// <summary>
    /// Messages of the last attempt; a new list on each attempt
    /// </summary>
    public IReadOnlyList<string> Errors
    {
        get => _errors;
        set => this.RaiseAndSetIfChanged(ref _errors, value);
    }

    public ICommand LoginCommand { get; }
    public ICommand VerifyTwoFactorCommand { get; }
    public ICommand CancelCommand { get; }

    private async Task SignInAsync(string? twoFactorCode)
    {
        IsProcessing = true;
        try
        {
            var result = await _manager.SignInAsync(Login, Password, twoFactorCode);
            // Success means only that the result carries a user. The account is saved before it is
            // made active, so it is already in the list when it becomes active.
            if (result.User is { } user)
            {
                await _accountsService.SaveOrUpdateAccountAsync(user);
                await _accountsService.SetActiveAccountAsync(user);
                Errors = [];
                Close();
                return;
            }

            // On failure the page stays open, and the two-factor flag follows the backend on every
            // attempt, so a wrong code keeps the panel shown.
            IsTwoFactorRequired = result.IsTwoFactorRequired;
            // A null message gives an empty list. Every attempt assigns a new list, so a change is
            // raised even when the text repeats.
            Errors = result.Message is null ? [] : [result.Message];
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
        {
            // Only network failures and timeouts, which surface from HttpClient as
            // TaskCanceledException, become this message. Other exceptions reach the command.
            Errors = [_localizationService.GetString("ServerUnavailable")];
        }
        finally
        {
            IsProcessing = false;
        }
    }

    private void Close()
    {
        // The whole stack is cleared, not just this page, so stacked sign-in pages all close
        // together.
        HostScreen.Router.NavigationStack.Clear();
    }
}
