/*
 * Code-behind that turns pointer presses into view-model commands: one handler asks the view model
 * to add an account, the other switches to the user bound to the pressed item.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using Gml.Client.Models;
using Gml.Launcher.ViewModels.Components;

namespace Gml.Launcher.Views.Components;

public partial class AccountsSwitcherComponent : UserControl
{
    public AccountsSwitcherComponent()
    {
        InitializeComponent();
    }

    private void OnAddAccountClick(object? sender, PointerPressedEventArgs e)
    {
        (DataContext as AccountsSwitcherViewModel)?.AddAccountCommand?.Execute(null);
    }

    private void OnAccountItemClick(object? sender, PointerPressedEventArgs e)
    {
        // Presses on a Button, or anywhere inside one, are ignored, so a button in the item
        // doesn't also switch accounts.
        if ((e.Source as Visual)?.FindAncestorOfType<Button>(true) != null)
            return;

        // The pressed item's own DataContext supplies the user passed to the switch command.
        if (sender is not Control { DataContext: AuthLauncherUser user })
            return;

        if (DataContext is not AccountsSwitcherViewModel vm)
            return;

        vm.SwitchAccountCommand?.Execute(user);
    }
}
