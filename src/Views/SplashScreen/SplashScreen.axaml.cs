/*
 * Splash window bound to SplashScreenViewModel that loads its markup on construction and builds
 * the main window.
 */
using Avalonia.Controls;
using Avalonia.ReactiveUI;
using Gml.Launcher.ViewModels;
using Gml.Launcher.Views.Main;

namespace Gml.Launcher.Views.SplashScreen;

/// <summary>
/// Окно загрузки
/// </summary>
public partial class SplashScreen : ReactiveWindow<SplashScreenViewModel>
{
    public SplashScreen()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Each call returns a new, unshown window with its own fresh view model.
    /// </summary>
    public MainWindow GetMainWindow()
    {
        return new MainWindow
        {
            DataContext = new MainWindowViewModel()
        };
    }
}
