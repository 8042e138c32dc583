using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Gml.Client;
using Gml.Client.Interfaces;
using Gml.Launcher.Core.Services;
using Gml.Launcher.Core.Storage;
using Gml.Launcher.ViewModels;
using Gml.Launcher.ViewModels.Pages;
using Gml.Launcher.Views.Pages;
using ReactiveUI;
using Splat;

namespace Gml.Launcher;

public class App : Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // Services are registered first because the splash view model, built in StartAsync,
        // resolves IBackendChecker and ILocalizationService from the locator in its constructor.
        ConfigureServices();

        // The task is discarded so framework start-up returns at once. The window swap happens
        // when the task completes. Lifetimes other than the classic desktop one get no window.
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            _ = StartAsync(desktop);

        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// Registers one of each service; the backend address comes from LAUNCHER_HOST.
    /// </summary>
    public static void ConfigureServices()
    {
        // The built-in address is used only when LAUNCHER_HOST is unset.
        var host = Environment.GetEnvironmentVariable("LAUNCHER_HOST") ?? "https://launcher.example";
        var storage = new LocalStorageService(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Gml.Launcher", "storage.json"));

        // The same storage instance is handed to AccountsService, so both read and write one file.
        Locator.CurrentMutable.RegisterConstant<IStorageService>(storage);
        Locator.CurrentMutable.RegisterConstant<IGmlClientManager>(new GmlClientManager(host));
        Locator.CurrentMutable.RegisterConstant<IBackendChecker>(new BackendChecker());
        Locator.CurrentMutable.RegisterConstant<IAccountsService>(new AccountsService(storage));
        Locator.CurrentMutable.RegisterConstant<ILocalizationService>(new ResourceLocalizationService());
        Locator.CurrentMutable.RegisterConstant<IPrivilegeService>(new PrivilegeService());
        // Register, unlike RegisterConstant, builds a new login view on each resolve.
        Locator.CurrentMutable.Register<IViewFor<LoginPageViewModel>>(() => new LoginPageView());
    }

    /// <summary>
    /// Shows the splash screen while it checks the backend, then the main window.
    /// </summary>
    public static async Task StartAsync(IClassicDesktopStyleApplicationLifetime desktop)
    {
        var viewModel = new SplashScreenViewModel();
        var splash = new Views.SplashScreen.SplashScreen { DataContext = viewModel };
        desktop.MainWindow = splash;
        splash.Show();

        await viewModel.InitializeAsync();
        // Leaves the backend's state on the splash long enough to be read.
        await Task.Delay(TimeSpan.FromSeconds(1));

        var mainWindow = splash.GetMainWindow();
        // The main window becomes MainWindow and is shown before the splash closes, so there is
        // never a moment with no open window.
        desktop.MainWindow = mainWindow;
        mainWindow.Show();
        splash.Close();
    }
}
