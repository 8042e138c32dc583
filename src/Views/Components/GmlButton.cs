using System.Windows.Input;
using Avalonia;
using Avalonia.Controls.Primitives;

namespace Gml.Launcher.Views.Components;

/// <summary>
/// A button with an svg icon and a text; its template is in App.axaml
/// </summary>
public class GmlButton : TemplatedControl
{
    /// <summary>
    /// These are styled properties so the template can bind them and styles can set them. The
    /// control itself only stores values; any effect comes from the template.
    /// </summary>
    public static readonly StyledProperty<ICommand?> CommandProperty =
        AvaloniaProperty.Register<GmlButton, ICommand?>(nameof(Command));

    public static readonly StyledProperty<bool> IsDefaultProperty =
        AvaloniaProperty.Register<GmlButton, bool>(nameof(IsDefault));

    public static readonly StyledProperty<string?> IconPathProperty =
        AvaloniaProperty.Register<GmlButton, string?>(nameof(IconPath));

    /// <summary>
    /// Defaults of 16 for the icon and 8 for the spacing apply when XAML leaves them unset.
    /// </summary>
    public static readonly StyledProperty<double> IconSizeProperty =
        AvaloniaProperty.Register<GmlButton, double>(nameof(IconSize), 16);

    public static readonly StyledProperty<double> SpacingProperty =
        AvaloniaProperty.Register<GmlButton, double>(nameof(Spacing), 8);

    public static readonly StyledProperty<string?> TextProperty =
        AvaloniaProperty.Register<GmlButton, string?>(nameof(Text));

    public ICommand? Command
    {
        get => GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public bool IsDefault
    {
        get => GetValue(IsDefaultProperty);
        set => SetValue(IsDefaultProperty, value);
    }

    public string? IconPath
    {
        get => GetValue(IconPathProperty);
        set => SetValue(IconPathProperty, value);
    }

    public double IconSize
    {
        get => GetValue(IconSizeProperty);
        set => SetValue(IconSizeProperty, value);
    }

    public double Spacing
    {
        get => GetValue(SpacingProperty);
        set => SetValue(SpacingProperty, value);
    }

    public string? Text
    {
        get => GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
}
