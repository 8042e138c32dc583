/*
 * Starts the App through a classic desktop lifetime with nothing listening at the backend address
 * and empty storage. The test then checks that the main window is a MainWindow bound to
 * MainWindowViewModel. It also waits for the sign-in view to render, and checks that it is the
 * only navigation entry, with cancelling disabled.
 */
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using Gml.Launcher.ViewModels;
using Gml.Launcher.ViewModels.Pages;
using Gml.Launcher.Views.Main;
using Gml.Launcher.Views.Pages;
using ReactiveUI;

namespace Gml.Launcher.Tests;

public class StartTests
{
    [AvaloniaFact]
    public async Task Start_WithNoSavedAccount_GoesFromSplashToMainWindowShowingSignIn()
    {
        TestApp.Configure(TestApp.ClosedPortHost());
        var desktop = new ClassicDesktopStyleApplicationLifetime();

        await App.StartAsync(desktop);

        var window = Assert.IsType<MainWindow>(desktop.MainWindow);
        var viewModel = Assert.IsType<MainWindowViewModel>(window.DataContext);
        await TestApp.WaitFor(() => window.GetVisualDescendants().OfType<LoginPageView>().Any());
        Assert.False(Assert.IsType<LoginPageViewModel>(Assert.Single(viewModel.Router.NavigationStack)).CanCancel);
    }
}
