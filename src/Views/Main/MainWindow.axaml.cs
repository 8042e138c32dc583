using Avalonia.ReactiveUI;
using Gml.Launcher.ViewModels;

namespace Gml.Launcher.Views.Main;

/// <summary>
/// Главное окно
/// </summary>
public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
{
    public MainWindow()
    {
        // Loads the paired XAML and must run before any named control is used.
        InitializeComponent();
    }
}
