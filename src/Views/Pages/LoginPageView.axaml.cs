using System.Diagnostics;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Gml.Launcher.ViewModels.Pages;
using ReactiveUI;

namespace Gml.Launcher.Views.Pages;

public partial class LoginPageView : ReactiveUserControl<LoginPageViewModel>
{
    public LoginPageView()
    {
        this.WhenActivated(disposables => { });
        // Builds this control's visual tree from its markup; it runs in the constructor so the
        // elements exist before the control is shown.
        AvaloniaXamlLoader.Load(this);
    }

    private void OnRegisterClick(object sender, PointerPressedEventArgs e)
    {
        // UseShellExecute lets the operating system open the address in the default browser
        // instead of treating it as an executable.
        Process.Start(new ProcessStartInfo
        {
            FileName = "https://www.launcher-portal.example/user/register",
            UseShellExecute = true
        });
    }

    private void OnCancelClick(object sender, PointerPressedEventArgs e)
    {
        // Does nothing if no view model is assigned yet.
        ViewModel?.CancelCommand.Execute(null);
    }
}
