using Gml.Launcher.Core.Exceptions;
using Gml.Launcher.Core.Services;
using ReactiveUI;
using Splat;

namespace Gml.Launcher.ViewModels;

/// <summary>
/// Splash screen: checks the backend and shows its state
/// </summary>
public class SplashScreenViewModel : ReactiveObject
{
    private readonly IBackendChecker _backendChecker;
    private readonly ILocalizationService _localizationService;
    private string _status = string.Empty;
    /// <summary>
    /// Captured once at construction in 24-hour form, e.g. 09:05. Nothing in this class updates it.
    /// </summary>
    private string _time = DateTime.Now.ToString("HH:mm");
    private double _progress;
    private bool _isVisible;

    public SplashScreenViewModel(IBackendChecker? backendChecker = null, ILocalizationService? localizationService = null)
    {
        _backendChecker = backendChecker ?? Locator.Current.GetService<IBackendChecker>() ?? throw new ServiceNotFoundException(typeof(IBackendChecker));
        _localizationService = localizationService ?? Locator.Current.GetService<ILocalizationService>() ?? throw new ServiceNotFoundException(typeof(ILocalizationService));
    }

    public string Status
    {
        get => _status;
        set => this.RaiseAndSetIfChanged(ref _status, value);
    }

    public string Time
    {
        get => _time;
        set => this.RaiseAndSetIfChanged(ref _time, value);
    }

    public double Progress
    {
        get => _progress;
        set => this.RaiseAndSetIfChanged(ref _progress, value);
    }

    /// <summary>
    /// Whether a check is running (the view shows its shimmer)
    /// </summary>
    public bool IsVisible
    {
        get => _isVisible;
        set => this.RaiseAndSetIfChanged(ref _isVisible, value);
    }

    /// <summary>
    /// The start-up work that App awaits before the main window opens.
    /// </summary>
    public async Task InitializeAsync()
    {
        // The status is set before the shimmer and the check, so the text shows during the wait.
        Status = _localizationService.GetString("CheckingBackend");
        IsVisible = true;

        // An exception here propagates to App with IsVisible still true and Progress unchanged.
        await _backendChecker.UpdateBackendStatus();

        IsVisible = false;
        // Progress is on a 0 to 100 scale and reaches 100 whether the backend is up or down.
        Progress = 100;
        Status = _localizationService.GetString(_backendChecker.IsOffline ? "BackendUnavailable" : "BackendAvailable");
    }
}
