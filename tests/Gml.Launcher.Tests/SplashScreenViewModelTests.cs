/*
 * Initializes SplashScreenViewModel against an address with nothing listening and against a
 * TestBackend answering 200. Each test then reads the IBackendChecker registered in Splat's
 * Locator to confirm the offline flag and the status text.
 */
using Avalonia.Headless.XUnit;
using Gml.Launcher.Core.Services;
using Gml.Launcher.ViewModels;
using Splat;

namespace Gml.Launcher.Tests;

public class SplashScreenViewModelTests
{
    [AvaloniaFact]
    public async Task Initialize_AgainstClosedPort_EndsOffline()
    {
        // The port was bound and released at once, so connecting to it is refused.
        TestApp.Configure(TestApp.ClosedPortHost());
        var viewModel = new SplashScreenViewModel();

        await viewModel.InitializeAsync();

        Assert.True(Locator.Current.GetService<IBackendChecker>()!.IsOffline);
        Assert.Equal(Assets.Resources.Resources.BackendUnavailable, viewModel.Status);
        Assert.False(viewModel.IsVisible);
        // A failed check still finishes the splash: it ends hidden, with progress at 100.
        Assert.Equal(100, viewModel.Progress);
    }

    [AvaloniaFact]
    public async Task Initialize_AgainstReachableHost_EndsOnline()
    {
        using var backend = new TestBackend(_ => (200, "{}"));
        TestApp.Configure(backend.Host);
        var viewModel = new SplashScreenViewModel();

        await viewModel.InitializeAsync();

        Assert.False(Locator.Current.GetService<IBackendChecker>()!.IsOffline);
        Assert.Equal(Assets.Resources.Resources.BackendAvailable, viewModel.Status);
    }
}
