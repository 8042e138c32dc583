/*
 * Drives the sign-in page through MainWindowViewModel against a local TestBackend whose answer
 * depends on the JSON request body, then checks the page state and the account switcher. Each test
 * first calls OpenSignInAsync. It points the services at that backend with storage in a new
 * temporary folder and waits until the router shows the login page. Commands are awaited through
 * Run, so the assertions see their finished effects.
 */
using System.Reactive;
using System.Reactive.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using Gml.Launcher.ViewModels;
using Gml.Launcher.ViewModels.Pages;
using Gml.Launcher.Views.Pages;
using ReactiveUI;

namespace Gml.Launcher.Tests;

public class LoginPageViewModelTests
{
    /// <summary>
    /// Success answer for the backend; the uuid "u-1" is what the tests wait to see as the selected
    /// account.
    /// </summary>
    private const string Steve = """{"user":{"name":"Steve","uuid":"u-1"}}""";

    /// <summary>
    /// Execute returns an observable, and ToTask completes when the command finishes. The cast
    /// assumes every command passed in is a ReactiveCommand taking and returning Unit.
    /// </summary>
    private static Task Run(System.Windows.Input.ICommand command) =>
        ((ReactiveCommand<Unit, Unit>)command).Execute().ToTask();

    private static async Task<(MainWindowViewModel Main, LoginPageViewModel Page)> OpenSignInAsync(string host)
    {
        TestApp.Configure(host);
        var main = new MainWindowViewModel();
        // WaitFor checks up to 250 times, 20 ms apart, running dispatcher jobs between checks.
        // That gives about five seconds before its assertion fails.
        await TestApp.WaitFor(() => main.Router.GetCurrentViewModel() is LoginPageViewModel);
        return (main, (LoginPageViewModel)main.Router.GetCurrentViewModel()!);
    }

    [AvaloniaFact]
    public async Task SignIn_FromMainWindow_SavesActiveAccountAndShowsSwitcher()
    {
        // Only a body carrying "password":"pw" gets 200 with the user. Any other body gets 401.
        using var backend = new TestBackend(body => body.Contains("\"password\":\"pw\"") ? (200, Steve) : (401, "{}"));
        var (main, page) = await OpenSignInAsync(backend.Host);
        // With login and password still empty, the command is disabled. Setting both enables it.
        Assert.False(page.CanLogin);

        page.Login = "steve";
        page.Password = "pw";
        Assert.True(page.CanLogin);
        await Run(page.LoginCommand);

        // Polled rather than asserted at once, giving the switcher time to pick up the saved
        // account.
        await TestApp.WaitFor(() => main.AccountsSwitcher.SelectedAccount?.Uuid == "u-1");
        Assert.False(main.IsSignInOpen);
        // Storage starts in an empty temporary folder, so the signed-in account is the only one
        // saved.
        Assert.Single(main.AccountsSwitcher.Accounts);
    }

    [AvaloniaFact]
    public async Task SignIn_RefusedOrUnreachable_ShowsMessageAndStaysOpen()
    {
        using var backend = new TestBackend(_ => (401, """{"message":"Неверный пароль"}"""));
        var (main, page) = await OpenSignInAsync(backend.Host);
        // The page is hosted in a headless window so the test can check that the error text is
        // actually rendered and visible, not just present in Errors.
        var window = new Window { Content = new LoginPageView { ViewModel = page } };
        window.Show();
        page.Login = "steve";
        page.Password = "wrong";

        await Run(page.LoginCommand);

        Assert.Equal(["Неверный пароль"], page.Errors);
        Assert.False(page.IsTwoFactorRequired);
        await TestApp.WaitFor(() => window.GetVisualDescendants().OfType<TextBlock>()
            .Any(t => t.Text == "Неверный пароль" && t.IsEffectivelyVisible));
        // A refused sign-in does not navigate: the router still holds the same page instance.
        Assert.Same(page, main.Router.GetCurrentViewModel());

        // Closing the listener makes the second attempt fail to connect. It yields the
        // ServerUnavailable resource text instead of a backend message, and IsProcessing is reset.
        backend.Dispose();
        await Run(page.LoginCommand);

        Assert.Equal([Assets.Resources.Resources.ServerUnavailable], page.Errors);
        Assert.False(page.IsProcessing);
    }

    [AvaloniaFact]
    public async Task SignIn_WithTwoFactor_WrongCodeKeepsPanelAndRightCodeSignsIn()
    {
        // The first login sends a null code, and the backend asks for one. Code 123456 signs in,
        // and any other code is refused, still requiring two-factor.
        using var backend = new TestBackend(body =>
            body.Contains("\"twoFactorCode\":\"123456\"") ? (200, Steve)
            : body.Contains("\"twoFactorCode\":null") ? (401, """{"message":"Нужен код","isTwoFactorRequired":true}""")
            : (401, """{"message":"Неверный код","isTwoFactorRequired":true}"""));
        var (main, page) = await OpenSignInAsync(backend.Host);
        page.Login = "notch";
        page.Password = "pw";

        await Run(page.LoginCommand);
        Assert.True(page.IsTwoFactorRequired);

        page.TwoFactorCode = "000000";
        // A wrong code keeps the two-factor panel open and replaces Errors with the backend's
        // message.
        await Run(page.VerifyTwoFactorCommand);
        Assert.True(page.IsTwoFactorRequired);
        Assert.Equal(["Неверный код"], page.Errors);

        page.TwoFactorCode = "123456";
        await Run(page.VerifyTwoFactorCommand);
        await TestApp.WaitFor(() => main.AccountsSwitcher.SelectedAccount?.Uuid == "u-1");
    }
}
