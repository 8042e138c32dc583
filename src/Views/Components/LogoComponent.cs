using Avalonia;
using Avalonia.Controls;

namespace Gml.Launcher.Views.Components;

/// <summary>
/// The launcher's logo, <see cref="Size"/> by <see cref="Size"/>
/// </summary>
public class LogoComponent : UserControl
{
    public static readonly StyledProperty<double> SizeProperty =
        AvaloniaProperty.Register<LogoComponent, double>(nameof(Size), 32);

    public LogoComponent()
    {
        // Width and height are both bound to Size, so the logo stays square and follows Size
        // changes. The avares base resolves the path inside the app assembly.
        Content = new Avalonia.Svg.Skia.Svg(new Uri("avares://Gml.Launcher/"))
        {
            Path = "/Assets/Images/logo.svg",
            [!WidthProperty] = this[!SizeProperty],
            [!HeightProperty] = this[!SizeProperty]
        };
    }

    public double Size
    {
        get => GetValue(SizeProperty);
        set => SetValue(SizeProperty, value);
    }
}
